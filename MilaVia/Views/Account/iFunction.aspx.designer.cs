namespace MilaVia.Views.Account
{
    public partial class iFunction
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::WebGridView.WebGridView CustomersGridView;
        protected global::WebGridView.WebGridView UserGrid;
        protected global::System.Web.UI.WebControls.Button btnUserGrid_Update;
        protected global::System.Web.UI.WebControls.Panel panelFunctionDetail;
        protected global::System.Web.UI.WebControls.TreeView TreeView2;
        protected global::System.Web.UI.WebControls.TextBox txtFunctionID;
        protected global::System.Web.UI.WebControls.TextBox txtFunctionName;
        protected global::System.Web.UI.WebControls.TextBox txtFunctionPage;
        protected global::System.Web.UI.WebControls.TextBox txtFunctionSystem;
        protected global::System.Web.UI.WebControls.TextBox txtFunctionFID;
        protected global::System.Web.UI.WebControls.TextBox txtFunctionsequence;
        protected global::System.Web.UI.WebControls.TextBox txtFunctionURL;
        protected global::System.Web.UI.WebControls.TextBox txtFunctionTreeDescription;
        protected global::System.Web.UI.WebControls.Button btnFunctionTree_Clear;
        protected global::System.Web.UI.WebControls.Button btnFunctionTree_Add;
        protected global::System.Web.UI.WebControls.Button btnFunctionTree_Update;
        protected global::System.Web.UI.WebControls.Button btnFunctionTree_Delete;
        protected global::System.Web.UI.WebControls.Button btnTreeUpdate;
        protected global::System.Web.UI.WebControls.ImageButton btnTreecollapse;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
        protected global::System.Web.UI.WebControls.TreeView TreeView1;
    }
}
