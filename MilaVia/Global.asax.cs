/*
 * Registers one route that sends bare URLs to the Account controller's Login action, and rewrites
 * requests for the site root to Default.aspx.
 */
using System;
using System.Web;
using System.Web.Mvc; 
using System.Web.Routing;

namespace MilaVia
{
	public class MvcApplication : HttpApplication
	{
		public static void RegisterRoutes(RouteCollection routes)
		{
			routes.IgnoreRoute("{resource}.axd/{*pathInfo}"); 

			// MapRoute takes the following parameters, in order:
			// (1) Route name
			// (2) URL with parameters
			// (3) Parameter defaults
			routes.MapRoute(
			    "Default", // Route name
			    "{controller}/{action}/{id}", // URL with parameters
			    new { controller = "Account", action = "Login", id = "" } // Parameter defaults
			);

		}

		protected void Application_Start()
		{
			RegisterRoutes(RouteTable.Routes); 
		}
		protected void Application_BeginRequest(Object sender, EventArgs e)
		{
			// Only the exact root path "/" is rewritten; every other path goes to routing
			// unchanged.
			if (Context.Request.FilePath.Equals("/"))

				Context.RewritePath("Default.aspx");

		}
	}
}
