/*
 * Copies a user's contact and status fields between ProfileInfo objects and the ASP.NET profile
 * store. The three Add overloads set the same eight named properties and then Save them. One
 * overload writes into a caller's ProfileBase; the other two write into a ProfileBase created and
 * initialized for a user name. Get reads the same eight properties back. These names must exist in
 * the site's profile configuration. Add sets each value and replaces whatever was stored, which is
 * why User calls it both when creating members and on every update. The constructor is private, so
 * callers use the shared Instance.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Mvc;
using System.Web.Profile;
using MilaVia.Tooltip;

namespace MilaVia.DBUtility
{
    /// <summary>
    /// 个人信息Profile操作类
    /// </summary>
    public class Profile
    {
        /// <summary>
        /// 添加Profile配置文件
        /// </summary>
        /// <param name="ProfileBase"></param>
        /// <param name="profileInfo"></param>
        public void Add(ProfileBase profileBase, ProfileInfo profileInfo)
        {
            // The caller's ProfileBase must already be initialized for the intended user; this
            // overload does not check which user it belongs to.
            profileBase.SetPropertyValue("Tele", profileInfo.Tele);
            profileBase.SetPropertyValue("Mobile", profileInfo.Mobile);
            profileBase.SetPropertyValue("Corporation", profileInfo.Corporation);
            profileBase.SetPropertyValue("RealityName", profileInfo.RealityName);
            profileBase.SetPropertyValue("IsAudited", profileInfo.IsAudited);
            profileBase.SetPropertyValue("IsStoped", profileInfo.IsStoped);
            profileBase.SetPropertyValue("Address", profileInfo.Address);
            profileBase.SetPropertyValue("PostCode", profileInfo.PostCode);

            // All eight values are written by this one Save. If any SetPropertyValue call above
            // throws, nothing is saved.
            profileBase.Save();
        }
       
        /// <summary>
        /// 添加Profile配置文件
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="profileInfo"></param>
        public void Add(string userName,ProfileInfo profileInfo)
        {
            ProfileBase profileBase = new ProfileBase();
            // The true argument initializes the profile as belonging to an authenticated user, so
            // the name is treated as a registered member rather than an anonymous visitor.
            profileBase.Initialize(userName, true);
            profileBase.SetPropertyValue("Tele", profileInfo.Tele);
            profileBase.SetPropertyValue("Mobile", profileInfo.Mobile);
            profileBase.SetPropertyValue("Corporation", profileInfo.Corporation);
            profileBase.SetPropertyValue("RealityName", profileInfo.RealityName);
            profileBase.SetPropertyValue("IsAudited", profileInfo.IsAudited);
            profileBase.SetPropertyValue("IsStoped", profileInfo.IsStoped);
            profileBase.SetPropertyValue("Address", profileInfo.Address);
            profileBase.SetPropertyValue("PostCode", profileInfo.PostCode);

            profileBase.Save();
        }

        /// <summary>
        /// 添加Profile配置文件
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="profileInfo"></param>
        public void Add(string userName,string Mobile,string Tele, string RealityName, string Corporation, bool IsAudited, bool IsStoped, string Address, string PostCode)
        {
            ProfileBase profileBase = new ProfileBase();
            profileBase.Initialize(userName, true);
            // The parameter list runs in the same order as the ProfileInfo constructor, which
            // helps keep the two in step.
            profileBase.SetPropertyValue("Tele", Tele);
            profileBase.SetPropertyValue("Mobile", Mobile);
            profileBase.SetPropertyValue("Corporation", Corporation);
            profileBase.SetPropertyValue("RealityName", RealityName);
            profileBase.SetPropertyValue("IsAudited", IsAudited);
            profileBase.SetPropertyValue("IsStoped", IsStoped);
            profileBase.SetPropertyValue("Address", Address);
            profileBase.SetPropertyValue("PostCode", PostCode);

            profileBase.Save();
        }

        /// <summary>
        /// Profile获取自定义的操作
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        public ProfileInfo Get(string userName)
        {
            ProfileBase profileBase = new ProfileBase();
            profileBase.Initialize(userName, true);
            ProfileInfo profileInfo = new ProfileInfo();
            // ToString is called directly on each stored value, so any property that comes back
            // null throws a NullReferenceException here.
            profileInfo.Corporation = profileBase.GetPropertyValue("Corporation").ToString();
            profileInfo.Mobile = profileBase.GetPropertyValue("Mobile").ToString();
            profileInfo.RealityName = profileBase.GetPropertyValue("RealityName").ToString();
            profileInfo.Tele = profileBase.GetPropertyValue("Tele").ToString();
            // Booleans pass through text on the way back. For example, true becomes "True" and
            // Convert.ToBoolean parses it again; any text other than "True" or "False"
            // (case-insensitive) throws a FormatException.
            profileInfo.IsAudited = Convert.ToBoolean(profileBase.GetPropertyValue("IsAudited").ToString());
            profileInfo.IsStoped = Convert.ToBoolean(profileBase.GetPropertyValue("IsStoped").ToString());
            profileInfo.Address = profileBase.GetPropertyValue("Address").ToString();
            profileInfo.PostCode = profileBase.GetPropertyValue("PostCode").ToString();
            return profileInfo;
        }

        /// <summary>
        /// Private, so all access goes through Instance.
        /// </summary>
        private Profile()
        {
        }

        #region 静态声明

        /// <summary>
        /// Profile静态字段
        /// </summary>
        public static readonly Profile Instance = new Profile();

        #endregion
    }
}
