/*
 * Signs users in and out with forms authentication. The posted login is checked for empty fields,
 * and the password is passed through PassWordHelper's DES encryption before the configured
 * membership provider validates it, so stored passwords must be in that encrypted form. A valid
 * login gets a session-only auth cookie and goes to Admin/Index; logging off clears the cookie and
 * returns to the login form. The two service classes only forward to the static
 * FormsAuthentication and Membership APIs.
 */
using System.Web.Mvc;
using System.Web.Security;
using MilaVia.Tooltip;

namespace MilaVia.Controllers
{
    [HandleError]
    public class AccountController : Controller
    {
        private IFormsAuthentication FormsAuth = new FormsAuthenticationService();
        private IMembershipService MembershipService = new AccountMembershipService();

        public ActionResult Login()
        {
            return View();
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Login(string userName, string password)
        {
            // Either field null or empty stops here before any encryption or lookup; the error
            // goes under the "_FORM" key rather than a field name.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                ModelState.AddModelError("_FORM", "请输入用户名和密码!");
                return View();
            }
            if (!MembershipService.ValidateUser(userName, PassWordHelper.Instance.Encrypt_DES_String(password)))
            {
                ModelState.AddModelError("_FORM", "用户名或密码不正确!");
                return View();
            }
            // false keeps the cookie for the browser session only.
            FormsAuth.SignIn(userName, false);
            return RedirectToAction("Index", "Admin");
        }

        public ActionResult LogOff()
        {
            FormsAuth.SignOut();
            return RedirectToAction("Login");
        }
    }

    public class FormsAuthenticationService : IFormsAuthentication
    {
        public void SignIn(string userName, bool createPersistentCookie)
        {
            FormsAuthentication.SetAuthCookie(userName, createPersistentCookie);
        }

        public void SignOut()
        {
            FormsAuthentication.SignOut();
        }
    }

    public class AccountMembershipService : IMembershipService
    {
        public int MinPasswordLength
        {
            get { return Membership.MinRequiredPasswordLength; }
        }

        public bool ValidateUser(string userName, string password)
        {
            return Membership.ValidateUser(userName, password);
        }

        public MembershipCreateStatus CreateUser(string userName, string password, string email)
        {
            MembershipCreateStatus status;
            // No question, answer or provider key is passed and the user is created approved; the
            // outcome comes back only through status.
            Membership.CreateUser(userName, password, email, null, null, true, null, out status);
            return status;
        }

        public bool ChangePassword(string userName, string oldPassword, string newPassword)
        {
            return Membership.GetUser(userName, true).ChangePassword(oldPassword, newPassword);
        }
    }
}
