/*
 * MVC controller with two actions: Index puts a welcome message into ViewData for its view, and
 * About just returns its view.
 */
using System;
using System.Web.Mvc;

namespace MilaVia.Controllers
{
    [HandleError]
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            ViewData["Message"] = "Welcome to ASP.NET MVC!";
            return View();
        }

        public ActionResult About()
        {
            return View();
        }
    }
}
