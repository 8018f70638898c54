// Stand-in for the SQL Server role provider, which needs SQL Server's stored procedures: keeps roles in
// aspnet_Roles and memberships in aspnet_UsersInRoles of the configured database (see README.md).
using System;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Web.Security;

namespace MilaVia.Stubs
{
    public class StandInRoleProvider : RoleProvider
    {
        private const string Join = " FROM aspnet_UsersInRoles ur JOIN aspnet_Users u ON u.UserId = ur.UserId JOIN aspnet_Roles r ON r.RoleId = ur.RoleId";
        private StandInData db;

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            db = new StandInData(config["connectionStringName"]);
        }

        // As the provider that this stands in for: an empty role name is refused.
        private static string Checked(string roleName)
        {
            if (roleName == null)
                throw new ArgumentNullException("roleName");
            if (roleName.Length == 0)
                throw new ArgumentException("The role name is empty.", "roleName");
            return roleName;
        }

        public override void CreateRole(string roleName)
        {
            Checked(roleName);
            // No check for an existing role, where SqlRoleProvider throws ProviderException when
            // the role already exists.
            db.Execute("INSERT INTO aspnet_Roles (RoleId, RoleName) VALUES (@p0, @p1)", Guid.NewGuid().ToString(), roleName);
        }

        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole)
        {
            Checked(roleName);
            if (throwOnPopulatedRole && GetUsersInRole(roleName).Length > 0)
                throw new ProviderException("The role has users: " + roleName);
            db.Execute("DELETE FROM aspnet_UsersInRoles WHERE RoleId IN (SELECT RoleId FROM aspnet_Roles WHERE RoleName = @p0)", roleName);
            return db.Execute("DELETE FROM aspnet_Roles WHERE RoleName = @p0", roleName) > 0;
        }

        public override bool RoleExists(string roleName)
        {
            return db.Column("SELECT RoleName FROM aspnet_Roles WHERE RoleName = @p0", Checked(roleName)).Length > 0;
        }

        public override string[] GetAllRoles()
        {
            return db.Column("SELECT RoleName FROM aspnet_Roles ORDER BY RoleName");
        }

        public override void AddUsersToRoles(string[] usernames, string[] roleNames)
        {
            foreach (string user in usernames)
                foreach (string role in Array.ConvertAll(roleNames, Checked))
                    db.Execute("INSERT INTO aspnet_UsersInRoles (UserId, RoleId) SELECT u.UserId, r.RoleId FROM aspnet_Users u, aspnet_Roles r WHERE u.UserName = @p0 AND r.RoleName = @p1", user, role);
        }

        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames)
        {
            foreach (string user in usernames)
                foreach (string role in Array.ConvertAll(roleNames, Checked))
                    db.Execute("DELETE FROM aspnet_UsersInRoles WHERE UserId IN (SELECT UserId FROM aspnet_Users WHERE UserName = @p0) AND RoleId IN (SELECT RoleId FROM aspnet_Roles WHERE RoleName = @p1)", user, role);
        }

        public override bool IsUserInRole(string username, string roleName)
        {
            return db.Column("SELECT r.RoleName" + Join + " WHERE u.UserName = @p0 AND r.RoleName = @p1", username, Checked(roleName)).Length > 0;
        }

        public override string[] GetRolesForUser(string username)
        {
            return db.Column("SELECT r.RoleName" + Join + " WHERE u.UserName = @p0 ORDER BY r.RoleName", username);
        }

        public override string[] GetUsersInRole(string roleName)
        {
            return db.Column("SELECT u.UserName" + Join + " WHERE r.RoleName = @p0 ORDER BY u.UserName", Checked(roleName));
        }

        /// <summary>
        /// The setter is ignored and the name stays "/".
        /// </summary>
        public override string ApplicationName { get { return "/"; } set { } }

        public override string[] FindUsersInRole(string roleName, string usernameToMatch) { throw new NotSupportedException(); }
    }
}
