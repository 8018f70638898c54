/*
 * Sends one HTML mail through SMTP using account settings kept in an XML file, and reads, writes
 * or builds those settings. ReadEmail loads the file's first row and decrypts every column with
 * PassWordHelper, while WriteEmail encrypts an EmailInfo into a one-row table and saves it.
 * InitializationEmail builds starting values that can be passed to WriteEmail. SendMail calls
 * ReadEmail on every send, so settings saved by WriteEmail take effect on the next call. The
 * constructor is private, so callers use the shared Instance.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.Mvc;
using System.Web.Profile;
using System.Net.Mail;
using System.Net;
using System.Text;
using MilaVia.Tooltip;

namespace MilaVia.DBUtility
{
    /// <summary>
    /// 邮件发送类
    /// </summary>
    public class Email
    {
        //模式:MilaVia.DBUtility.Email.Instance.....调用静态实例
        private Email()
        { }

        /// <summary>
        /// 单邮件发送
        /// </summary>
        /// <param name="to">接收邮箱地址</param>
        /// <param name="subject">标题</param>
        /// <param name="body">内容可以是HTML代码</param>
        public string SendMail(string to, string subject, string body, string filePath)
        {
            // Settings are read again on every call. This line and the MailAddress lines below run
            // before the try block, so an empty settings table or a malformed address throws to
            // the caller instead of producing the failure message.
            EmailInfo mail=ReadEmail(filePath);

            DataTable dtEmailAddress = new DataTable();
            SmtpClient smtp = new SmtpClient();
            smtp.Host = mail.Home;
            // The credentials come from the settings file rather than from the running process.
            // Host is the only server setting applied here; port and SSL are not set.
            smtp.UseDefaultCredentials = false;
            smtp.Credentials = new NetworkCredential(mail.UserName, mail.PassWord);
            smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
            MailMessage message = new MailMessage();
            message.BodyEncoding = Encoding.UTF8;
            // Markup in body is rendered by the recipient's mail client rather than shown as plain
            // text.
            message.IsBodyHtml = true;
            message.From = new MailAddress(mail.From);
            message.To.Add(new MailAddress(to));
            message.Subject = subject;
            message.Body = body;
            try
            {
                smtp.Send(message);
                // The caller gets a display string rather than a bool. On failure, the exception
                // message is appended directly to the failure text, so SendFailMessage "X" and
                // error "Y" give "XY".
                return mail.SendSuccessMessage;
            }
            catch (Exception ex)
            {
                return mail.SendFailMessage + ex.Message;
            }
            finally
            {
                // Runs whether Send succeeded or threw, after the return value has already been
                // computed.
                message.Dispose();
                smtp.Dispose();
            }
        }

        /// <summary>
        /// Only the first row is used. The columns UserName, PassWord, From, Home,
        /// SendSuccessMessage and SendFailMessage must exist and hold text encrypted by WriteEmail;
        /// an empty table or a missing column throws.
        /// </summary>
        public EmailInfo ReadEmail(string filePath)
        {
            EmailInfo emailInfo = new EmailInfo();
            DataTable dt = XmlTooltip.Instance.ReadXmlToDataTable(filePath);
            emailInfo.UserName = PassWordHelper.Instance.Decrypt_DES_String(dt.Rows[0]["UserName"].ToString());
            emailInfo.PassWord = PassWordHelper.Instance.Decrypt_DES_String(dt.Rows[0]["PassWord"].ToString());
            emailInfo.From = PassWordHelper.Instance.Decrypt_DES_String(dt.Rows[0]["From"].ToString());
            emailInfo.Home = PassWordHelper.Instance.Decrypt_DES_String(dt.Rows[0]["Home"].ToString());
            emailInfo.SendSuccessMessage = PassWordHelper.Instance.Decrypt_DES_String(dt.Rows[0]["SendSuccessMessage"].ToString());
            emailInfo.SendFailMessage = PassWordHelper.Instance.Decrypt_DES_String(dt.Rows[0]["SendFailMessage"].ToString());
            if (dt != null) dt.Dispose();
            return emailInfo;
        }

        /// <summary>
        /// The column names must match the ones ReadEmail looks up. Values below are stored by
        /// index 0 to 5 in the order the columns are added, so reordering the Add calls would swap
        /// fields in the file.
        /// </summary>
        public void WriteEmail(EmailInfo emailInfo, string filePath)
        {
            //邮箱设置表
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("UserName", typeof(string)));
            dt.Columns.Add(new DataColumn("PassWord", typeof(string)));
            dt.Columns.Add(new DataColumn("From", typeof(string)));
            dt.Columns.Add(new DataColumn("Home", typeof(string)));
            dt.Columns.Add(new DataColumn("SendSuccessMessage", typeof(string)));
            dt.Columns.Add(new DataColumn("SendFailMessage", typeof(string)));
            DataRow dr = dt.NewRow();
            dr[0] = PassWordHelper.Instance.Encrypt_DES_String(emailInfo.UserName);
            dr[1] = PassWordHelper.Instance.Encrypt_DES_String(emailInfo.PassWord);
            dr[2] = PassWordHelper.Instance.Encrypt_DES_String(emailInfo.From);
            dr[3] = PassWordHelper.Instance.Encrypt_DES_String(emailInfo.Home);
            dr[4] = PassWordHelper.Instance.Encrypt_DES_String(emailInfo.SendSuccessMessage);
            dr[5] = PassWordHelper.Instance.Encrypt_DES_String(emailInfo.SendFailMessage);
            dt.Rows.Add(dr);
            //写数据到xml文件中
            XmlTooltip.Instance.WriteDataTableToXml(filePath, dt);
            dt.Dispose();
        }

        /// <summary>
        /// Nothing is saved here; the result reaches the file only when it is passed to WriteEmail.
        /// </summary>
        public EmailInfo InitializationEmail()
        {
            EmailInfo ei = new EmailInfo();
            ei.Home = "smtp.163.com";
            ei.From = "sender@mail.example";
            ei.UserName = "sender@mail.example";
            ei.PassWord = "YOUR_MAIL_PASSWORD";
            ei.SendSuccessMessage = "邮件发送成功，请注意查收...";
            ei.SendFailMessage = "邮件发送失败，请检查...";
            return ei;
        }

        /// <summary>
        /// Email静态字段
        /// </summary>
        public static readonly Email Instance = new Email();
    }
}
