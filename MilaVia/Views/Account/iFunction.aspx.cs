/*
 * Web Forms code-behind for a permissions screen: it lists roles and users in grids, shows the
 * site's folder tree, and builds the function tree from SY_Function. Selecting a role ticks that
 * role's users and functions; selecting a user then applies the user's per-function overrides on
 * top of the current ticks. The chosen role and user are kept in ViewState between postbacks. The
 * save handler collects the ticks into the shared ids field through ViewAllTreeNode, then rewrites
 * the role's or the user's rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using MilaVia.DB;
using MilaVia.Tooltip;
using System.IO;

namespace MilaVia.Views.Account
{
    public partial class iFunction : System.Web.Mvc.ViewPage
    {
        /// <summary>
        /// Query helper taken from AdoHelper.Instance; every read and write on the page goes
        /// through it.
        /// </summary>
        AdoHelper ado = AdoHelper.Instance;
        /// <summary>
        /// Scratch query text, overwritten by each bind method before it runs.
        /// </summary>
        String sql = "";
        /// <summary>
        /// Comma-separated values of ticked function nodes; ViewAllTreeNode rebuilds it and
        /// btnTreeUpdate_Click splits it, so the two must run in that order.
        /// </summary>
        String ids = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding happens only on the first request: the controls keep their contents on
            // postbacks, and binding again would add a second copy of each tree's nodes.
            if (!IsPostBack)
            {
                BindGrid();
                BindUser();
                BindSite();
                BindTree();
            }                 
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: O'Neil
        /// becomes O''Neil, and null passes through as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 角色管理
        private void BindGrid()
        {
            sql = "Select RoleId,RoleName from aspnet_Roles";
            DataTable dt = ado.ExecuteDataset(sql).Tables[0];
            CustomersGridView.DataSource = dt;
            CustomersGridView.DataBind();
        }
        #endregion
       

        #region 站点树
        private void BindSite() { 
            // The node's text is the physical path of the application root; with no Value set,
            // that text also serves as the value LoadChildNode opens.
            TreeNode rootnode = new TreeNode(Server.MapPath(@"~/"));//站点目录
            TreeView2.Nodes.Add(rootnode);
            LoadChildNode(rootnode);
           
        }

        private void LoadChildNode(TreeNode node) {
            // node.Value must be a full directory path; child folders get FullName as their value
            // so the recursion can open them.
            DirectoryInfo dir = new DirectoryInfo(node.Value);
            

            #region 目录循环加载树节点
            foreach (DirectoryInfo childdir in dir.GetDirectories()){
                TreeNode tn = new TreeNode(childdir.Name);
                tn.Value = childdir.FullName;
                    try
                    {
                        // Only folders holding files or subfolders are added and recursed into, so
                        // an empty folder never appears.
                        if (childdir.GetDirectories().Length > 0 || childdir.GetFiles().Length > 0)
                        {
                            tn.SelectAction = TreeNodeSelectAction.Select;
                            tn.NavigateUrl = "#";//repair asp.net2.0 treeview load
                            node.ChildNodes.Add(tn);
                            this.LoadChildNode(tn);

                        }
                    }
                    catch
                    {
                        // If listing the folder throws, it is still shown, but as a leaf without
                        // children.
                        node.ChildNodes.Add(tn);
                    }
                }
             #endregion
            //显示当前目录下文件列表
            FileInfo[] fileInfo = dir.GetFiles();
            // Files become leaves with no Value set, so their value falls back to the file name
            // rather than a path.
            foreach (FileInfo file in fileInfo){
                TreeNode tn = new TreeNode(file.Name);
                tn.NavigateUrl = "#";//repair asp.net2.0 treeview load
                tn.SelectAction = TreeNodeSelectAction.Select;
                node.ChildNodes.Add(tn);
            }
        }
        #endregion

        #region 用户管理

        private void BindUser()
        {
            sql = "Select UserId,UserName from aspnet_Users";
            DataTable dt = ado.ExecuteDataset(sql).Tables[0];
            UserGrid.DataSource = dt;
            UserGrid.DataBind();
        }

        

        private void BindUserGrid(string RoleID)
        {
            // Every checkbox is cleared first, so an empty RoleID leaves all users unticked.
            ResetCheckBox();
            if (RoleID == "")
                return;
            string Sql = "Select UserId from aspnet_UsersInRoles where RoleId='" + SqlText(RoleID) + "'";
            using (DataTable dt = ado.ExecuteDataset(Sql).Tables[0])
            {
                // Rows and DataKeys cover only the page shown, so index i names the same user in
                // both, and users on other pages are not ticked.
                for (int i = 0; i < UserGrid.DataKeys.Count; i++)
                {
                    // DataTable.Select matches UserID to the UserId column, since column lookup
                    // ignores case when the name is unique.
                    if (dt.Select("UserID='" + UserGrid.DataKeys[i].Value.ToString() + "'").Length > 0)
                    {
                        ((CheckBox)UserGrid.Rows[i].Cells[1].FindControl("btnGrid_CheckBox_forUser")).Checked = true;
                    }
                }
                if (dt != null) dt.Dispose();
            }
        }

        private void ResetCheckBox()
        {
            foreach (GridViewRow dr in UserGrid.Rows)
            {
                ((CheckBox)dr.Cells[1].FindControl("btnGrid_CheckBox_forUser")).Checked = false;
            }
        }
        #endregion

        #region 树形展示

        private void BindTree()
        {
            // Rows come ordered by parentID, then sequence; AddNode picks each parent's children
            // out of this one table instead of querying again.
            sql = "Select [SY_Function].[funID],[funName],parentID from [SY_Function] order by [parentID],[sequence]";

            DataTable dt = ado.ExecuteDataset(sql).Tables[0];
            TreeNode rootnode = new TreeNode();
            rootnode.Text = "功能分类";
            // "0" is the parentID of top-level functions; AddNode starts from it.
            rootnode.Value = "0";
            TreeView1.Nodes.Add(rootnode);

            AddNode(dt, "0", rootnode);
        }

        public void AddNode(DataTable table, string ParentID, TreeNode parentNode)
        {
            // This is an unquoted numeric filter, so ParentID must be a number, and the parentID
            // links must form no cycle or the recursion never ends.
            DataRow[] rows = table.Select("ParentID=" + ParentID);
            for (int i = 0; i < rows.Length; i++)
            {
                DataRow rowItem = rows[i];
                TreeNode node = new TreeNode();
                node.Text = rowItem["funName"].ToString();
                node.Value = rowItem["funID"].ToString();
                parentNode.ChildNodes.Add(node);
                // Depth-first: a child's whole subtree is attached before its next sibling is
                // added.
                AddNode(table, rowItem["funID"].ToString(), node);
            }
        }


        /// <summary>
        /// Each node is ticked if the role has that function and unticked if it lacks it.
        /// </summary>
        private void BindTree_Role(string RoleID)
        {
            sql = "Select [funID] from [SY_FunctionInRole] where RoleID='" + SqlText(RoleID) + "'";
            DataTable dt = ado.ExecuteDataset(sql).Tables[0];
            // TreeView1.Nodes holds just the root (value 0), which is ticked only if the role has
            // a funID 0 row; BindChildTree handles every node below it.
            foreach (TreeNode tn in TreeView1.Nodes)
            {
                tn.Checked = dt.Select("FunID=" + tn.Value).Length > 0;
                if (tn.ChildNodes.Count > 0)
                    BindChildTree(dt, tn);
            }
        }

        /// <summary>
        /// Applies the same tick rule as BindTree_Role recursively, so every descendant is set to
        /// ticked or unticked.
        /// </summary>
        private void BindChildTree(DataTable table, TreeNode ParentNode)
        {
            foreach (TreeNode tn in ParentNode.ChildNodes)
            {
                tn.Checked = table.Select("FunID=" + tn.Value).Length > 0;
                if (tn.ChildNodes.Count > 0)
                    BindChildTree(table, tn);
            }
        }

        private void BindTree_User(string UserID)
        {
            sql = "Select [funID],[IsOwn] from [SY_FunctionInUser] where UserID='" + SqlText(UserID) + "'";
            DataTable dt = ado.ExecuteDataset(sql).Tables[0];
            foreach (TreeNode tn in TreeView1.Nodes)
            {
                // IsOwn false unticks and IsOwn true ticks; a function with no row for the user
                // keeps its current tick, such as one set by a role chosen earlier.
                if (dt.Select("IsOwn=false and FunID=" + tn.Value).Length > 0)
                {
                    tn.Checked = false;
                }
                else if (dt.Select("IsOwn=true and FunID=" + tn.Value).Length > 0)
                {
                    tn.Checked = true;
                }
                if (tn.ChildNodes.Count > 0)
                    BindUserChildTree(dt, tn);
            }
        }

        /// <summary>
        /// Recursive counterpart of the loop in BindTree_User, applying the same IsOwn rule to all
        /// descendants.
        /// </summary>
        private void BindUserChildTree(DataTable table, TreeNode ParentNode)
        {
            foreach (TreeNode tn in ParentNode.ChildNodes)
            {
                if (table.Select("IsOwn=false and FunID=" + tn.Value).Length > 0)
                {
                    tn.Checked = false;
                }
                else if (table.Select("IsOwn=true and FunID=" + tn.Value).Length > 0)
                    tn.Checked = true;
                if (tn.ChildNodes.Count > 0)
                    BindUserChildTree(table, tn);
            }
        }
        #endregion

        #region 事件处理

        #region 角色事件处理
        protected void PageDropDownList_SelectedIndexChanged(object sender, EventArgs e)//角色表分页
        {
            GridViewRow pagerRow = CustomersGridView.BottomPagerRow;//获取底部行
            DropDownList pageList = (DropDownList)pagerRow.Cells[0].FindControl("PageDropDownList");//查找分页下拉列表
            // Works because the list holds one item per page in order, as
            // CustomersGridView_DataBound builds it, so SelectedIndex equals the zero-based page
            // index.
            CustomersGridView.PageIndex = pageList.SelectedIndex;
        }//角色表分页

        protected void PageDropDownList_SelectedIndexChanged1(object sender, EventArgs e)//用户分页
        {
            GridViewRow pagerRow = UserGrid.BottomPagerRow;//获取底部行
            DropDownList pageList = (DropDownList)pagerRow.Cells[0].FindControl("PageDropDownList");//查找分页下拉列表
            UserGrid.PageIndex = pageList.SelectedIndex;
        }//用户表分页

        protected void CustomersGridView_DataBound(object sender, EventArgs e)//角色表分页
        {
            // Reads the grid from sender, so the same handler can serve any WebGridView that
            // raises DataBound.
            WebGridView.WebGridView gvw = sender as WebGridView.WebGridView;

            GridViewRow pagerRow = gvw.BottomPagerRow;//获取底部行
            if (pagerRow == null) return;//没有数据时没有分页行
            LinkButton first = (LinkButton)pagerRow.Cells[0].FindControl("linkBtnFirst");
            //获取第1页LinkButton
            LinkButton prev = (LinkButton)pagerRow.Cells[0].FindControl("linkBtnPrev");
            //获取前一页LinkButton
            LinkButton next = (LinkButton)pagerRow.Cells[0].FindControl("linkBtnNext");
            //获取下一页LinkButton
            LinkButton last = (LinkButton)pagerRow.Cells[0].FindControl("linkBtnLast");
            //获取最后一页LinkButton

            if (gvw.PageIndex == 0)
            {
                //如果在第1页  
                first.Enabled = false;
                //不允许转到第1页
                prev.Enabled = false;
                //不允许转到前一页
            }
            else if (gvw.PageIndex == gvw.PageCount - 1)
            {
                //如果在最后页
                last.Enabled = false;
                //不允许转到最后页
                next.Enabled = false;
                //不允许转到下一页
            }
            else
            {
                if (gvw.PageCount <= 0)  //如果没有数据
                {   //禁止各LinkButton按钮
                    first.Enabled = false;
                    prev.Enabled = false;
                    next.Enabled = false;
                    last.Enabled = false;
                }
            }

            //如果存在控件，则它不为空引用。如果不存在则为空引用 
            DropDownList pageList = (DropDownList)pagerRow.Cells[0].FindControl("PageDropDownList");
            //获取分页下拉列表
            Label pageLabel = (Label)pagerRow.Cells[0].FindControl("CurrentPageLabel");
            //获取要显示记录条数的Label内容
            if (pageList != null)
            {
                //如果找到分页下拉列表
                for (int i = 0; i < gvw.PageCount; i++)
                {
                    int pageno = i + 1; //得到所有分页的编号 
                    // The text shows number/total and the value is the one-based number: with 5
                    // pages, the items read 1/5 through 5/5.
                    ListItem item = new ListItem(pageno.ToString() + "/" + gvw.PageCount.ToString(), pageno.ToString());
                    //分页下拉列表绑定

                    if (i == gvw.PageIndex)
                    {
                        //如果当前页是选中绑定的页 
                        item.Selected = true;
                        //选中当前页
                    }
                    pageList.Items.Add(item);
                }
            }
            if (pageLabel != null)
            {   //如果当前页存在
                int currentPage = gvw.PageIndex + 1;
                //因为索引从0开始，所以当前页应+1
                pageLabel.Text = "当前页： " + currentPage.ToString() + " / " + gvw.PageCount.ToString();
            }
        }

        protected void CustomersGridView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing UserID makes a later save act on this role rather than on a user chosen
            // before.
            ViewState["RoleID"] = null;
            ViewState["UserID"] = null;
            string roleid = CustomersGridView.SelectedDataKey.Value.ToString();
            this.ViewState["RoleID"] = roleid;
            BindUserGrid(roleid);//绑定用户列表
            BindTree_Role(roleid);//绑定树
        }
        #endregion

        #region 用户事件处理


        protected void UserGrid_SelectedIndexChanged(object sender, EventArgs e)
        {
            // UserID is reset first, so after an empty key the save falls back to the role still
            // held in ViewState.
            ViewState["UserID"] = null;
            string userID = UserGrid.SelectedDataKey.Value.ToString();
            // An empty key shows a message and leaves UserID cleared.
            if (userID == null || userID == "")
            {
                MessageBox.Show("没有选中任何行!");
                return;
            }
            this.ViewState["UserID"] = userID;
            BindTree_User(userID);
        }
        #endregion

        /// <summary>
        /// 保存功能权限: with a user chosen, the user's SY_FunctionInUser rows become the ticks that differ
        /// from the functions of the user's own role (IsOwn 1 for a ticked function the role lacks, IsOwn 0
        /// for one of its functions left unticked); else the chosen role's functions become the ticked ones.
        /// </summary>
        protected void btnTreeUpdate_Click(object sender, EventArgs e)
        {
            // A chosen user takes priority over a chosen role; with neither, nothing is deleted or
            // saved.
            object userID = ViewState["UserID"], roleID = ViewState["RoleID"];
            // Subquery of the functions of every role the user is in; @p0 is bound to the user in
            // each insert that uses it.
            string roleFun = "Select [funID] from [SY_FunctionInRole] where RoleID in (Select RoleID from aspnet_UsersInRoles where UserID=@p0)";
            // Old rows are deleted before the inserts below rebuild them from the current ticks.
            if (userID != null)
                ado.ExecuteNonQuery("Delete from [SY_FunctionInUser] where UserID=@p0", userID);
            else if (roleID != null)
                ado.ExecuteNonQuery("Delete from [SY_FunctionInRole] where RoleID=@p0", roleID);
            else
                return;
            // Must run before the split, since it refreshes ids from the tree's current ticks.
            ViewAllTreeNode();
            // An empty ids gives a list holding one empty string, which matches no funID, so
            // nothing counts as ticked.
            List<string> ticked = new List<string>(ids.Split(','));
            // The root node 功能分类 (value 0) is not in SY_Function, so it is never saved.
            foreach (DataRow row in ado.ExecuteDataset("Select [funID] from [SY_Function]").Tables[0].Rows)
            {
                // Compared as text with the node values, which AddNode took from the same funID
                // column.
                bool own = ticked.Contains(row["funID"].ToString());
                // Each insert is conditional in SQL: a ticked function the user's roles already
                // grant, or an unticked one they lack, adds no row.
                if (userID != null && own)
                    ado.ExecuteNonQuery("Insert into [SY_FunctionInUser] (UserID,funID,IsOwn) Select @p0,funID,1 from [SY_Function] where funID=@p1 and funID not in (" + roleFun + ")", userID, row["funID"]);
                else if (userID != null)
                    ado.ExecuteNonQuery("Insert into [SY_FunctionInUser] (UserID,funID,IsOwn) Select @p0,funID,0 from [SY_Function] where funID=@p1 and funID in (" + roleFun + ")", userID, row["funID"]);
                else if (own)
                    ado.ExecuteNonQuery("Insert into [SY_FunctionInRole] (RoleID,funID) values (@p0,@p1)", roleID, row["funID"]);
            }
        }

        private void ViewAllTreeNode()
        {
            // Cleared so that ticks from an earlier call don't carry over.
            ids = "";
            foreach (TreeNode tn in TreeView1.Nodes)
            {
                if (tn.Checked == true)
                    ids += tn.Value + ",";
                if (tn.ChildNodes.Count > 0)
                    ViewAllTreeNode_Child(tn);
            }
            // Drops the trailing comma, so '3,7,' becomes '3,7'.
            if (ids != "")
                ids = ids.Remove(ids.Length - 1);
        }

        /// <summary>
        /// Recursive part of ViewAllTreeNode, appending each ticked descendant's value to ids in
        /// depth-first order.
        /// </summary>
        private void ViewAllTreeNode_Child(TreeNode ParentNode)
        {
            foreach (TreeNode tn in ParentNode.ChildNodes)
            {
                if (tn.Checked == true)
                    ids += tn.Value + ",";
                if (tn.ChildNodes.Count > 0)
                    ViewAllTreeNode_Child(tn);
            }
        }
        #endregion
    }
}
