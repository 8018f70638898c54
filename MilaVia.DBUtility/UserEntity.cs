/*
 * Holds one user's account and profile values as plain data: the login fields first, then the
 * personal ones. Nothing here reads or writes a database or checks a value. A new instance has an
 * empty Guid for both IDs, null for every string, false for both flags and DateTime.MinValue for
 * both dates until a caller sets them. Every setter assigns only when the new value differs and
 * raises no event, so setting an equal value leaves the object unchanged.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Profile;

namespace MilaVia.DBUtility
{
    /// <summary>
    ///User实体类  UserEntity
    /// </summary>
    public class UserEntity
    {
        /// <summary>
        /// Both IDs stay Guid.Empty until set, and nothing here ties RoleId to RoleName, so a
        /// caller that changes one must change the other.
        /// </summary>
        private Guid _UserId;
        private Guid _RoleId;
        private string _UserName;
        /// <summary>
        /// Holds whatever text the caller passes; this class neither encrypts nor checks it.
        /// </summary>
        private string _Password;
        private string _RoleName;
        private string _RealityName;
        /// <summary>
        /// Both flags default to false, so a fresh entity reads as not stopped and not audited.
        /// </summary>
        private bool _IsStoped;
        private string _Corporation;
        private bool _IsAudited;
        private string _Tele;
        private string _Email;
        private string _Mobile;
        /// <summary>
        /// Both dates stay DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _CreateDate;
        private DateTime _LastLoginDate;

        /// <summary>
        /// Takes no arguments and sets no field, so the setters or an object initializer must fill
        /// in every value.
        /// </summary>
        public UserEntity()
        { }

        #region 用户数据库表 基本字段

        /// <summary>
        /// UserId
        /// </summary>
        public Guid UserId
        {
            get { return _UserId; }
            set
            {
                if (_UserId != value)
                {
                    _UserId = value;
                }
            }
        }

        /// <summary>
        /// RoleId
        /// </summary>
        public Guid RoleId
        {
            get { return _RoleId; }
            set
            {
                if (_RoleId != value)
                {
                    _RoleId = value;
                }
            }
        }

        /// <summary>
        /// 登陆用户名
        /// </summary>
        public string UserName
        {
            get { return _UserName; }
            set
            {
                // String != compares text, not references, so assigning an equal string held in
                // another instance keeps the old one.
                if (_UserName != value)
                {
                    _UserName = value;
                }
            }
        }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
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
        /// 创建日期
        /// </summary>
        public DateTime CreateDate
        {
            get { return _CreateDate; }
            set
            {
                // DateTime equality compares only ticks, so a value that differs from the stored
                // one only in Kind (the same ticks marked Utc instead of Unspecified) is not
                // stored, and the old Kind stays.
                if (_CreateDate != value)
                {
                    _CreateDate = value;
                }
            }
        }

        #endregion

        #region 个人信息表

        /// <summary>
        /// 角色名
        /// </summary>
        public string RoleName
        {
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
        /// 姓名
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
        /// 是否停止
        /// </summary>
        public bool IsStoped
        {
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
        /// 是否认证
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
        /// 联系电话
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
        /// Email邮件
        /// </summary>
        public string Email
        {
            get { return _Email; }
            set
            {
                if (_Email != value)
                {
                    _Email = value;
                }
            }
        }

        /// <summary>
        /// 手机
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

        /// <summary>
        /// 上次登录时间
        /// </summary>
        public DateTime LastLoginDate
        {
            get { return _LastLoginDate; }
            set
            {
                if (_LastLoginDate != value)
                {
                    _LastLoginDate = value;
                }
            }

        }

        #endregion
    }
}
