/*
 * Bundles what User.Get gathers for one member: the MembershipUser itself, its role names, its
 * decrypted password and its ProfileInfo. With the parameterless constructor all four start null.
 * The setters only skip assigning an equal value or reference.
 */
using System.Web;
using System.Web.Security;
using System.Web.Mvc;
using System.Web.Profile;

namespace MilaVia.DBUtility
{
    /// <summary>
    ///用户信息实体类   UserInfo
    /// </summary>
    public class UserInfo
    {
        private string _Password;
        private string[] _RoleName;
        private ProfileInfo _ProfileInfo;
        private MembershipUser _membershipUser; 

        public UserInfo()
        { }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            // Holds the plain password that User.Get decrypted from the provider's stored text.
            get { return _Password; }
            set
            {
                if (_Password != value)
                {
                    _Password = value;
                }
            }
        }

        /// <summary>
        /// IMembershipUser
        /// </summary>
        public MembershipUser membershipUser
        {
            // The underlying membership record. Changes made to it reach the store only through
            // Membership.UpdateUser.
            get { return _membershipUser; }
            set 
            {
                if (_membershipUser != value)
                {
                    _membershipUser = value; 
                }
            }
        }

        /// <summary>
        /// 角色名列表
        /// </summary>
        public string[] RoleName
        {
            // Filled from Roles.GetRolesForUser for the member's user name. The equality check
            // compares references, so assigning a new array with the same names still replaces the
            // old one.
            get { return _RoleName; }
            set
            {
                if (_RoleName != value)
                {
                    _RoleName = value;
                }
            }
        }


        /// <summary>
        /// 基本信息实体类-ProfileInfo
        /// </summary>
        public ProfileInfo ProfileInfo
        {
            get { return _ProfileInfo; }
            set
            {
                if (_ProfileInfo != value)
                {
                    _ProfileInfo = value;
                }
            }
        }
    }
}
