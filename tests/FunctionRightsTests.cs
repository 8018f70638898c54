/*
 * Checks the function-rights trees and the iFunction page against the database, through one admin
 * Site per test instance. Helpers arrange and read the SY_Function, SY_FunctionInRole and
 * SY_FunctionInUser tables with direct SQL and pull tree node lines out of pages and web service
 * answers. They also replay WebForms postbacks by rebuilding the form from the last page's hidden
 * fields and ticked boxes. As these tests expect it, a user's tree is the functions of the user's
 * roles, plus those the user has with IsOwn true, minus those with IsOwn false. The tests add
 * users and a role and leave them in the database.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace MilaVia.Tests
{
    public class FunctionRightsTests
    {
        private const string IFunction = "/Views/Account/iFunction.aspx";
        /// <summary>
        /// xUnit makes a new instance per test, so each test runs with its own signed-in admin
        /// session.
        /// </summary>
        private readonly Site site = Site.SignedIn();

        /// <summary>Runs SQL whose values are @p0, @p1, ... and gives its rows.</summary>
        private static DataTable Sql(string sql, params object[] values)
        {
            // Reads the same connection string entry the site uses, so these queries arrange and
            // check the site's own data.
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["MilaViaConnectionString"];
            using (DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection())
            {
                connection.ConnectionString = settings.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    DbParameter p = command.CreateParameter();
                    p.ParameterName = "@p" + i;
                    p.Value = values[i];
                    command.Parameters.Add(p);
                }
                DataTable table = new DataTable();
                table.Load(command.ExecuteReader());
                return table;
            }
        }

        private static string UserId(string name)
        {
            // Throws if the user does not exist; the cast expects UserId to come back as text.
            return (string)Sql("Select UserId from aspnet_Users where UserName=@p0", name).Rows[0][0];
        }

        private static void SetUserFunction(string userId, int funId, bool isOwn)
        {
            // Deleting first keeps at most one row per user and function; IsOwn true grants the
            // function and false withholds it, as the tree tests below show.
            Sql("Delete from SY_FunctionInUser where UserID=@p0 and funID=@p1", userId, funId);
            Sql("Insert into SY_FunctionInUser (UserID, funID, IsOwn) values (@p0, @p1, @p2)", userId, funId, isOwn);
        }

        private static List<string> Nodes(string text)
        {
            // Keeps each whole tree.nodes["parent_id"] assignment in page order, so one list
            // comparison checks node IDs, parents and texts at once.
            return Regex.Matches(text, "tree\\.nodes\\[\"(\\d+_\\d+)\"\\] = \"text:[^;]*;\"").Cast<Match>().Select(m => m.Value).ToList();
        }

        private List<string> Service(string service, params string[] form)
        {
            // Form pairs go to the .asmx method by name, and a non-200 answer fails the test
            // before parsing.
            string answer = site.Post("/WebServices/" + service, form);
            Assert.Equal(HttpStatusCode.OK, site.LastResponse.StatusCode);
            return Nodes(answer);
        }

        [Fact]
        public void RoleAndUserTreesShowTheirFunctionsWithTheUsersOwnAddedAndDenied()
        {
            string rolePage = site.Get("/Admin/SelectFunctionForRole/" + Site.Enc("管理员"));
            Assert.Equal(new[] { "tree.nodes[\"0_1\"] = \"text:系统管理;\"", "tree.nodes[\"1_2\"] = \"text:用户管理;\"", "tree.nodes[\"1_3\"] = \"text:角色管理;\"" }, Nodes(rolePage));
            Assert.Contains("<script type=\"text/javascript\" src=\"/Scripts/MzTreeView.js\">", rolePage);
            site.CreateUser("tree1", "vip用户");
            Assert.Equal(new[] { "tree.nodes[\"0_5\"] = \"text:信息发布;\"", "tree.nodes[\"5_6\"] = \"text:新闻管理;\"" },
                Nodes(site.Get("/Admin/SelectFunctionForUser/" + Site.Enc("tree1"))));
            string id = UserId("tree1");
            // Granting 7 and withholding 6 turns the 5_6 node into 5_7, while the parent 0_5
            // stays.
            SetUserFunction(id, 7, true);
            SetUserFunction(id, 6, false);
            Assert.Equal(new[] { "tree.nodes[\"0_5\"] = \"text:信息发布;\"", "tree.nodes[\"5_7\"] = \"text:公告管理;\"" },
                Nodes(site.Get("/Admin/SelectFunctionForUser/" + Site.Enc("tree1"))));
            // With a role ID the service lists that role's functions plus the user's own grant
            // 5_7, without the 0_5 parent and without the vip用户 role's functions.
            Assert.Equal(new[] { "tree.nodes[\"0_1\"] = \"text:系统管理;\"", "tree.nodes[\"1_2\"] = \"text:用户管理;\"", "tree.nodes[\"1_3\"] = \"text:角色管理;\"", "tree.nodes[\"5_7\"] = \"text:公告管理;\"" },
                Service("SrvFunction.asmx/GetMzTVForUserAndRole", "UserID", id, "RoleID", "6d1f0c2e-0a4b-4c1e-9a51-000000000001"));
            Assert.Contains("function MzTreeView(", site.Get("/Scripts/MzTreeView.js"));
        }

        [Fact]
        public void WebServicesGiveTheTreesThePagesShow()
        {
            Assert.Contains(">Hello World</string>", site.Post("/WebServices/LeftMenu.asmx/HelloWorld"));
            Assert.Contains(">Hello World</string>", site.Post("/WebServices/SrvFunction.asmx/HelloWorld"));
            List<string> role = Nodes(site.Get("/Admin/SelectFunctionForRole/" + Site.Enc("管理员")));
            Assert.Equal(3, role.Count);
            // The role tree comes out the same by role name and by role ID, so the page and both
            // services agree.
            Assert.Equal(role, Service("SrvFunction.asmx/GetMzTVForRoleName", "RoleName", "管理员"));
            Assert.Equal(role, Service("SrvFunction.asmx/GetMzTVForRole", "RoleID", "6d1f0c2e-0a4b-4c1e-9a51-000000000001"));
            site.CreateUser("service1", "vip用户");
            string id = UserId("service1");
            SetUserFunction(id, 4, true);
            List<string> user = Nodes(site.Get("/Admin/SelectFunctionForUser/" + Site.Enc("service1")));
            Assert.Equal(3, user.Count);
            Assert.Equal(user, Service("SrvFunction.asmx/GetMzTVForUserName", "UserName", "service1"));
            Assert.Equal(user, Service("SrvFunction.asmx/GetMzTVForUser", "UserID", id));
            Assert.Equal(user, Service("SrvFunction.asmx/GetMzTVForUserAndRole", "UserID", id, "RoleID", "6d1f0c2e-0a4b-4c1e-9a51-000000000002"));
            // With no role left, the user's tree is only the function granted directly.
            Sql("Delete from aspnet_UsersInRoles where UserId=@p0", id);
            Assert.Equal(new[] { "tree.nodes[\"1_4\"] = \"text:网站配置;\"" }, Nodes(site.Get("/Admin/SelectFunctionForUser/" + Site.Enc("service1"))));
            // An unknown user name gives an empty tree, still with status 200.
            Assert.Empty(Service("SrvFunction.asmx/GetMzTVForUserName", "UserName", "nosuch1"));
        }

        /// <summary>The form's fields as a browser would post them, with the event named; an extra field whose value is null is left out.</summary>
        private string PostBack(string page, string target, params string[] extra)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            // Hidden fields such as the view state are HTML-decoded because the page escapes them
            // and the server expects the raw text.
            foreach (Match m in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            // The two alternatives catch either attribute order. Only one group matches, so
            // joining both gives the name, and a ticked box posts "on" as a browser would.
            foreach (Match m in Regex.Matches(page, "<input[^>]*name=\"([^\"]+)\" type=\"checkbox\" checked=\"checked\"|<input[^>]*type=\"checkbox\" name=\"([^\"]+)\" checked=\"checked\""))
                form[m.Groups[1].Value + m.Groups[2].Value] = "on";
            // A target like "UserGrid|Select$0" posts UserGrid as the event target and Select$0 as
            // its argument; without a bar the argument is empty.
            form["__EVENTTARGET"] = target.Split('|')[0];
            form["__EVENTARGUMENT"] = target.Contains("|") ? target.Split('|')[1] : "";
            for (int i = 0; i < extra.Length; i += 2)
                if (extra[i + 1] == null) form.Remove(extra[i]); else form[extra[i]] = extra[i + 1];
            string answer = site.Post(IFunction, form);
            Assert.Equal(HttpStatusCode.OK, site.LastResponse.StatusCode);
            return answer;
        }

        private static List<string> Ticked(string page, string pattern)
        {
            // Group 1 is the checked attribute and group 2 the text, so only ticked boxes' texts
            // are kept, in page order.
            return Regex.Matches(page, pattern).Cast<Match>().Where(m => m.Groups[1].Success).Select(m => m.Groups[2].Value).ToList();
        }

        private static List<string> TickedFunctions(string page)
        {
            return Ticked(page, "name=\"TreeView1_cs_[0-9_]+\" type=\"checkbox\"( checked=\"checked\")? /><a [^>]*>([^<]*)</a>");
        }

        private static Dictionary<string, bool> ShownUsers(string page)
        {
            // Maps each user name in UserGrid to whether its box is ticked; a name shown twice
            // would make ToDictionary throw.
            return Regex.Matches(page, "name=\"UserGrid\\$ctl\\d+\\$btnGrid_CheckBox_forUser\"( checked=\"checked\")? /></td><td>([^<]*)</td>")
                .Cast<Match>().ToDictionary(m => m.Groups[2].Value, m => m.Groups[1].Success);
        }

        private static string Link(string page, string grid, string button)
        {
            // The postback target sits between &#39; entities in the link's script, so the pattern
            // matches the escaped quotes.
            return Regex.Match(page, "__doPostBack\\(&#39;(" + grid + "\\$ctl\\d+\\$" + button + ")&#39;").Groups[1].Value;
        }

        /// <summary>Pages the grid with its drop-down until the named row shows, then chooses that row.</summary>
        private string Choose(string page, string grid, string name)
        {
            // The optional middle cell covers grids whose rows have a check box before the name,
            // as UserGrid does; the name is escaped, so it matches literally.
            string select = "(" + grid + ")&#39;,&#39;(Select\\$\\d+)&#39;\\)\">选择</a></td><td>(?:<input[^>]*/></td><td>)?" + Regex.Escape(name) + "</td>";
            // Tries drop-down pages 1 through 9 in turn and stops as soon as the row shows.
            for (int number = 1; !Regex.IsMatch(page, select) && number < 10; number++)
            {
                string list = Regex.Match(page, "<select name=\"(" + grid + "\\$[^\"]*PageDropDownList)\"").Groups[1].Value;
                page = PostBack(page, list, list, number.ToString());
            }
            return PostBack(page, Regex.Match(page, select).Result("$1|$2"));
        }

        /// <summary>The form field of the function tree's check box with the given text.</summary>
        private static string TreeBox(string page, string text)
        {
            // Unlike Choose, the text goes into the pattern unescaped, so it must hold no regex
            // metacharacters.
            return Regex.Match(page, "name=\"(TreeView1_cs_[0-9_]+)\" type=\"checkbox\"( checked=\"checked\")? /><a [^>]*>" + text + "</a>").Groups[1].Value;
        }

        private static List<string> RoleFunctions(string role)
        {
            // Ordered by parent then sequence, the order in which the tree is expected to show
            // ticked functions.
            return Sql("Select funName from SY_Function f join SY_FunctionInRole r on r.funID=f.funID join aspnet_Roles o on o.RoleId=r.RoleID where o.RoleName=@p0 order by f.parentID, f.sequence", role)
                .Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList();
        }

        [Fact]
        public void IFunctionTicksTheUsersAndFunctionsOfAChosenRoleThenOfAChosenUser()
        {
            string page = site.Get(IFunction);
            Assert.Contains(">功能分类</a>", page);
            Assert.Contains(">Controllers</a>", page);
            Dictionary<string, bool> shown = ShownUsers(page);
            string first = shown.Keys.First();
            // Takes the first user's first role and the other of the two known roles, so choosing
            // each one in turn changes what is ticked.
            string role = (string)Sql("Select RoleName from aspnet_Roles o join aspnet_UsersInRoles ur on ur.RoleId=o.RoleId where ur.UserId=@p0", UserId(first)).Rows[0][0];
            string other = role == "管理员" ? "vip用户" : "管理员";
            page = Choose(page, "CustomersGridView", other);
            Assert.Equal(RoleFunctions(other), TickedFunctions(page));
            page = Choose(page, "CustomersGridView", role);
            List<string> functions = RoleFunctions(role);
            Assert.Equal(functions, TickedFunctions(page));
            foreach (KeyValuePair<string, bool> user in ShownUsers(page))
                Assert.Equal(Sql("Select 1 from aspnet_UsersInRoles ur join aspnet_Roles o on o.RoleId=ur.RoleId where ur.UserId=@p0 and o.RoleName=@p1", UserId(user.Key), role).Rows.Count > 0, user.Value);
            // Choosing the role also ticks the users in it, so the first user must now be ticked.
            Assert.True(ShownUsers(page)[first]);

            string id = UserId(first);
            // Clears the user's own rows, then grants 公告管理 (7) and withholds the role's first
            // function. The expected ticks are therefore the rest of the role's functions plus
            // 公告管理.
            Sql("Delete from SY_FunctionInUser where UserID=@p0", id);
            SetUserFunction(id, 7, true);
            if (functions.Count > 0) SetUserFunction(id, Convert.ToInt32(Sql("Select funID from SY_Function where funName=@p0", functions[0]).Rows[0][0]), false);
            // Select$0 picks the first row of the user grid, where the first user was on the
            // opening page.
            page = PostBack(page, "UserGrid|Select$0");
            List<string> expected = functions.Skip(1).ToList();
            expected.Add("公告管理");
            // Both sides are sorted, since the added function need not come last in the tree.
            Assert.Equal(expected.OrderBy(f => f), TickedFunctions(page).OrderBy(f => f));
        }

        [Fact]
        public void IFunctionSavesTheTickedFunctionsOfARoleThenOfAUser()
        {
            site.Post("/Admin/CreateRole", "RoleName", "存权");
            string page = Choose(site.Get(IFunction), "CustomersGridView", "存权");
            Assert.Empty(TickedFunctions(page));
            // An empty target leaves the event to the named button field; 功能分类 is ticked too, yet
            // only the two functions below it come back as saved.
            PostBack(page, "", TreeBox(page, "功能分类"), "on", TreeBox(page, "网站配置"), "on", TreeBox(page, "公告管理"), "on", "btnTreeUpdate", "保存功能权限");
            Assert.Equal(new[] { "tree.nodes[\"1_4\"] = \"text:网站配置;\"", "tree.nodes[\"5_7\"] = \"text:公告管理;\"" }, Service("SrvFunction.asmx/GetMzTVForRoleName", "RoleName", "存权"));

            site.CreateUser("saver1", "vip用户");
            string id = UserId("saver1");
            SetUserFunction(id, 7, true);
            SetUserFunction(id, 6, false);
            // Choosing the vip用户 role and then saver1 shows the role's 信息发布 with 新闻管理 withheld and
            // 公告管理 granted.
            page = Choose(Choose(site.Get(IFunction), "CustomersGridView", "vip用户"), "UserGrid", "saver1");
            Assert.Equal(new[] { "信息发布", "公告管理" }, TickedFunctions(page));
            // Unticking those two and ticking 网站配置 and 新闻管理 saves a tree of just the latter two.
            PostBack(page, "", TreeBox(page, "信息发布"), null, TreeBox(page, "公告管理"), null, TreeBox(page, "网站配置"), "on", TreeBox(page, "新闻管理"), "on",
                "btnTreeUpdate", "保存功能权限");
            Assert.Equal(new[] { "tree.nodes[\"5_6\"] = \"text:新闻管理;\"", "tree.nodes[\"1_4\"] = \"text:网站配置;\"" }, Service("SrvFunction.asmx/GetMzTVForUserName", "UserName", "saver1"));
        }

        [Fact]
        public void IFunctionGridPagerMovesBetweenPages()
        {
            // Adds users until there are at least six, so a second grid page exists at five rows a
            // page.
            for (int i = 1; Sql("Select UserName from aspnet_Users").Rows.Count < 6; i++) site.CreateUser("grid" + i, "普通用户");
            List<string> all = Sql("Select UserName from aspnet_Users").Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList();
            // The page count is users over five, rounded up: 7 users give (7 + 4) / 5 = 2.
            string pages = " / " + ((all.Count + 4) / 5);
            string page = site.Get(IFunction);
            Assert.Contains("当前页： 1" + pages, page);
            Assert.Equal(all.Take(5), ShownUsers(page).Keys);
            page = PostBack(page, Link(page, "UserGrid", "linkBtnNext"));
            Assert.Contains("当前页： 2" + pages, page);
            Assert.Equal(all.Skip(5).Take(5), ShownUsers(page).Keys);
            string list = Regex.Match(page, "<select name=\"(UserGrid\\$[^\"]*PageDropDownList)\"").Groups[1].Value;
            page = PostBack(page, list, list, "1");
            Assert.Contains("当前页： 1" + pages, page);
            Assert.Equal(all.Take(5), ShownUsers(page).Keys);
        }
    }
}
