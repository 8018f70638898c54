/*
 * Builds MVC drop-down items from the role provider's roles, optionally leaving out the named
 * ones. Each item uses the role name as both its text and its value. The list is rebuilt from
 * Roles.GetAllRoles on every call, so roles added at runtime appear at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.Mvc;
using MilaVia.Tooltip;

namespace MilaVia.DBUtility
{
    /// <summary>
    /// 动态角色类
    /// </summary>
    public class Role
    {
        private Role()
        {
        }

        public IEnumerable<SelectListItem> GetRoleList(params string[] roleNameCollection)
        {
            List<SelectListItem> roleList = new List<SelectListItem>();
            string strTemp = "";

            // A null or empty argument means nothing is excluded, so every role is returned.
            if (roleNameCollection == null || roleNameCollection.Length == 0)
            {
                foreach (string temp in Roles.GetAllRoles())
                {
                    SelectListItem sl = new SelectListItem();
                    sl.Text = temp;
                    sl.Value = temp;
                    roleList.Add(sl);
                }
            }
            else
            {
                foreach (string temp in roleNameCollection)
                {
                    // Each name is wrapped as "|name|" and the whole string lowercased, so
                    // exclusion is a case-insensitive exact match. For example, excluding "Admin"
                    // and "Guest" gives "|admin||guest|", which skips a role named "ADMIN" but
                    // keeps "Administrators".
                    strTemp += "|" + temp + "|";
                }
                strTemp = strTemp.ToLower();
                foreach (string temp in Roles.GetAllRoles())
                {
                    if (strTemp.Contains("|" + temp.ToLower() + "|"))
                        continue;

                    SelectListItem sl = new SelectListItem();
                    sl.Text = temp;
                    sl.Value = temp;
                    roleList.Add(sl);
                }
            }

            return roleList;
        }

        #region 静态单例声明

        /// <summary>
        /// Role静态单例声明
        /// </summary>
        public static readonly Role Instance = new Role();

        #endregion

    }
}
