// Stand-in for the SQL Server membership provider, which needs SQL Server's stored procedures: keeps
// users in aspnet_Users of the configured database (see README.md). Passwords are kept as given; the
// project hands them in already DES-encrypted.
using System;
using System.Collections.Specialized;
using System.Web.Security;

namespace MilaVia.Stubs
{
    public class StandInMembershipProvider : MembershipProvider
    {
        private const string Columns = "UserId, UserName, Email, IsApproved, IsLockedOut, CreateDate, LastLoginDate, LastPasswordChangedDate";
        private StandInData db;
        private int minRequiredPasswordLength;

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            db = new StandInData(config["connectionStringName"]);
            minRequiredPasswordLength = Convert.ToInt32(config["minRequiredPasswordLength"] ?? "6");
        }

        private MembershipUser ToUser(object[] r)
        {
            DateTime created = Convert.ToDateTime(r[5]);
            return new MembershipUser(Name, (string)r[1], new Guid(Convert.ToString(r[0])), (string)r[2], null, null,
                Convert.ToBoolean(r[3]), Convert.ToBoolean(r[4]), created, Convert.ToDateTime(r[6] ?? created), created,
                Convert.ToDateTime(r[7] ?? created), new DateTime(1754, 1, 1));
        }

        private MembershipUserCollection Users(string where, object value, out int totalRecords)
        {
            MembershipUserCollection users = new MembershipUserCollection();
            foreach (object[] r in db.Query("SELECT " + Columns + " FROM aspnet_Users" + where + " ORDER BY UserName", value))
                users.Add(ToUser(r));
            totalRecords = users.Count;
            return users;
        }

        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            if (string.IsNullOrEmpty(password) || password.Length < minRequiredPasswordLength)
                status = MembershipCreateStatus.InvalidPassword;
            else if (GetUser(username, false) != null)
                status = MembershipCreateStatus.DuplicateUserName;
            else
            {
                db.Execute("INSERT INTO aspnet_Users (UserId, UserName, Email, Password, PasswordQuestion, PasswordAnswer, IsApproved, IsLockedOut, CreateDate, LastPasswordChangedDate) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, 0, @p7, @p7)",
                    (providerUserKey ?? Guid.NewGuid()).ToString(), username, email, password, passwordQuestion, passwordAnswer, isApproved, DateTime.Now);
                status = MembershipCreateStatus.Success;
                return GetUser(username, false);
            }
            return null;
        }

        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            int total;
            foreach (MembershipUser user in Users(" WHERE UserName = @p0", username, out total)) return user;
            return null;
        }

        /// <summary>
        /// pageIndex and pageSize are ignored and every user comes back, with totalRecords set to
        /// that count; SqlMembershipProvider returns only the requested page.
        /// </summary>
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
        {
            return Users("", null, out totalRecords);
        }

        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            return Users(" WHERE Email = @p0", emailToMatch, out totalRecords);
        }

        public override bool DeleteUser(string username, bool deleteAllRelatedData)
        {
            db.Execute("DELETE FROM aspnet_UsersInRoles WHERE UserId IN (SELECT UserId FROM aspnet_Users WHERE UserName = @p0)", username);
            return db.Execute("DELETE FROM aspnet_Users WHERE UserName = @p0", username) > 0;
        }

        public override void UpdateUser(MembershipUser user)
        {
            db.Execute("UPDATE aspnet_Users SET Email = @p0, IsApproved = @p1 WHERE UserName = @p2", user.Email, user.IsApproved, user.UserName);
        }

        /// <summary>
        /// A wrong password only returns false here, while SqlMembershipProvider also counts failed
        /// attempts and locks the user out after MaxInvalidPasswordAttempts.
        /// </summary>
        public override bool ValidateUser(string username, string password)
        {
            string[] found = db.Column("SELECT Password FROM aspnet_Users WHERE UserName = @p0 AND IsApproved = 1 AND IsLockedOut = 0", username);
            if (found.Length == 1 && found[0] == password)
            {
                db.Execute("UPDATE aspnet_Users SET LastLoginDate = @p0 WHERE UserName = @p1", DateTime.Now, username);
                return true;
            }
            return false;
        }

        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            return db.Execute("UPDATE aspnet_Users SET Password = @p0, LastPasswordChangedDate = @p1 WHERE UserName = @p2 AND Password = @p3",
                newPassword, DateTime.Now, username, oldPassword) > 0;
        }

        public override string GetPassword(string username, string answer)
        {
            string[] found = db.Column("SELECT Password FROM aspnet_Users WHERE UserName = @p0", username);
            if (found.Length == 0) throw new MembershipPasswordException("No such user: " + username);
            return found[0];
        }

        public override bool UnlockUser(string userName)
        {
            return db.Execute("UPDATE aspnet_Users SET IsLockedOut = 0 WHERE UserName = @p0", userName) > 0;
        }

        public override int MinRequiredPasswordLength { get { return minRequiredPasswordLength; } }
        public override bool EnablePasswordRetrieval { get { return true; } }
        public override bool EnablePasswordReset { get { return false; } }
        public override bool RequiresQuestionAndAnswer { get { return false; } }
        public override bool RequiresUniqueEmail { get { return false; } }
        public override MembershipPasswordFormat PasswordFormat { get { return MembershipPasswordFormat.Clear; } }
        /// <summary>
        /// Throws here, where SqlMembershipProvider returns the configured count.
        /// </summary>
        public override int MaxInvalidPasswordAttempts { get { throw new NotSupportedException(); } }
        public override int MinRequiredNonAlphanumericCharacters { get { throw new NotSupportedException(); } }
        public override int PasswordAttemptWindow { get { throw new NotSupportedException(); } }
        public override string PasswordStrengthRegularExpression { get { throw new NotSupportedException(); } }
        /// <summary>
        /// The setter ignores its value and the name stays "/", unlike SqlMembershipProvider, which
        /// keeps the name it is given.
        /// </summary>
        public override string ApplicationName { get { return "/"; } set { } }

        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) { throw new NotSupportedException(); }
        public override string GetUserNameByEmail(string email) { throw new NotSupportedException(); }
        public override string ResetPassword(string username, string answer) { throw new NotSupportedException(); }
    }
}
