namespace CommonXIAdmission
{
    public partial class Default1
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox txtmotmobileno;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;

        protected global::System.Web.UI.WebControls.TextBox txtnewUserName;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;

        protected global::System.Web.UI.WebControls.Button btnLogin;

        protected global::System.Web.UI.WebControls.Button btnfake;

        protected global::System.Web.UI.WebControls.Button btnClosePopup;

        protected global::System.Web.UI.WebControls.TextBox txtUserName;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;

        protected global::System.Web.UI.WebControls.TextBox txtPassword;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;

        protected global::System.Web.UI.WebControls.Button btnproceed;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Label lblerror1;

        protected global::System.Web.UI.WebControls.Label lblerror;

        protected global::System.Web.UI.WebControls.Label lblnumber;
    }
}
