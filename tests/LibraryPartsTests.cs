/*
 * Checks the site's small helpers on their own: the DES password helper, the XML DataTable store,
 * the HTML pager, and the ADO helper against the seeded database. Each test feeds fixed inputs and
 * compares exact outputs.
 */
using System;
using System.Data;
using System.IO;
using MilaVia.DB;
using MilaVia.Models;
using MilaVia.Tooltip;
using Xunit;

namespace MilaVia.Tests
{
    public class LibraryPartsTests
    {
        [Fact]
        public void PassWordHelperRoundTripsAsciiAndChineseText()
        {
            // Chinese text with a space checks that multi-byte characters survive the round trip.
            foreach (string text in new[] { "admin123", "管理员 vip用户" })
            {
                string encrypted = PassWordHelper.Instance.Encrypt_DES_String(text);
                // Encrypted text comes out as uppercase hex, which is why other tests can put it
                // in URL paths and XML elements.
                Assert.Matches("^[0-9A-F]+$", encrypted);
                Assert.NotEqual(text, encrypted);
                Assert.Equal(text, PassWordHelper.Instance.Decrypt_DES_String(encrypted));
            }
        }

        [Fact]
        public void XmlTooltipWritesThenReadsATableAndRefusesAMissingFile()
        {
            string file = Path.GetTempFileName();
            // Deleted so that WriteDataTableToXml creates the file itself.
            File.Delete(file);
            DataTable table = new DataTable();
            table.Columns.Add("UserName", typeof(string));
            table.Rows.Add("张三");
            XmlTooltip.Instance.WriteDataTableToXml(file, table);
            DataTable read = XmlTooltip.Instance.ReadXmlToDataTable(file);
            Assert.Equal("张三", read.Rows[0]["UserName"]);
            File.Delete(file);
            // A missing file raises an exception with a fixed message rather than giving an empty
            // table.
            Exception error = Assert.ThrowsAny<Exception>(() => XmlTooltip.Instance.ReadXmlToDataTable(file));
            Assert.Equal("指定路径的文件不存在", error.Message);
        }

        [Fact]
        public void PagerLinksAroundAMiddlePageAndNothingForNoRecords()
        {
            // As the expected output shows, the arguments act as URL, current page 5, 100 records,
            // 10 a page and 2 pages either side. That makes 10 pages, with links 3 to 7 and 5
            // shown as a span. The '..' links point to 2 and 8, just outside that window, and
            // first, previous, next and last links sit at the ends.
            string html = SQLHelper.Pager("/Admin/Index", 5, 100, 10, 2);
            Assert.Equal("<a href=\"/Admin/Index?page=1\"><<</a><a href=\"/Admin/Index?page=4\"><</a><a href=\"/Admin/Index?page=2\">..</a>"
                + "<a href=\"/Admin/Index?page=3\">3</a><a href=\"/Admin/Index?page=4\">4</a><span>5</span><a href=\"/Admin/Index?page=6\">6</a>"
                + "<a href=\"/Admin/Index?page=7\">7</a><a href=\"/Admin/Index?page=8\">..</a><a href=\"/Admin/Index?page=6\">></a>"
                + "<a href=\"/Admin/Index?page=10\">>></a>", html);
            // With zero records there are no pages, and the pager returns an empty string even for
            // a URL that already has a query.
            Assert.Equal("", SQLHelper.Pager("/Admin/Index?x=1", 1, 0, 5, 2));
        }

        [Fact]
        public void AdoHelperRunsTheGivenSqlAgainstTheSeededDatabase()
        {
            // Ordered by parentID then sequence, the first row is a top-level function with
            // parentID 0.
            DataTable functions = AdoHelper.Instance.ExecuteDataset("Select [SY_Function].[funID],[funName],parentID from [SY_Function] order by [parentID],[sequence]").Tables[0];
            Assert.Equal("系统管理", functions.Rows[0]["funName"]);
            Assert.Equal(0, Convert.ToInt32(functions.Rows[0]["parentID"]));
            Assert.Equal("6d1f0c2e-0a4b-4c1e-9a51-000000000001",
                AdoHelper.Instance.ExecuteScalar("Select RoleID from aspnet_Roles where RoleName='管理员'").ToString());
        }
    }
}
