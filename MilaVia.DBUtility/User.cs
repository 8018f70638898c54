/*
 * Manages site members on top of ASP.NET Membership, Roles and the Profile class. Passwords go
 * through PassWordHelper's DES encryption before they reach the membership provider. The Add
 * overloads encrypt the password and create the member, and when a ProfileInfo is given they write
 * the profile only after creation succeeded. The Set overloads update email, password and profile
 * in a fixed order. Get assembles a UserInfo from the member, its roles, its decrypted password
 * and its profile, and All does this for every member. A separate XML file of encrypted names
 * blocks registration of the names it lists. Callers use the shared Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.Mvc;
using System.Web.Profile;
using MilaVia.Tooltip;
using System.IO;
using System.Text;

namespace MilaVia.DBUtility
{
    /// <summary>
    /// 用户管理操作类
    /// </summary>
    public class User
    {
        /// <summary>
        /// 非静态构造函数
        /// </summary>
        private User()
        { 
        }

        /// <summary>
        /// 重写Membership添加User的方法-密码加密
        /// </summary>
        /// <param name="userName">访问的用户名</param>
        /// <param name="passWord">访问的用户密码</param>
        public void Add(string userName, string passWord)
        {
            // The provider receives the encrypted text as the password. Every later ChangePassword
            // and GetPassword in this class must apply the same encryption or decryption for the
            // values to match.
            string passWordEncrypt = PassWordHelper.Instance.Encrypt_DES_String(passWord);
            // This CreateUser overload reports failure by throwing a MembershipCreateUserException
            // rather than through a status value.
            MembershipUser membershipUser = Membership.CreateUser(userName, passWordEncrypt);
            Membership.UpdateUser(membershipUser);
        }

        /// <summary>
        /// 重写Membership添加User的方法-密码加密
        /// </summary>
        /// <param name="userName">访问的用户名</param>
        /// <param name="passWord">访问的用户密码</param>
        /// <param name="email">邮箱</param>
        /// <param name="membershipCreateStatus">返回结果编码</param>
        public void Add(string userName, string passWord, string email, out MembershipCreateStatus membershipCreateStatus)
        {
            // Supplies a fixed default password question and answer, and approves the member at
            // once.
            Add(userName, passWord, email, "天空是什么颜色？", "蓝色", true, out membershipCreateStatus);
        }

        /// <summary>
        /// 重写Membership添加User的方法-密码加密
        /// </summary>
        /// <param name="userName">访问的用户名</param>
        /// <param name="passWord">访问的用户密码</param>
        /// <param name="email">邮箱</param>
        /// <param name="passwordQuestion">密码问题</param>
        /// <param name="passwordAnswer">密码回答</param>
        /// <param name="isApproved">是否授权</param>
        /// <param name="membershipCreateStatus">返回结果编码</param>
        public void Add(string userName, string passWord, string email, string passwordQuestion, string passwordAnswer, bool isApproved, out MembershipCreateStatus membershipCreateStatus)
        {
            string passWordEncrypt = PassWordHelper.Instance.Encrypt_DES_String(passWord);
            MembershipUser membershipUser = Membership.CreateUser(userName, passWordEncrypt,email,passwordQuestion,passwordAnswer, isApproved,  out membershipCreateStatus);
            // On any status other than Success the method stops here and leaves the status for the
            // caller, for example to pass to ErrorCodeToString.
            if (membershipCreateStatus != MembershipCreateStatus.Success) return;
            Membership.UpdateUser(membershipUser);
        }

        /// <summary>
        /// 重写Membership添加User的方法-密码加密
        /// </summary>
        /// <param name="userName">访问的用户名</param>
        /// <param name="passWord">访问的用户密码</param>
        /// <param name="email">邮箱</param>
        /// <param name="profileInfo">Profile配置文件</param>
        /// <param name="membershipCreateStatus">返回结果编码</param>
        public void Add(string userName, string passWord, string email, ProfileInfo profileInfo, out MembershipCreateStatus membershipCreateStatus)
        {
            // Uses the same fixed question, answer and immediate approval as the overload without
            // a profile.
            Add(userName, passWord, email, "天空是什么颜色？", "蓝色", true, profileInfo, out membershipCreateStatus);
        }

        /// <summary>
        /// 重写Membership添加User的方法-密码加密
        /// </summary>
        /// <param name="userName">访问的用户名</param>
        /// <param name="passWord">访问的用户密码</param>
        /// <param name="email">邮箱</param>
        /// <param name="profileInfo">Profile配置文件</param>
        /// <param name="membershipCreateStatus">返回结果编码</param>
        public void Add(string userName, string passWord, string email, string passwordQuestion,string  passwordAnswer,bool  isApproved, ProfileInfo profileInfo, out MembershipCreateStatus membershipCreateStatus)
        {
            string passWordEncrypt = PassWordHelper.Instance.Encrypt_DES_String(passWord);
            MembershipUser membershipUser = Membership.CreateUser(userName, passWordEncrypt, email, passwordQuestion, passwordAnswer, isApproved, out membershipCreateStatus);
            // The profile is written only once the member exists. If Profile.Add then throws, the
            // member stays created without profile values.
            if (membershipCreateStatus != MembershipCreateStatus.Success) return;
            Membership.UpdateUser(membershipUser);
            MilaVia.DBUtility.Profile.Instance.Add(userName, profileInfo);
        }

        /// <summary>
        /// 更改Membership用户信息
        /// </summary>
        /// <param name="userName">访问的用户名</param>
        /// <param name="oldPassword">访问的用户旧密码</param>
        /// <param name="newPassword">访问的用户新密码</param>
        /// <param name="email">邮箱</param>
        /// <param name="profileInfo">Profile配置文件</param>
        /// <returns>密码是否修改成功</returns>
        public bool Set(ProfileInfo profileInfo, string userName, string email,string oldPassword,string newPassword)
        {
            //取得对应的用户名成员
            MembershipUser membershipUser = Membership.GetUser(userName, true);
            //设置成员的Email
            membershipUser.Email = email;
            // If the user name does not exist, GetUser returns null and setting Email throws. The
            // email is saved before the password check, so a wrong old password leaves the new
            // email stored, skips the profile update and returns false.
            Membership.UpdateUser(membershipUser);
            //更改成员的密码-密码加密
            if (!membershipUser.ChangePassword(PassWordHelper.Instance.Encrypt_DES_String(oldPassword), PassWordHelper.Instance.Encrypt_DES_String(newPassword))) return false;
            //添加Profile配置文件信息
            MilaVia.DBUtility.Profile.Instance.Add(userName, profileInfo);
            // Reached only after both the password change and the profile write have run.
            return true;
        }

        /// <summary>
        /// 更改Membership用户信息
        /// </summary>
        /// <param name="userName">访问的用户名</param>
        /// <param name="oldPassword">访问的用户旧密码</param>
        /// <param name="newPassword">访问的用户新密码</param>
        /// <param name="profileInfo">Profile配置文件</param>
        /// <returns>密码是否修改成功</returns>
        public bool Set(ProfileInfo profileInfo, string userName,string oldPassword,string newPassword)
        {
            //取得对应的用户名成员
            MembershipUser membershipUser = Membership.GetUser(userName, true);
            //更改成员的密码-密码加密
            if (!membershipUser.ChangePassword(PassWordHelper.Instance.Encrypt_DES_String(oldPassword), PassWordHelper.Instance.Encrypt_DES_String(newPassword))) return false;
            //添加Profile配置文件信息
            MilaVia.DBUtility.Profile.Instance.Add(userName, profileInfo);
            // The profile is written only when the password change succeeded; nothing else about
            // the member is modified.
            return true;
        }

        /// <summary>
        /// 更改Membership用户信息
        /// </summary>
        /// <param name="userName">访问的用户名</param>
        /// <param name="newPassword">访问的用户新密码</param>
        /// <returns>密码是否修改成功</returns>
        public bool Set(string userName, string oldPassword, string newPassword)
        {
            //取得对应的用户名成员
            MembershipUser membershipUser = Membership.GetUser(userName, true);
            //更改成员的密码-密码加密
            return membershipUser.ChangePassword(PassWordHelper.Instance.Encrypt_DES_String(oldPassword), PassWordHelper.Instance.Encrypt_DES_String(newPassword));
        }

        /// <summary>
        /// 更改Membership用户信息
        /// </summary>
        /// <param name="userName">访问的用户名</param>
        /// <param name="newPassword">访问的用户新密码</param>
        /// <param name="email">邮件地址</param>
        /// <returns>密码是否修改成功</returns>
        public bool Set(string userName, string oldPassword, string newPassword,string email)
        {
            //取得对应的用户名成员
            MembershipUser membershipUser = Membership.GetUser(userName, true);
            //设置成员的Email
            membershipUser.Email = email;
            // As in the profile overload, the email is stored even when the password change that
            // follows fails and false is returned.
            Membership.UpdateUser(membershipUser);
            //更改成员的密码-密码加密
            return membershipUser.ChangePassword(PassWordHelper.Instance.Encrypt_DES_String(oldPassword), PassWordHelper.Instance.Encrypt_DES_String(newPassword));
        }

        /// <summary>
        /// 更改Membership用户信息
        /// </summary>
        /// <param name="userName">访问的用户名</param>
        /// <param name="email">邮箱</param>
        /// <param name="profileInfo">Profile配置文件</param>
        public void Set(ProfileInfo profileInfo, string userName,string email)
        {
            //取得对应的用户名成员
            MembershipUser membershipUser = Membership.GetUser(userName, true);
            //设置成员的Email
            membershipUser.Email = email;
            // No password is involved, so this overload always writes the email first and then the
            // profile.
            Membership.UpdateUser(membershipUser);
            //添加Profile配置文件信息
            MilaVia.DBUtility.Profile.Instance.Add(userName, profileInfo);
        }

        /// <summary>
        /// 更改Membership用户信息
        /// </summary>
        /// <param name="profileInfo">Profile配置文件</param>
        /// <param name="userName">访问的用户名</param>
        public void Set(ProfileInfo profileInfo, string userName)
        {
            // Only the profile changes; the membership record is not touched.
            MilaVia.DBUtility.Profile.Instance.Add(userName, profileInfo);
        }

        /// <summary>
        /// 删除用户-默认只是级联删除Profile配置文件信息-用户数据本身并不删除。
        /// </summary>
        /// <param name="userName">访问的用户名</param>
        /// <param name="Msg">错误或者成功信息</param>
        /// <returns></returns>
        public bool Delete(string userName, out string Msg)
        {
            // Passes false, so the provider deletes the member but not its related data.
            return Delete(userName, false, out Msg);
        }

        /// <summary>
        /// 删除用户-默认只是级联删除Profile配置文件信息-用户数据本身并不删除。
        /// </summary>
        /// <param name="userName">访问的用户名</param>
        /// <param name="deleteAllRelateData">是否删除所有相关的数据(比如:评论信息等等)如果true则会级联删除所有有关联的信息</param>
        /// <param name="Msg">错误或者成功信息</param>
        /// <returns></returns>
        public bool Delete(string userName,bool deleteAllRelateData,out string Msg)
        {
            // Msg ends as one of three texts. It is the profile warning if only the profile
            // deletion failed, the member failure text (replacing any warning) if the member
            // deletion failed, or the success text when both deletions worked.
            Msg = "";
            bool isDeleted;
            //先删除Profile配置信息表
            isDeleted = ProfileManager.DeleteProfile(userName);
            // A failed profile deletion is recorded but does not stop the member deletion, and the
            // method can still return true.
            if (!isDeleted)
            {
                Msg = "警告:删除Profile配置文件信息失败";
            }
            //再删除用户信息表比如:UserName
            isDeleted = Membership.DeleteUser(userName, deleteAllRelateData);
            // Only the member deletion decides the return value.
            if (!isDeleted)
            {
                Msg = "删除用户成员时失败";
                return false;
            }
            Msg = Msg != "" ? Msg : "删除用户成员和Profile配置文件信息成功";
            return true;
        }

        /// <summary>
        /// 获取单个用户信息
        /// </summary>
        /// <param name="userName">访问的用户名</param>
        /// <returns>UserInfo实例类</returns>
        public UserInfo Get(string userName)
        {
            // The true argument updates the member's last-activity time. An unknown name gives
            // null, which the next overload does not check.
            MembershipUser membershipUser = Membership.GetUser(userName, true);
            return Get(membershipUser);
        }

        /// <summary>
        /// 获取单个用户信息
        /// </summary>
        /// <param name="userName">访问的用户名</param>
        /// <returns>UserInfo实例类</returns>
        public UserInfo Get(MembershipUser membershipUser)
        {
            //判断是否已经被锁定：错误尝试数锁定账户-24小时后解锁
            if (membershipUser.IsLockedOut && membershipUser.LastLockoutDate.AddHours(24) < DateTime.Now) membershipUser.UnlockUser();
            //获取用户
            UserInfo userInfo = new UserInfo();
            // A member locked out more than 24 hours before, measured from LastLockoutDate, is
            // unlocked first. For example, a member locked at 09:00 is unlocked by any Get after
            // 09:00 the next day; a more recent lockout stays in place.
            userInfo.membershipUser = membershipUser;
            userInfo.RoleName = Roles.GetRolesForUser(membershipUser.UserName);
            // GetPassword returns the stored text, which Add encrypted, so decrypting it gives
            // back the plain password. This needs a provider configured to allow password
            // retrieval.
            userInfo.Password = PassWordHelper.Instance.Decrypt_DES_String( userInfo.membershipUser.GetPassword());
            // Profile.Get looks up the profile by user name, so it must have been written under
            // the same name.
            userInfo.ProfileInfo = MilaVia.DBUtility.Profile.Instance.Get(membershipUser.UserName);
            return userInfo;
        }

        /// <summary>
        /// 获取所有用户-默认不分页
        /// </summary>
        /// <returns>User实体类集合</returns>
        public IList<UserInfo> All()
        {
            // Loads every member at once and then runs Get for each one. Each member therefore
            // costs a role, password and profile lookup, and expired lockouts may be unlocked as a
            // side effect.
            MembershipUserCollection membershipUserCollection = Membership.GetAllUsers();
            IList<UserInfo> userInfoList = new List<UserInfo>();

            foreach (MembershipUser membershipUser in membershipUserCollection)
            {
                userInfoList.Add(Get(membershipUser));
            }

            return userInfoList;
        }

        /// <summary>
        /// 获取用户注册错误代码对应的文本
        /// </summary>
        /// <param name="createStatus"></param>
        /// <returns></returns>
        public string ErrorCodeToString(MembershipCreateStatus createStatus)
        {
            // Maps the failure statuses returned by the Add overloads to display messages. Success
            // and every status not listed fall through to the default unknown-error text.
            switch (createStatus)
            {
                case MembershipCreateStatus.DuplicateUserName:
                    return "用户名已经存在，请选择其它的用户名!";

                case MembershipCreateStatus.DuplicateEmail:
                    return "Email已经存在，请选择其它的Email!";

                case MembershipCreateStatus.InvalidPassword:
                    return "密码无效。请另输入一个密码。";

                case MembershipCreateStatus.InvalidEmail:
                    return "提供的电子邮件地址是无效的。请检查Email值,然后再试一次。";

                case MembershipCreateStatus.InvalidAnswer:
                    return "密码回答无效。请检查密码回答,然后再试一次。";

                case MembershipCreateStatus.InvalidQuestion:
                    return "密码问题无效。请检查密码问题,然后再试一次。";

                case MembershipCreateStatus.InvalidUserName:
                    return "用户名是无效的。请检查用户名,然后再试一次。";

                case MembershipCreateStatus.ProviderError:
                    return "认证供应商返回一个错误。请核实后再试。如果问题继续存在,请联系您的系统管理员。";

                case MembershipCreateStatus.UserRejected:
                    return "创建用户的要求已经取消了。请核实后再试。如果问题继续存在,请联系您的系统管理员。";

                default:
                    return "一个未知的错误。请核实后再试。如果问题继续存在,请联系您的系统管理员。";
            }
        }

        /// <summary>
        /// 检查注册用户名是否允许设置
        /// </summary>
        /// <param name="userName">注册的用户名</param>
        /// <param name="filePath">被过滤的用户名存储的文件路径</param>
        /// <returns></returns>
        public bool AllowRegister(string userName, string filePath)
        {
            // Registration is refused if the name is on the blocked list or a member with that
            // name already exists; the list is checked first.
            if (!AllowRegisterUserName(userName, filePath)) return false;
            // The single-argument GetUser does not update any member's last-activity time.
            if (Membership.GetUser(userName) != null) return false;

            return true;
        }

        /// <summary>
        /// 当前注册名是否允许
        /// </summary>
        /// <param name="registerUserName">注册的用户名</param>
        /// <param name="filePath">被过滤的用户名存储的文件路径</param>
        /// <returns></returns>
        private bool AllowRegisterUserName(string registerUserName,string filePath)
        {
            // With no blocked-name file, every name is allowed.
            if (!File.Exists(filePath))
            {
                return true;
            }

            DataTable dtRegisterName = new DataTable("xmlTableName");
            // The file is read directly with DataTable.ReadXml rather than through XmlTooltip.
            // Names are compared in encrypted form: the candidate is encrypted the same way
            // WriteRegisterUserName stored each entry, so matching relies on equal input giving
            // equal encrypted text. Single quotes are doubled so the value stays one string
            // literal inside the Select filter.
            dtRegisterName.ReadXml(filePath);
            //判断是否为被过滤的用户名
            if (dtRegisterName.Select("UserName='" + (PassWordHelper.Instance.Encrypt_DES_String(registerUserName) ?? "").Replace("'", "''") + "'").Length >0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 写入被过滤的用户名到xml文件中
        /// </summary>
        /// <param name="userNameString">被过滤的用户名--以|分割</param>
        /// <param name="filePath">被过滤的用户名的存储路径如: ~/App_Data/User/filename.xml</param>
        public void WriteRegisterUserName(string userNameString, string filePath)
        {
            // For example, "admin||root " splits into "admin", "" and "root ". The empty entry is
            // skipped below, and "root " is stored with its trailing space, because the blank test
            // is the only place the text is trimmed.
            string[] userNameArray = userNameString.Split('|');
            if (userNameArray == null) return;
            if (userNameArray.Length == 0) return;

            DataTable dt = new DataTable("xmlTableName");
            //UserName列
            dt.Columns.Add(new DataColumn("UserName", typeof(string)));
           
            foreach (string str in userNameArray)
            {
                if (str.Trim() == "")
                    continue;

                DataRow dtRow = dt.NewRow();
                // Each name is encrypted before storage, to match the encrypted lookup in
                // AllowRegisterUserName.
                dtRow[0] = PassWordHelper.Instance.Encrypt_DES_String(str);
                dt.Rows.Add(dtRow);
            }

            XmlTooltip.Instance.WriteDataTableToXml(filePath, dt);

            if (dt != null) dt.Dispose();
        }

        /// <summary>
        /// 读取xml文件中被过滤的用户名-以|分割
        /// </summary>
        /// <param name="filePath">被过滤的用户名的存储路径如: ~/App_Data/User/filename.xml</param>
        public string ReadRegisterUserName(string filePath)
        {
            DataTable dtRegisterName = XmlTooltip.Instance.ReadXmlToDataTable(filePath);
            // Returns an empty string both when the file yields no table and when the table has no
            // rows.
            if (dtRegisterName == null) return "";
            if (dtRegisterName.Rows.Count == 0) return "";

            StringBuilder strTemp = new StringBuilder();
            foreach (DataRow dr in dtRegisterName.Rows)
            {
                // Each row is decrypted back to a plain name and followed by '|'.
                strTemp.Append(PassWordHelper.Instance.Decrypt_DES_String(dr[0].ToString()));
                strTemp.Append('|');
            }
            // Drops the final '|'. For example, rows "admin" and "root" build "admin|root|", which
            // becomes "admin|root". The empty-table check above means the builder is never empty
            // here.
            strTemp = strTemp.Remove(strTemp.Length - 1, 1);

            return strTemp.ToString();
        }


        /// <summary>
        /// User静态单例
        /// </summary>
        public static readonly User Instance = new User();
    }
}
