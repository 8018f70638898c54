/*
 * Carries one user's profile fields between Profile, which maps each property onto a profile
 * property of the same name, and User, which passes it in when creating or updating members and
 * returns it inside UserInfo. Every property wraps a private field with no further logic. With the
 * parameterless constructor the strings start null and the two bools start false.
 */
using System.Web;
using System.Web.Security;
using System.Web.Mvc;
using System.Web.Profile;

namespace MilaVia.DBUtility
{
    /// <summary>
    ///基本信息实体类  ProfileInfo
    /// </summary>
    public class ProfileInfo
    {
        private string _Mobile;
        private string _Tele;
        private string _RealityName;
        private string _Corporation;
        /// <summary>
        /// Both flags default to false, so a ProfileInfo built without setting them makes
        /// Profile.Add store false for each.
        /// </summary>
        private bool _IsAudited;
        private bool _IsStoped;
        private string _Address;
        private string _PostCode;

        /// <summary>
        /// 地址
        /// </summary>
        public string Address
        {
            get { return _Address; }
            set
            {
                // The comparison only avoids assigning an equal value, so the property behaves
                // like a plain field.
                if (_Address != value)
                {
                    _Address = value;
                }
            }
        }

        /// <summary>
        /// 邮编
        /// </summary>
        public string PostCode
        {
            get { return _PostCode; }
            set
            {
                if (_PostCode != value)
                {
                    _PostCode = value;
                }
            }
        }

        /// <summary>
        /// 实际姓名
        /// </summary>
        public string RealityName
        {
            get { return _RealityName; }
            set
            {
                if (_RealityName != value)
                {
                    _RealityName = value;
                }
            }
        }

        /// <summary>
        /// 是否冻结
        /// </summary>
        public bool IsStoped
        {
            // Profile.Get fills this by parsing stored text, so a stored value that is not a
            // boolean string fails there rather than here.
            get { return _IsStoped; }
            set
            {
                if (_IsStoped != value)
                {
                    _IsStoped = value;
                }
            }
        }

        /// <summary>
        /// 公司
        /// </summary>
        public string Corporation
        {
            // Profile.Get calls ToString on the stored value, so this and the other strings it
            // fills are never null when they come from there.
            get { return _Corporation; }
            set
            {
                if (_Corporation != value)
                {
                    _Corporation = value;
                }
            }
        }

        /// <summary>
        /// 是否授权
        /// </summary>
        public bool IsAudited
        {
            get { return _IsAudited; }
            set
            {
                if (_IsAudited != value)
                {
                    _IsAudited = value;
                }
            }
        }

        /// <summary>
        /// 固定电话号码
        /// </summary>
        public string Tele
        {
            get { return _Tele; }
            set
            {
                if (_Tele != value)
                {
                    _Tele = value;
                }
            }
        }

        /// <summary>
        /// 手机号
        /// </summary>
		public string Mobile
        {
            get { return _Mobile; }
            set
            {
                if (_Mobile != value)
                {
                    _Mobile = value;
                }
            }
        }

	    #region 构造方法

        //有参数构造
        public ProfileInfo(
            string pMobile
            , string pTele
            , string pRealityName
            , string pCorporation
            , bool   pIsAudited
            , bool   pIsStoped
            , string pAddress
            , string pPostCode
            )
        {
            // Assigns through the properties rather than the fields; with these setters the result
            // is the same. The parameter order matches Profile.Add's Mobile-to-PostCode list.
            Mobile = pMobile;
            Tele = pTele;
            RealityName = pRealityName;
            Corporation = pCorporation;
            IsAudited = pIsAudited;
            IsStoped = pIsStoped;
            Address = pAddress;
            PostCode = pPostCode;
        }

        //无参数构造
        public ProfileInfo()
        { }

        #endregion
     }
}
