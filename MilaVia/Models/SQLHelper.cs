/*
 * Builds pager HTML as a string of links: first, previous, a window of page numbers around the
 * current page with '..' jumps on either side, next and last, each pointing at baseUrl with a page
 * parameter.
 */
using System;
using System.Linq;
using System.Web;
using System.Data.Linq;
using System.Web.UI.WebControls;

namespace MilaVia.Models
{
    public class SQLHelper
    {
        public SQLHelper()
        {
        }

        ///<summary> 
        /// baseUrl:链接地址 
        /// id:当前页码 
        /// count:记录总数 
        /// size:每页显示数量 
        /// show:显示的分页链接数量 
        ///</summary> 
        public static string Pager(string baseUrl, int id, int count, int size, int show)
        {//拼分页HTML
            string page = "";//分页HTML
            // Adds page with & when baseUrl already has a query string, and otherwise starts one
            // with ?.
            string url = (baseUrl.Contains("?")) ? baseUrl + "&page=" : baseUrl + "?page=";   

            page += "<a href=\"" + url + 1 + "\"><<</a>";
            if (id != 1) page += "<a href=\"" + url + (id - 1) + "\"><</a>";//当前页不等于第一页时显示上一页按钮

            if (id > show + 1) page += "<a href=\"" + url + (id - show - 1) + "\">..</a>";//当前页号大于前动态显示页数时显示前快速按钮

            // Ceiling division: count 25 with size 10 gives 2 + 1 = 3 pages.
            int pagecount = count / size + ((count % size > 0) ? 1 : 0);//生成页码数。
            // With no records, the links built so far are discarded and an empty string is
            // returned.
            if (pagecount == 0) return "";

            // The window holds 2*show+1 numbers and skips any outside 1..pagecount: id 2 with show
            // 2 gives links 1, 3 and 4 around the current 2.
            for (int sid = id - show; sid <= id + show; sid++)
            {//循环首id和尾id
                if (id == sid)
                    page += "<span>" + sid + "</span>";//非超链接显示当前页
                else if (sid > 0 && sid <= pagecount)
                    page += "<a href=\"" + url + sid + "\">" + sid + "</a>";//超链接显示其他页号
            }
            if (id < pagecount - show) page += "<a href=\"" + url + (id + show + 1) + "\">..</a>";//当前页号小于总页码数减后动态显示页数时显示后快速按钮
            if (id != pagecount) page += "<a href=\"" + url + (id + 1) + "\">></a>";//当前页不等于最后一页时显示下一页按钮

            page += "<a href=\"" + url + pagecount + "\">>></a>";
            return page;
        }
    }
}
