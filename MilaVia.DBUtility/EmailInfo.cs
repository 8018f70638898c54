/*
 * Holds the mail account settings and result messages that Email reads from and writes to its
 * encrypted XML settings file. Every property is a plain string backed by a private field. The
 * parameterized constructor fills all six values, while the parameterless one leaves them null
 * until they are set.
 */
using System.Web;
using System.Web.Security;
using System.Web.Mvc;
using System.Web.Profile;
using System.Net.Mail;
using MilaVia.Tooltip;

namespace MilaVia.DBUtility
{
    /// <summary>
    ///邮箱设置实体类  EmailInfo
    /// </summary>
    public class EmailInfo
    {
        private string _From;
        private string _Home;
        private string _UserName;
        private string _PassWord;
        private string _SendSuccessMessage;
        private string _SendFailMessage;

        public EmailInfo()
        {}

        /// <summary>
        /// The parameter order (from, user name, password, success, fail, host) differs from the
        /// column order WriteEmail uses, so callers passing arguments by position must check each
        /// one.
        /// </summary>
        public EmailInfo(string pFrom
                , string pUserName
                , string pPassWord
                , string pSendSuccessMessage
                , string pSendFailMessage
                , string pHome)
        {
            From = pFrom;
            UserName = pUserName;
            PassWord = pPassWord;
            SendSuccessMessage = pSendSuccessMessage;
            SendFailMessage = pSendFailMessage;
            Home = pHome;
        }

        /// <summary>
        /// 如: smtp.163.com
        /// </summary>
	    public string Home
        {
            // SendMail copies this value into SmtpClient.Host, so it must be a reachable SMTP
            // server name.
            get { return _Home; }
            set
            {
                // The inequality check only skips assigning an equal value; no change notification
                // is raised.
                if (_Home != value)
                {
                    _Home = value;
                }
            }
        }

        /// <summary>
        /// 发件人邮箱地址
        /// </summary>
        public string From
        {
            // SendMail wraps this value in a MailAddress as the sender, so a value that is not a
            // valid address throws there.
            get { return _From; }
            set
            {
                if (_From != value)
                {
                    _From = value;
                }
            }
        }

        /// <summary>
        /// 邮箱登录用户名
        /// </summary>
	    public string UserName
        {
            get { return _UserName; }
            set
            {
                if (_UserName != value)
                {
                    _UserName = value;
                }
            }
        }

        /// <summary>
        /// 邮箱登录密码
        /// </summary>
        public string PassWord
        {
            // Kept here in plain text. It is encrypted only when WriteEmail stores it, and
            // decrypted again by ReadEmail.
            get { return _PassWord; }
            set
            {
                if (_PassWord != value)
                {
                    _PassWord = value;
                }
            }
        }

        /// <summary>
        /// 邮件发送成功时候的提示语
        /// </summary>
	    public string SendSuccessMessage
        {
            get { return _SendSuccessMessage; }
            set
            {
                if (_SendSuccessMessage != value)
                {
                    _SendSuccessMessage = value;
                }
            }
        }

        /// <summary>
        /// 邮件发送失败时候的提示语
        /// </summary>
	    public string SendFailMessage
        {
            // SendMail puts the exception message directly after this text, so any separator
            // between the two has to be part of this value.
            get { return _SendFailMessage; }
            set
            {
                if (_SendFailMessage != value)
                {
                    _SendFailMessage = value;
                }
            }
        }
     }
}
