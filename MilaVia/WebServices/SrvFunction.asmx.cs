/*
 * Builds menu-tree script text from the function permission tables. A role's functions come from
 * SY_FunctionInRole. A user's tree starts from their role's functions and then applies the
 * per-user entries in SY_FunctionInUser: a true IsOwn adds a function and a false IsOwn removes
 * it. The name-based methods first resolve a user or role name to its ID and then delegate to the
 * ID-based ones. Every value placed into SQL passes through EscapeSql first.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Data;
using MilaVia.DBUtility;
using MilaVia.DB;

namespace MilaVia.WebServices
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class SrvFunction : System.Web.Services.WebService
    {

        [WebMethod]
        public string HelloWorld()
        {
            return "Hello World";
        }

        /// <summary>
        /// 获取用户自己的菜单树形字符串
        /// </summary>
        /// <param name="UserID">用户ID</param>
        [WebMethod]
        public string GetMzTVForUser(string UserID)
        {
            string sql = "Select RoleID from dbo.aspnet_UsersInRoles where UserID='" + EscapeSql(UserID) + "'";
            // Convert.ToString turns a null or DBNull result into an empty string, so a user
            // without a role still reaches the tree code, with an empty RoleID.
            string roleID = Convert.ToString(ado.ExecuteScalar(sql));

            return GetMzTVForUser(UserID, roleID);
        }

        /// <summary>
        /// 获取用户自己的菜单树形字符串
        /// </summary>
        /// <param name="UserName">用户名</param>
        [WebMethod]
        public string GetMzTVForUserName(string UserName)
        {
            string sql = "Select UserID from aspnet_Users where UserName='" + EscapeSql(UserName) + "'";
            string userID = Convert.ToString(ado.ExecuteScalar(sql));

            return GetMzTVForUser(userID);
        }
        /// <summary>
        /// 获取用户自己的菜单树形字符串
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <param name="RoleID">角色ID</param>
        [WebMethod(MessageName = "GetMzTVForUserAndRole")]
        public string GetMzTVForUser(string UserID, string RoleID)
        {
            // Each function row becomes one script line. A row with parentID 0, funID 5 and
            // funName Users yields tree.nodes["0_5"] = "text:Users;" on a new line.
            string treeString = "";

            DataTable table = GetUserFun(UserID, GetRoleFun(RoleID));

            foreach (DataRow dw in table.Rows)
            {
                treeString += "\r\n     tree.nodes[\"" + dw["parentID"].ToString() + "_" + dw["funID"].ToString() + "\"] = ";
                treeString += "\"text:" + dw["funName"].ToString() + ";\"";
            }

            table.Dispose();

            return treeString;
        }


        /// <summary>
        /// 获取角色的菜单树形字符串
        /// </summary>
        /// <param name="RoleName">角色名</param>
        [WebMethod]
        public string GetMzTVForRoleName(string RoleName)
        {
            string sql = "Select RoleID from aspnet_Roles where RoleName='" + EscapeSql(RoleName) + "'";
            string roleID = Convert.ToString(ado.ExecuteScalar(sql));

            return GetMzTVForRole(roleID);
        }

        /// <summary>
        /// 获取角色的菜单树形字符串
        /// </summary>
        /// <param name="RoleID">角色ID</param>
        [WebMethod]
        public string GetMzTVForRole(string RoleID)
        {

            string treeString = "";

            DataTable table = GetRoleFun(RoleID);

            foreach (DataRow dw in table.Rows)
            {
                treeString += "\r\n     tree.nodes[\"" + dw["parentID"].ToString() + "_" + dw["funID"].ToString() + "\"] = ";
                treeString += "\"text:" + dw["funName"].ToString() + ";\"";
            }

            table.Dispose();

            return treeString;
        }

        private DataTable GetRoleFun(string RoleID)
        {

            // Rows are ordered by parentID and then by sequence, which sets the order of the
            // generated script lines.
            string sql = "SELECT SY_Function.funID, SY_Function.funName, SY_Function.parentID FROM SY_Function INNER JOIN SY_FunctionInRole ON SY_Function.funID = SY_FunctionInRole.funID WHERE (SY_FunctionInRole.RoleID = '" + EscapeSql(RoleID) + "') ORDER BY SY_Function.parentID, SY_Function.sequence";

            return ado.ExecuteDataset(sql).Tables[0];
        }

        private DataTable GetUserFun(string UserID, DataTable table)
        {

            string sql = "SELECT SY_Function.funID, SY_Function.funName, SY_Function.parentID,SY_FunctionInUser.IsOwn FROM SY_Function INNER JOIN SY_FunctionInUser ON SY_Function.funID = SY_FunctionInUser.funID WHERE (SY_FunctionInUser.UserID = '" + EscapeSql(UserID) + "') ORDER BY SY_Function.parentID, SY_Function.sequence";

            DataTable dt = ado.ExecuteDataset(sql).Tables[0];

            // With no user result, the role table is returned as it is.
            if (null == dt) return  table;

            if (dt.Rows.Count > 0)
            {

                foreach (DataRow dr in dt.Rows)
                {
                    // A true IsOwn grants the function. It is added only if no row with that funID
                    // is present, so a function granted by both the role and the user appears
                    // once.
                    if (Convert.ToBoolean(dr["IsOwn"].ToString()))
                    {
                        if (table.Select("funID=" + dr["funID"].ToString()).Length==0)
                        {
                            DataRow row = table.NewRow();
                            row["funID"] = dr["funID"];
                            row["funName"] = dr["funName"];
                            row["parentID"] = dr["parentID"];
                            table.Rows.Add(row);
                        }
                    }
                    else
                    {
                        // A false IsOwn revokes a role-granted function. Delete only marks the
                        // rows; AcceptChanges below removes them, so callers iterating Rows never
                        // touch a deleted row.
                        foreach (DataRow row in table.Select("funID=" + dr["funID"].ToString()))
                            row.Delete();
                    }
                }
            }

            dt.Dispose();
            table.AcceptChanges();
            return table;
        }

        private static string EscapeSql(string value)
        {
            // Doubling single quotes keeps the value inside its quoted SQL literal; null passes
            // through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        AdoHelper ado = AdoHelper.Instance;
    }
}
