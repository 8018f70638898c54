/*
 * Serves the administrator pages for managing users, roles, menu permissions, site registration
 * settings and email settings. It is backed by the ASP.NET Membership and Roles providers and by
 * XML files under Files/Admin. Identifiers passed in URLs, and the status messages shown after
 * each action, are DES-encrypted strings. Actions decrypt incoming ids with the shared psHelper,
 * and every completed or refused operation redirects to Empty with an encrypted message that Empty
 * decrypts for display. Form posts validate in a fixed order and re-render the same view with a
 * model error at the first failed check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.IO;
using System.Data;
using System.Security.Cryptography;
using MilaVia.Models;
using MilaVia.DBUtility;
using System.Web.Management;
using System.Web.Security;
using MilaVia.Tooltip;
using MilaVia.WebServices;

namespace MilaVia.Controllers
{
    /// <summary>
    /// Only signed-in users in the 管理员 role reach any action; the per-action Authorize attributes
    /// add no further restriction.
    /// </summary>
    [HandleError]
    [Authorize(Roles = "管理员")]
    public class AdminController : Controller
    {
        private Models.MilaViaDBDataContext MilaViaDBDataContext = new Models.MilaViaDBDataContext();
        /// <summary>
        /// One helper shared by all actions encrypts and decrypts the ids and messages that travel
        /// in URLs, so the encrypt calls here and the decrypt in Empty must stay paired.
        /// </summary>
        private PassWordHelper psHelper = PassWordHelper.Instance;


        [Authorize]
        public ActionResult Index()
        {
            // The whole user list is loaded, then paged in memory.
            List<UserInfo> AllUser = DBUtility.User.Instance.All() as List<UserInfo>;
            int pageSize = 5;
            // This is ceiling division: 12 users with pageSize 5 give 12/5 = 2, plus 1 for the
            // remainder of 2, so 3 pages.
            int pageCount = AllUser.Count / pageSize + (AllUser.Count % pageSize > 0 ? 1 : 0);
            if (Request["page"] != null)
            {
                // The pager receives the URL cut at the '?'. For page 3 of 12 users, Skip passes
                // over (3-1)*5 = 10 users and Take returns the last 2.
                ViewData["page"] = SQLHelper.Pager(Request.RawUrl.Substring(0, Request.RawUrl.IndexOf("?")), Convert.ToInt32(Request["page"]), AllUser.Count(), pageSize, pageCount);
                AllUser = AllUser.Skip((Convert.ToInt32(Request["page"]) - 1) * pageSize).Take(pageSize).ToList();
            }
            else
            {
                // Without a page parameter the first page is shown and the full raw URL goes to
                // the pager.
                ViewData["page"] = SQLHelper.Pager(Request.RawUrl, 1, AllUser.Count(), pageSize, pageCount);
                AllUser = AllUser.Skip(0).Take(pageSize).ToList();
            }
            ViewData["AllUser"] = AllUser;
            return View();
        }

        #region Users Tools
        [Authorize]
        public ActionResult CreateUser()
        {

            return View();
        }

        [Authorize]
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult CreateUser(string UserName, string RealityName, string UserType, string PassWord, string Tele, string Mobile, string Corporation, string Email, bool IsAudited, bool IsStoped, string Address, string PostCode)
        {
            string filePath = AppDomain.CurrentDomain.BaseDirectory + "Files/Admin/Email.xml";
            MembershipCreateStatus createStatus;
            ProfileInfo profileinfo;
            // Checks run in this order: unused user name, a role chosen, unused email, and at most
            // three administrators. The first failure re-renders the form with its message.
            if (Membership.GetUser(UserName) != null)
            {
                ModelState.AddModelError("_FORM", "此用户已存在，请选择其它用户名!");
                return View();

            }


            if (UserType == null || UserType == "")
            {
                ModelState.AddModelError("_FORM", "请选择用户类别!.");
                return View();

            }
            // The email counts as taken only when the result is non-null and holds at least one
            // user.
            if (Membership.FindUsersByEmail(Email) != null)
            {
                if (Membership.FindUsersByEmail(Email).Count > 0)
                {
                    ModelState.AddModelError("_FORM", "此Email已经存在,请选择其它Email!.");
                    return View();
                }
            }

            if (UserType == "管理员")
            {
                // The cap counts the current members of the role, so with three administrators a
                // fourth can't be created here.
                if (Roles.GetUsersInRole("管理员").Length >= 3)
                {
                    ModelState.AddModelError("_FORM", "最多只能有三个管理员，请选择其它角色!");
                    return View();
                }
            }


            profileinfo = new ProfileInfo(Mobile, Tele, RealityName, Corporation, IsAudited, IsStoped, Address, PostCode);
            // Add reports its outcome through createStatus. The role is assigned only after a
            // successful create, and a failure is turned into a readable message by
            // ErrorCodeToString.
            DBUtility.User.Instance.Add(UserName, PassWord, Email, profileinfo, out createStatus);
            if (createStatus == MembershipCreateStatus.Success)
            {
                Roles.AddUserToRole(UserName, UserType);
            }
            else
            {
                ModelState.AddModelError("_FORM", DBUtility.User.Instance.ErrorCodeToString(createStatus));
                return View();
            }
            return RedirectToAction("Empty", new { id = psHelper.Encrypt_DES_String("添加用户成功") });
        }

        [Authorize]
        public ActionResult UserEditor(string id)
        {

            // The id is the encrypted user name; after decrypting, the Membership user is looked
            // up and passed to Get for the view.
            ViewData["User"] = DBUtility.User.Instance.Get(Membership.GetUser(psHelper.Decrypt_DES_String(id)));
            return View();
        }



        [Authorize]
        [AcceptVerbsAttribute(HttpVerbs.Post)]
        public ActionResult UserEditor(string UserName, string PassWord, string OldPassWord, string RealityName, string UserType, string Tele, string Mobile, string Corporation, string Email, bool IsAudited, bool IsStoped, string Address, string PostCode)
        {
            // This is loaded first so that every early return below re-renders the form with the
            // user's current data.
            ViewData["User"] = DBUtility.User.Instance.Get(Membership.GetUser(UserName));
            MembershipUser MembershipUser;
            ProfileInfo Profileinfo;
            if (UserType == null || UserType == "")
            {
                ModelState.AddModelError("_FORM", "请选择用户类别!.");
                return View();
            }
            // The three-administrator cap applies only when promoting someone not already in the
            // role, so existing administrators can still be edited.
            if (UserType == "管理员" && !Roles.IsUserInRole(UserName, "管理员"))
            {
                if (Roles.GetUsersInRole("管理员").Length >= 3)
                {
                    ModelState.AddModelError("_FORM", "最多只能有三个管理员，请选择其它角色!");
                    return View();
                }
            }

            // Email uniqueness is checked only when the address changes, since the user's own
            // current address would otherwise match itself.
            if (Membership.GetUser(UserName).Email != Email)
            {
                if (Membership.FindUsersByEmail(Email) != null)
                {
                    if (Membership.FindUsersByEmail(Email).Count > 0)
                    {
                        ModelState.AddModelError("_FORM", "此Email已经存在,请选择其它Email!.");
                        return View();
                    }
                }
            }


            // The new email is saved before the password step runs.
            MembershipUser = Membership.GetUser(UserName);
            MembershipUser.Email = Email;
            Membership.UpdateUser(MembershipUser);

            // ChangePassword receives the DES-encrypted old and new passwords rather than the
            // typed text; a false result stops the edit with a message.
            if (!MembershipUser.ChangePassword(psHelper.Encrypt_DES_String(OldPassWord), psHelper.Encrypt_DES_String(PassWord)))
            {
                ModelState.AddModelError("_FORM", "密码修改失败，旧密码不正确!");
                return View();
            }
            Membership.UpdateUser(MembershipUser);

            Profileinfo = new ProfileInfo(Mobile, Tele, RealityName, Corporation, IsAudited, IsStoped, Address, PostCode);
            DBUtility.Profile.Instance.Add(UserName, Profileinfo);

            // When the chosen role differs, every current role is removed before the new one is
            // added, so the user ends up in exactly that role.
            if (!Roles.IsUserInRole(UserName, UserType))
            {
                Roles.RemoveUserFromRoles(UserName, Roles.GetRolesForUser(UserName));
                Roles.AddUserToRole(UserName, UserType);
            }

            return RedirectToAction("Empty", new { id = psHelper.Encrypt_DES_String("用户信息编辑成功") });
        }

        #endregion


        #region function

        [Authorize]
        public ActionResult Function()
        {

            return View();
        }

        #endregion

        #region Users

        [Authorize]
        public ActionResult DeleteUser(string id)
        {
            // The id arrives encrypted and is decrypted to a user name.
            id = psHelper.Decrypt_DES_String(id);

            string msg;
            // A case-insensitive comparison with the signed-in name stops an administrator from
            // deleting their own account.
            if (id.ToLower() == User.Identity.Name.ToLower())
            {
                return RedirectToAction("Empty", new { id = psHelper.Encrypt_DES_String("不能删除自己") });
            }

            // Delete supplies the result text through msg, which is forwarded to Empty whether or
            // not the deletion succeeded.
            DBUtility.User.Instance.Delete(id, out msg);

            return RedirectToAction("Empty", new { id = psHelper.Encrypt_DES_String(msg) });
        }

        #endregion

        #region roles

        [Authorize]
        public ActionResult Role(string id)
        {
            // The literal id "0" reaches the view unchanged; any other id is an encrypted role
            // name and is decrypted first.
            if (id.Trim() != "0")
                id = psHelper.Decrypt_DES_String(id);
            ViewData["Data"] = id;
            return View();
        }

        [Authorize]
        public ActionResult CreateRole()
        {

            return View();
        }

        [Authorize]
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult CreateRole(string RoleName)
        {

            // A role that already exists is refused before Roles.CreateRole is called.
            if (Roles.RoleExists(RoleName))
            {
                ModelState.AddModelError("_FORM", "创建角色失败，此角色已经存在!");
                return View();
            }
            Roles.CreateRole(RoleName);

            return RedirectToAction("Empty", new { id = psHelper.Encrypt_DES_String("创建角色成功") });
        }

        #endregion

        #region configuration

        [Authorize]
        public ActionResult Config()
        {
            // SitConfig.xml holds one row of encrypted settings. When the file is missing or
            // ReadXml throws, the defaults from GetWebSite are shown instead, so the view always
            // gets a table with the same three columns.
            string filePath = AppDomain.CurrentDomain.BaseDirectory + "Files/Admin/SitConfig.xml";
            if (!System.IO.File.Exists(filePath))
            {
                ViewData["SiteConfig"] = GetWebSite();
            }
            else
            {
                try
                {
                    DataTable xmlDT = new DataTable("xmlTableName");
                    xmlDT.ReadXml(filePath);
                    ViewData["SiteConfig"] = xmlDT;
                }
                catch
                {
                    ViewData["SiteConfig"] = GetWebSite();
                }
            }
            return View();
        }

        [Authorize]
        [AcceptVerbsAttribute(HttpVerbs.Post)]
        public ActionResult Config(bool IsReg, string NoAllowRegInfo, string RegInfo)
        {
            string filePath = AppDomain.CurrentDomain.BaseDirectory + "Files/Admin/SitConfig.xml";
            if (!System.IO.File.Exists(filePath))
            {
                // When the file is missing, an empty file is created and closed before the table
                // is written to it.
                FileStream fileconfig = System.IO.File.Create(filePath);
                fileconfig.Flush();
                fileconfig.Close();
                fileconfig.Dispose();

            }
            //创建一个数据表
            DataTable xmlDT = new DataTable("xmlTableName");
            xmlDT.Columns.Add(new DataColumn("IsReg", typeof(string)));
            xmlDT.Columns.Add(new DataColumn("NoAllowRegInfo", typeof(string)));
            xmlDT.Columns.Add(new DataColumn("RegInfo", typeof(string)));

            DataRow dr = xmlDT.NewRow();
            // Each value is stored DES-encrypted, with IsReg stored as the text True or False.
            dr[0] = psHelper.Encrypt_DES_String(IsReg.ToString());
            dr[1] = psHelper.Encrypt_DES_String(NoAllowRegInfo);
            dr[2] = psHelper.Encrypt_DES_String(RegInfo);

            xmlDT.Rows.Add(dr);

            // WriteSchema stores the column definitions with the data, which lets the GET action's
            // ReadXml rebuild the table.
            xmlDT.WriteXml(filePath, System.Data.XmlWriteMode.WriteSchema);

            return RedirectToAction("Empty", new { id = psHelper.Encrypt_DES_String("网站配置信息保存成功") });
        }

        #endregion

        #region getmethod


        /// <summary>
        /// Builds the default settings table: registration allowed ("True") and both messages
        /// empty, each encrypted the same way the Config post writes them.
        /// </summary>
        private DataTable GetWebSite()
        {
            DataTable xmlDT = new DataTable("xmlTableName");
            xmlDT.Columns.Add(new DataColumn("IsReg", typeof(string)));
            xmlDT.Columns.Add(new DataColumn("NoAllowRegInfo", typeof(string)));
            xmlDT.Columns.Add(new DataColumn("RegInfo", typeof(string)));

            DataRow dr = xmlDT.NewRow();
            dr[0] = psHelper.Encrypt_DES_String("True");
            dr[1] = psHelper.Encrypt_DES_String("");
            dr[2] = psHelper.Encrypt_DES_String("");
            xmlDT.Rows.Add(dr);
            return xmlDT;
        }


        [Authorize]
        public ActionResult DeleteRole(string id)
        {
            // The id is decrypted to a role name.
            id = psHelper.Decrypt_DES_String(id);

            string roles = "管理员|vip用户|普通用户";
            // The built-in role names are matched against the requested name after lower-casing
            // it, and a match is never deleted.
            if (roles.Split('|').Contains(id.ToLower()))
            {
                return RedirectToAction("Empty", new { id = psHelper.Encrypt_DES_String("不能删除三个内置的角色!") });
            }
            // A role that still has members is refused. Only an empty, non-built-in role reaches
            // Roles.DeleteRole, and a false result is reported as a failure.
            if (Roles.GetUsersInRole(id).Length > 0)
            {
                return RedirectToAction("Empty", new { id = psHelper.Encrypt_DES_String("有用户属于此角色，不能删除!") });
            }
            bool IsRoleDel = Roles.DeleteRole(id);

            if (!IsRoleDel)
            {
                return RedirectToAction("Empty", new { id = psHelper.Encrypt_DES_String("删除角色失败") });
            }
            return RedirectToAction("Empty", new { id = psHelper.Encrypt_DES_String("删除角色成功") });
        }

        [Authorize]
        public ActionResult SelectFunctionForRole(string id)
        {
            id = psHelper.Decrypt_DES_String(id);
            // The web service class is created and called in-process to build the menu tree script
            // for the decrypted role name.
            SrvFunction af = new SrvFunction();
            ViewData["TreeString"] = af.GetMzTVForRoleName(id);
            return View();
        }

        [Authorize]
        public ActionResult SelectFunctionForUser(string id)
        {


            id = psHelper.Decrypt_DES_String(id);
            // This works as for roles, but the tree combines the functions of the user's role with
            // per-user overrides.
            SrvFunction af = new SrvFunction();
            ViewData["TreeString"] = af.GetMzTVForUserName(id);
            return View();
        }

        [Authorize]
        public ActionResult Empty(string id)
        {
            // Every redirect in this controller lands here; the message carried in id is decrypted
            // for display.
            ViewData["Msg"] = psHelper.Decrypt_DES_String(id);
            return View();

        }

        [Authorize]
        public ActionResult Email()
        {
            string filePath = AppDomain.CurrentDomain.BaseDirectory + "Files/Admin/Email.xml";
            ViewData["Email"] = GetEmailInfo(filePath);
            return View();

        }

        private EmailInfo GetEmailInfo(string filePath)
        {
            // When Email.xml doesn't exist yet, initial settings from InitializationEmail are
            // shown instead of reading the file.
            if (!System.IO.File.Exists(filePath))
            {
                return DBUtility.Email.Instance.InitializationEmail();
            }
            return DBUtility.Email.Instance.ReadEmail(filePath);
        }

        [Authorize]
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Email(string Email, string Home, string UserName, string PassWord, string SendSuccessMessage, string SendFailMessage)
        {
            string filePath = AppDomain.CurrentDomain.BaseDirectory + "Files/Admin/Email.xml";
            // The form values are packed into an EmailInfo and handed to WriteEmail with the
            // Email.xml path.
            EmailInfo emailInfo = new EmailInfo(Email, UserName, PassWord, SendSuccessMessage, SendFailMessage, Home);
            DBUtility.Email.Instance.WriteEmail(emailInfo, filePath);

            return RedirectToAction("Empty", new { id = psHelper.Encrypt_DES_String("Email配置信息保存成功") });

        }


        #endregion


    }
}
