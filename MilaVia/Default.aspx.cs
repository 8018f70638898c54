/*
 * Runs the default page through ASP.NET MVC. The path is rewritten to the application root, an
 * MvcHttpHandler processes the request, and then the original path is restored.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Linq;
using System.Web.Mvc;
using MilaVia;

namespace MilaVia
{
    public partial class _Default : System.Web.UI.Page
    {
        public void Page_Load(object sender, EventArgs e)
        {
            string page = Request.Path;
            HttpContext.Current.RewritePath(Request.ApplicationPath, false);
            IHttpHandler mvcHandler = new MvcHttpHandler();
            mvcHandler.ProcessRequest(HttpContext.Current);
            HttpContext.Current.RewritePath(page, false);
        }
    }
}
