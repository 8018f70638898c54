/*
 * Exercises the User, Email and Role singletons and the MilaViaDBDataContext directly, against the
 * seeded database and the membership settings of the test config. The registration-name and
 * mail-settings tests write to a fresh temp path and read it back, and they check that values land
 * in the file in their Site.Enc form. The mail test first sends with nothing listening, to see the
 * failure prefix. It then starts an aiosmtpd server on the configured SMTP port and retries until
 * the stored success message comes back. The user test keeps one account, setter1, and walks it
 * through every Set overload in turn, each step relying on the password the previous step left.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Configuration;
using System.Text;
using System.Threading;
using System.Web.Security;
using MilaVia.DBUtility;
using MilaVia.Models;
using MySqlConnector;
using Xunit;

namespace MilaVia.Tests
{
    /// <summary>Calls the libraries as a caller would, with membership configured as in the site.</summary>
    public class LibraryJobsTests
    {
        /// <summary>
        /// Gives a unique path that does not exist yet. GetTempFileName creates an empty file to
        /// reserve the name, and deleting it lets the code under test create the file itself, so
        /// each test starts with no saved names or settings.
        /// </summary>
        private static string TempFile()
        {
            string file = Path.GetTempFileName();
            File.Delete(file);
            return file;
        }

        [Fact]
        public void RegistrationNameFilterRefusesFilteredAndExistingNames()
        {
            string file = TempFile();
            // With no file on disk yet, a name that is neither listed nor taken is allowed.
            Assert.True(User.Instance.AllowRegister("张三", file));
            // The trailing separator makes an empty last entry; the read-back below shows it is
            // dropped.
            User.Instance.WriteRegisterUserName("张三|admin2|", file);
            // Names are stored encrypted, so the file holds the Site.Enc form rather than the
            // plain text.
            Assert.Contains(Site.Enc("张三"), File.ReadAllText(file));
            Assert.Equal("张三|admin2", User.Instance.ReadRegisterUserName(file));
            Assert.False(User.Instance.AllowRegister("张三", file));
            // admin is not in the file, but it is the seeded account the site signs in with, so
            // existing user names are refused as well as listed ones.
            Assert.False(User.Instance.AllowRegister("admin", file));
            // A name that is neither listed nor an existing user is still allowed after the write.
            Assert.True(User.Instance.AllowRegister("李四", file));
        }

        [Fact]
        public void MailSettingsRoundTripAndSendThroughTheirHost()
        {
            string file = TempFile();
            // The six arguments map in order to From, UserName, PassWord, SendSuccessMessage,
            // SendFailMessage and Home, as the comparison below shows. Home is the host that
            // sending connects to.
            Email.Instance.WriteEmail(new EmailInfo("sender@mail.test", "mailer", "mailpass", "发送成功", "发送失败:", "127.0.0.1"), file);
            EmailInfo read = Email.Instance.ReadEmail(file);
            Assert.Equal(new[] { "sender@mail.test", "mailer", "mailpass", "发送成功", "发送失败:", "127.0.0.1" },
                new[] { read.From, read.UserName, read.PassWord, read.SendSuccessMessage, read.SendFailMessage, read.Home });

            // The port comes from the mailSettings section of the test config, so the server
            // started below listens where the send will connect.
            int port = ((SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp")).Network.Port;
            // Nothing listens yet, so the send fails and its result begins with the stored failure
            // prefix, with whatever else SendMail appends after it.
            Assert.StartsWith("发送失败:", Email.Instance.SendMail("to@mail.test", "Nobody listens", "<b>x</b>", file));

            // -u keeps Python's output unbuffered, so a received message reaches the redirected
            // stdout before the process is killed. -l sets the listen address and port.
            ProcessStartInfo start = new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:" + port)
            { RedirectStandardOutput = true, UseShellExecute = false };
            using (Process server = Process.Start(start))
            {
                string result = null;
                // Server start-up takes an unknown time, so the send is retried every 200 ms for
                // at most 50 tries, about 10 seconds, stopping at the first success.
                for (int i = 0; i < 50 && result != "发送成功"; i++)
                {
                    Thread.Sleep(200);
                    result = Email.Instance.SendMail("to@mail.test", "Greetings", "<b>Hello mail</b>", file);
                }
                Assert.Equal("发送成功", result);
                // The pause gives the server time to print the message it received; after Kill,
                // ReadToEnd returns everything it wrote.
                Thread.Sleep(500);
                server.Kill();
                string received = server.StandardOutput.ReadToEnd();
                Assert.Contains("Subject: Greetings", received);
                Assert.Contains("text/html", received);
                // The body is expected in base64 of its UTF-8 bytes, which is how the HTML part
                // appears in the raw message.
                Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("<b>Hello mail</b>")), received);
            }
        }

        [Fact]
        public void UserUpdatesChangeWhatGetGivesBack()
        {
            MembershipCreateStatus status;
            // Add reports its outcome through the status out parameter. A second Add under the
            // same name, with or without a profile, gives DuplicateUserName and leaves the first
            // profile in place.
            User.Instance.Add("setter1", "first1", "setter1@mail.test", new ProfileInfo("1", "2", "名", "公司", false, false, "址", "邮"), out status);
            Assert.Equal(MembershipCreateStatus.Success, status);
            User.Instance.Add("setter1", "other9", "other@mail.test", new ProfileInfo("9", "9", "他名", "他", true, true, "他", "他"), out status);
            Assert.Equal(MembershipCreateStatus.DuplicateUserName, status);
            Assert.Equal("名", User.Instance.Get("setter1").ProfileInfo.RealityName);
            User.Instance.Add("setter1", "other9", "other@mail.test", out status);
            Assert.Equal(MembershipCreateStatus.DuplicateUserName, status);
            // The first argument is read back as Mobile and the third as RealityName.
            ProfileInfo profile = new ProfileInfo("m", "t", "新名", "c", true, true, "a", "p");
            // This overload takes the email, then the old and new passwords, and changes the
            // password, email and profile together.
            Assert.True(User.Instance.Set(profile, "setter1", "set1@mail.test", "first1", "second2"));
            UserInfo info = User.Instance.Get("setter1");
            // Password is read back as plain text, and the comparisons rely on that.
            Assert.Equal(new[] { "second2", "set1@mail.test", "新名", "True" }, new[] { info.Password, info.membershipUser.Email, info.ProfileInfo.RealityName, info.ProfileInfo.IsStoped.ToString() });
            // Without an email argument, only the password and the profile change.
            Assert.True(User.Instance.Set(new ProfileInfo("m", "t", "三名", "c", false, false, "a", "p"), "setter1", "second2", "third3"));
            info = User.Instance.Get("setter1");
            Assert.Equal(new[] { "third3", "三名" }, new[] { info.Password, info.ProfileInfo.RealityName });
            // A wrong old password makes Set return false. The next step still uses third3, which
            // shows the password stayed as it was.
            Assert.False(User.Instance.Set(new ProfileInfo("m", "t", "错名", "c", false, false, "a", "p"), "setter1", "wrong3", "never3"));
            // This password-only overload takes the user, the old password and the new one.
            Assert.True(User.Instance.Set("setter1", "third3", "fourth4"));
            Assert.Equal("fourth4", User.Instance.Get("setter1").Password);
            // Same as above, with the new email last.
            Assert.True(User.Instance.Set("setter1", "fourth4", "fifth5", "set5@mail.test"));
            info = User.Instance.Get("setter1");
            Assert.Equal(new[] { "fifth5", "set5@mail.test" }, new[] { info.Password, info.membershipUser.Email });
            // This overload sets the profile and email with no password check; its return value is
            // not checked.
            User.Instance.Set(new ProfileInfo("m", "t", "六名", "c", false, false, "a", "p"), "setter1", "set6@mail.test");
            info = User.Instance.Get("setter1");
            Assert.Equal(new[] { "set6@mail.test", "六名" }, new[] { info.membershipUser.Email, info.ProfileInfo.RealityName });
            // This overload sets the profile only; the first ProfileInfo argument comes back as
            // Mobile.
            User.Instance.Set(new ProfileInfo("m7", "t", "七名", "c", false, false, "a", "p"), "setter1");
            Assert.Equal("m7", User.Instance.Get("setter1").ProfileInfo.Mobile);

            string msg;
            // Deleting a user that does not exist returns false and puts the deletion-failure text
            // in msg.
            Assert.False(User.Instance.Delete("nosuchuser", out msg));
            Assert.Equal("删除用户成员时失败", msg);
            Assert.Equal("用户名已经存在，请选择其它的用户名!", User.Instance.ErrorCodeToString(MembershipCreateStatus.DuplicateUserName));
            Assert.Equal("密码无效。请另输入一个密码。", User.Instance.ErrorCodeToString(MembershipCreateStatus.InvalidPassword));
            // Each of the ten non-success MembershipCreateStatus values must map to its own
            // distinct message.
            Assert.Equal(10, Enum.GetValues(typeof(MembershipCreateStatus)).Cast<MembershipCreateStatus>()
                .Where(s => s != MembershipCreateStatus.Success).Select(s => User.Instance.ErrorCodeToString(s)).Distinct().Count());
        }

        [Fact]
        public void RoleListLeavesOutTheNamedRoles()
        {
            // The role is created only when missing, so the test can run again on the same
            // database.
            if (!Roles.RoleExists("用户")) Roles.CreateRole("用户");
            string[] all = Roles.GetAllRoles();
            // With no arguments, GetRoleList gives every role in GetAllRoles order, with the role
            // name as each item's Value.
            Assert.Equal(all, Role.Instance.GetRoleList().Select(i => i.Value));
            // Names passed in are left out. This comparison reads Text, so items carry the role
            // name as both Text and Value.
            Assert.Equal(all.Where(r => r != "管理员" && r != "vip用户"), Role.Instance.GetRoleList("管理员", "vip用户").Select(i => i.Text));
        }

        [Fact]
        public void DataContextReadsRolesAndUsersOverAnOpenConnection()
        {
            // The parameterless constructor is only checked to build.
            Assert.NotNull(new MilaViaDBDataContext());
            using (MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["MilaViaConnectionString"].ConnectionString))
            {
                connection.Open();
                MilaViaDBDataContext context = new MilaViaDBDataContext(connection);
                // The seed gives the 管理员 role this fixed RoleId, and other tests look the role up
                // by the same GUID.
                Assert.Contains(context.aspnet_Roles.ToList(), r => r.RoleName == "管理员" && r.RoleId == new Guid("6d1f0c2e-0a4b-4c1e-9a51-000000000001"));
                context.Users.InsertOnSubmit(new Users { UserName = "linq1", RealName = "林", City = "北京" });
                // SubmitChanges writes the insert. A second context on the same open connection
                // then reads the row, so the city comes from the database and not from the first
                // context's tracked object.
                context.SubmitChanges();
                Assert.Equal("北京", new MilaViaDBDataContext(connection).Users.Single(u => u.UserName == "linq1").City);
            }
        }
    }
}
