/*
 * Drives the running site's admin pages for roles, site configuration and mail settings through a
 * signed-in Site client. It checks both the rendered pages and the state left behind. Role tests
 * read aspnet_Roles counts straight from the database. The config and mail tests read the XML
 * files the site writes under MilaVia/Files/Admin, where each value is stored in its Site.Enc
 * form.
 */
using System;
using System.IO;
using MilaVia.DB;
using Xunit;

namespace MilaVia.Tests
{
    public class RoleConfigMailTests
    {
        /// <summary>
        /// The path climbs two folders from the test assembly's location to reach the site's admin
        /// files, so it depends on where the tests build relative to the MilaVia project.
        /// </summary>
        private static readonly string AdminFiles = Path.Combine(Path.GetDirectoryName(typeof(RoleConfigMailTests).Assembly.Location), "../../MilaVia/Files/Admin/");
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test signs in afresh.
        /// </summary>
        private readonly Site site = Site.SignedIn();

        private string CreateRole(string name)
        {
            // Gives the message shown after posting the role name.
            return Site.Message(site.Post("/Admin/CreateRole", "RoleName", name));
        }

        [Fact]
        public void CreatesAndDeletesRoles()
        {
            Assert.Equal("创建角色成功", CreateRole("编辑"));
            Assert.Equal("创建角色成功", CreateRole("访客"));
            string roles = site.Get("/Admin/Role/0");
            Assert.Contains(">编辑</a>", roles);
            Assert.Contains(">访客</a>", roles);
            // Creating a role that already exists gives the already-exists message and adds
            // nothing.
            Assert.Equal("创建角色失败，此角色已经存在!", CreateRole("编辑"));
            // Role names travel in admin URLs in their Site.Enc form.
            Assert.Equal("删除角色成功", Site.Message(site.Get("/Admin/DeleteRole/" + Site.Enc("访客"))));
            Assert.DoesNotContain(">访客</a>", site.Get("/Admin/Role/0"));
            // Opening a role by its encoded name marks it as current in the role list.
            Assert.Contains("<span class=\"current\">编辑</span>", site.Get("/Admin/Role/" + Site.Enc("编辑")));

            int count = Convert.ToInt32(AdoHelper.Instance.ExecuteScalar("Select count(*) from aspnet_Roles"));
            // An empty name adds no row; its message is not checked, but the role list must still
            // render afterwards.
            CreateRole("");
            Assert.Equal(count, Convert.ToInt32(AdoHelper.Instance.ExecuteScalar("Select count(*) from aspnet_Roles")));
            Assert.Contains(">编辑</a>", site.Get("/Admin/Role/0"));
        }

        [Fact]
        public void DeleteRoleRefusesBuiltInAndPopulatedRoles()
        {
            // The built-in roles cannot be deleted.
            Assert.Equal("不能删除三个内置的角色!", Site.Message(site.Get("/Admin/DeleteRole/" + Site.Enc("管理员"))));
            CreateRole("审核");
            // Once a user belongs to the role, deleting it is refused and the role stays listed.
            site.CreateUser("checker1", "审核");
            Assert.Equal("有用户属于此角色，不能删除!", Site.Message(site.Get("/Admin/DeleteRole/" + Site.Enc("审核"))));
            Assert.Contains(">审核</a>", site.Get("/Admin/Role/0"));
        }

        [Fact]
        public void SiteConfigurationSavesAndReloads()
        {
            string page = site.Get("/Admin/Config");
            // The page expects the seeded state: registration on and an empty RegInfo.
            Assert.Contains("<input checked=\"checked\" id=\"IsReg\"", page);
            Assert.Contains("name=\"RegInfo\" rows=\"2\">\n</textarea>", page);
            // Posting IsReg=false unchecks the box on reload, and the file stores the boolean as
            // the string False in encrypted form.
            Assert.Equal("网站配置信息保存成功", Site.Message(site.Post("/Admin/Config", "IsReg", "false", "NoAllowRegInfo", "暂停注册", "RegInfo", "注册协议")));
            page = site.Get("/Admin/Config");
            Assert.Contains("<input id=\"IsReg\"", page);
            Assert.Contains(">\n暂停注册</textarea>", page);
            Assert.Contains(">\n注册协议</textarea>", page);
            string file = File.ReadAllText(AdminFiles + "SitConfig.xml");
            Assert.Contains("<IsReg>" + Site.Enc("False") + "</IsReg>", file);
            Assert.Contains("<RegInfo>" + Site.Enc("注册协议") + "</RegInfo>", file);
        }

        [Fact]
        public void MailSettingsSaveAndReload()
        {
            // The mail page starts from the seeded host value.
            Assert.Contains("name=\"Home\" type=\"text\" value=\"smtp.163.com\"", site.Get("/Admin/Email"));
            // The form field Email is saved as the From address in the file.
            Assert.Equal("Email配置信息保存成功", Site.Message(site.Post("/Admin/Email", "Email", "from@mail.test", "Home", "127.0.0.1",
                "UserName", "mailer", "PassWord", "mailpass", "SendSuccessMessage", "已发送", "SendFailMessage", "未发送")));
            string page = site.Get("/Admin/Email");
            Assert.Contains("name=\"Email\" type=\"text\" value=\"from@mail.test\"", page);
            Assert.Contains("name=\"Home\" type=\"text\" value=\"127.0.0.1\"", page);
            Assert.Contains("name=\"SendFailMessage\" type=\"text\" value=\"未发送\"", page);
            string file = File.ReadAllText(AdminFiles + "Email.xml");
            Assert.Contains("<From>" + Site.Enc("from@mail.test") + "</From>", file);
            // The mail password is stored encrypted like every other field.
            Assert.Contains("<PassWord>" + Site.Enc("mailpass") + "</PassWord>", file);
        }
    }
}
