namespace CommonXIAdmission.Admin
{
    public partial class Admin
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel logopanel;
        protected global::System.Web.UI.WebControls.HyperLink sitename;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.PlaceHolder facebookPlaceHolder;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.ListView lvDetail;
    }
}
