/*
 * Contract for signing a user name in, with an optional persistent cookie, and signing out.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace MilaVia.Controllers
{
    public interface IFormsAuthentication
    {
        void SignIn(string userName, bool createPersistentCookie);
        void SignOut();
    }
    
}
