/*
 * Drives the running site over HTTP through the Site helper. It checks sign-in, failed sign-in,
 * refusal of anonymous and non-admin users, and the error page for an ID that does not decrypt. A
 * new Site starts signed out; SignedIn gives one already signed in, and CreateUser adds a user in
 * a named role. One check reads the database directly through AdoHelper.
 */
using System;
using System.Net;
using MilaVia.DB;
using Xunit;

namespace MilaVia.Tests
{
    public class AccountTests
    {
        [Fact]
        public void SignInReachesTheUserList()
        {
            Site site = new Site();
            Assert.Contains("name=\"password\"", site.Get("/"));
            string page = site.Post("/", "userName", "admin", "password", "admin123");
            // After the redirect, a good login ends on the admin user list.
            Assert.Equal("/Admin/Index", site.LastResponse.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("<td>admin</td>", page);
            Assert.Contains("UserEditor/" + Site.Enc("admin"), page);
        }

        [Fact]
        public void WrongPasswordOrEmptyFieldShowsTheFormAgain()
        {
            Site site = new Site();
            Assert.Equal("用户名或密码不正确!", Site.Message(site.Post("/", "userName", "admin", "password", "wrong1")));
            Assert.Equal("请输入用户名和密码!", Site.Message(site.Post("/Account/Login", "userName", "admin", "password", "")));
            Assert.Contains("name=\"password\"", site.Get("/Admin/Index"));
        }

        [Fact]
        public void AnonymousOrNonAdminRequestGoesToTheLoginForm()
        {
            Site site = new Site();
            string page = site.Get("/Admin/Role/0");
            Assert.Equal("/Account/Login", site.LastResponse.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("name=\"userName\"", page);
            Assert.Contains("Welcome to ASP.NET MVC!", site.Get("/Home/Index"));

            // An admin creates a user in the 普通用户 role. That user's login lands back on the login
            // form, and its attempt to create another user leaves no row.
            Site.SignedIn().CreateUser("plainuser1", "普通用户");
            Site plain = Site.SignedIn("plainuser1", "secret1");
            Assert.Equal("/Account/Login", plain.LastResponse.RequestMessage.RequestUri.AbsolutePath);
            plain.CreateUser("plainboss1", "管理员");
            Assert.Equal("/Account/Login", plain.LastResponse.RequestMessage.RequestUri.AbsolutePath);
            Assert.Equal(0, Convert.ToInt32(AdoHelper.Instance.ExecuteScalar("Select count(*) from aspnet_Users where UserName='plainboss1'")));
            Assert.Contains("name=\"userName\"", plain.Get("/Views/Account/iFunction.aspx"));
        }

        [Fact]
        public void AnIdThatDoesNotDecryptShowsTheErrorView()
        {
            Site site = Site.SignedIn();
            string page = site.Get("/Admin/UserEditor/zz");
            // An ID that fails to decrypt gives status 500 with the error view's text.
            Assert.Equal(HttpStatusCode.InternalServerError, site.LastResponse.StatusCode);
            Assert.Contains("对不起，处理您的请求时出错。", page);
        }
    }
}
