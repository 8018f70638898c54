/*
 * Drives the admin user pages of the running site: creating, refusing, editing, deleting and
 * listing users. Counts come straight from aspnet_Users through AdoHelper. ListedUsers walks the
 * paged list, five users a page, to collect every name shown. All tests share one database and run
 * one at a time, so they compare counts before and after instead of assuming fixed totals.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MilaVia.DB;
using Xunit;

namespace MilaVia.Tests
{
    public class UserPagesTests
    {
        private readonly Site site = Site.SignedIn();

        private static int UserCount()
        {
            // Counts every membership user, whatever their role.
            return Convert.ToInt32(AdoHelper.Instance.ExecuteScalar("Select count(*) from aspnet_Users"));
        }

        private List<string> ListedUsers()
        {
            List<string> names = new List<string>();
            // Pages are fetched while earlier pages hold fewer users than the total, at five a
            // page; with 12 users, pages 1 to 3 are read. The count is queried again on each pass.
            for (int page = 1; (page - 1) * 5 < UserCount(); page++)
                foreach (Match m in Regex.Matches(site.Get("/Admin/Index?page=" + page), "<tr>\\s*<td>([^<]*)</td>"))
                    names.Add(m.Groups[1].Value);
            return names;
        }

        [Fact]
        public void CreatesUsersWithEveryFieldAndWithEmptyOnes()
        {
            Assert.Equal("添加用户成功", Site.Message(site.CreateUser("full1", "vip用户")));
            // Empty optional fields are accepted; the editor later shows Tele with an empty value.
            Assert.Equal("添加用户成功", Site.Message(site.Post("/Admin/CreateUser", "UserName", "sparse1", "RealityName", "稀疏",
                "UserType", "普通用户", "PassWord", "secret1", "Tele", "", "Mobile", "138", "Corporation", "C", "Email", "sparse1@mail.test",
                "IsAudited", "false", "IsStoped", "false", "Address", "", "PostCode", "")));
            List<string> listed = ListedUsers();
            Assert.Contains("full1", listed);
            Assert.Contains("sparse1", listed);
            // The editor URL takes the encrypted user name.
            string editor = site.Get("/Admin/UserEditor/" + Site.Enc("sparse1"));
            Assert.Contains("value=\"稀疏\"", editor);
            Assert.Contains("<input id=\"Tele\" name=\"Tele\" type=\"text\" value=\"\" />", editor);
        }

        [Fact]
        public void CreateUserRefusesAndAddsNobody()
        {
            int before = UserCount();
            // An existing name is refused.
            Assert.Equal("此用户已存在，请选择其它用户名!", Site.Message(site.CreateUser("admin", "vip用户", "other@mail.test")));
            // A missing user type is refused.
            Assert.Equal("请选择用户类别!.", Site.Message(site.Post("/Admin/CreateUser", "UserName", "notype1", "UserType", "", "PassWord", "secret1",
                "Email", "notype1@mail.test", "IsAudited", "false", "IsStoped", "false")));
            // An email already held by the seeded admin is refused.
            Assert.Equal("此Email已经存在,请选择其它Email!.", Site.Message(site.CreateUser("dupmail1", "vip用户", "admin@localhost")));
            // None of the refused posts added a user.
            Assert.Equal(before, UserCount());

            string message = "";
            // Administrators are created one at a time until the cap message appears. Counting the
            // seeded admin, at most two more are accepted, whatever earlier runs left.
            for (int i = 2; i <= 4 && message != "最多只能有三个管理员，请选择其它角色!"; i++)
                message = Site.Message(site.CreateUser("boss" + i, "管理员"));
            Assert.Equal("最多只能有三个管理员，请选择其它角色!", message);
            // The cap leaves exactly three users in the administrator role.
            Assert.Equal(3, Convert.ToInt32(AdoHelper.Instance.ExecuteScalar(
                "Select count(*) from aspnet_UsersInRoles where RoleId='6d1f0c2e-0a4b-4c1e-9a51-000000000001'")));
            // Picks one of the extra administrators, never the seeded admin.
            string boss = (string)AdoHelper.Instance.ExecuteScalar("Select u.UserName from aspnet_Users u join aspnet_UsersInRoles ur on ur.UserId=u.UserId"
                + " where ur.RoleId='6d1f0c2e-0a4b-4c1e-9a51-000000000001' and u.UserName<>'admin'");
            // Editing a user who already holds the administrator role, and keeps it, is not
            // stopped by the cap.
            Assert.Equal("用户信息编辑成功", Site.Message(site.Post("/Admin/UserEditor", "UserName", boss, "OldPassWord", "secret1", "PassWord", "secret1",
                "UserType", "管理员", "Email", boss + "@mail.test", "IsAudited", "false", "IsStoped", "false")));
        }

        [Fact]
        public void EditsAUserWhoThenSignsInWithTheNewPassword()
        {
            site.CreateUser("edit1", "vip用户");
            // A wrong old password refuses the whole edit.
            Assert.Equal("密码修改失败，旧密码不正确!", Site.Message(site.Post("/Admin/UserEditor", "UserName", "edit1", "OldPassWord", "wrong1",
                "PassWord", "never9", "UserType", "vip用户", "Email", "edit1@mail.test", "IsAudited", "false", "IsStoped", "false")));
            Assert.Equal("用户信息编辑成功", Site.Message(site.Post("/Admin/UserEditor", "UserName", "edit1", "OldPassWord", "secret1",
                "PassWord", "changed9", "RealityName", "新名字", "UserType", "普通用户", "Tele", "1", "Mobile", "2", "Corporation", "3",
                "Email", "edited1@mail.test", "IsAudited", "false", "IsStoped", "true", "Address", "4", "PostCode", "5")));
            string editor = site.Get("/Admin/UserEditor/" + Site.Enc("edit1"));
            Assert.Contains("value=\"新名字\"", editor);
            Assert.Contains("value=\"edited1@mail.test\"", editor);
            Assert.Contains("<option selected=\"selected\" value=\"普通用户\">", editor);
            Assert.Contains("<input checked=\"checked\" id=\"IsStoped\"", editor);
            // A separate Site gives the edited user a session of their own, apart from the
            // admin's.
            Site user = Site.SignedIn("edit1", "changed9");
            // RequestMessage on the last response is the request made after any redirects, so this
            // checks where the sign-in post finally landed.
            Assert.Equal("/Account/Login?ReturnUrl=%2fAdmin%2fIndex", user.LastResponse.RequestMessage.RequestUri.PathAndQuery);
        }

        [Fact]
        public void DeletesAUserButNotOneself()
        {
            site.CreateUser("gone1", "vip用户");
            // The message reports that both the membership and the profile data were removed, and
            // the name is gone from the list.
            Assert.Equal("删除用户成员和Profile配置文件信息成功", Site.Message(site.Get("/Admin/DeleteUser/" + Site.Enc("gone1"))));
            Assert.DoesNotContain("gone1", ListedUsers());
            // The signed-in admin cannot delete their own account.
            Assert.Equal("不能删除自己", Site.Message(site.Get("/Admin/DeleteUser/" + Site.Enc("admin"))));
            Assert.Contains("admin", ListedUsers());
        }

        [Fact]
        public void ListShowsFiveUsersAPageAndThePagerLeadsOn()
        {
            // Creates users only until there are at least seven, so a second page exists however
            // many users earlier tests left behind.
            for (int i = 1; UserCount() < 7; i++) site.CreateUser("page" + i, "普通用户");
            int total = UserCount();
            string first = site.Get("/Admin/Index");
            // Each listed row has one DeleteUser link, so counting the links counts the rows.
            Assert.Equal(5, Regex.Matches(first, "DeleteUser/").Count);
            Assert.Contains("<a href=\"/Admin/Index?page=2\">2</a>", first);
            string second = site.Get("/Admin/Index?page=2");
            // The second page holds the rest, up to five: with 7 users it shows 2 rows.
            Assert.Equal(Math.Min(5, total - 5), Regex.Matches(second, "DeleteUser/").Count);
            Assert.Contains("<span>2</span>", second);
        }
    }
}
