namespace CommonXIAdmission
{
    public partial class Success
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
