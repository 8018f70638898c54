// Stand-in for the WebGridView grid control, which is not to be had: a GridView that keeps what it was
// bound to and binds it again when its page changes, so that a page chosen in the pager is shown after
// the postback.
using System;
using System.Web.UI.WebControls;

namespace WebGridView
{
    public class WebGridView : GridView
    {
        protected override void OnDataBinding(EventArgs e)
        {
            ViewState["BoundData"] = DataSource;
            base.OnDataBinding(e);
        }

        public override int PageIndex
        {
            get { return base.PageIndex; }
            set
            {
                base.PageIndex = value;
                object data = ViewState["BoundData"];
                if (data != null)
                {
                    DataSource = data;
                    DataBind();
                }
            }
        }

        protected override void OnPageIndexChanging(GridViewPageEventArgs e)
        {
            PageIndex = e.NewPageIndex;
            e.Cancel = true;
        }
    }
}
