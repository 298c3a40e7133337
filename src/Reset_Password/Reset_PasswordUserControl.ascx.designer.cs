namespace Login.Reset_Password
{
    public partial class Reset_PasswordUserControl
    {
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.Label lblQuestion;
        protected global::System.Web.UI.WebControls.TextBox txtAnswer;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvAnswer;
        protected global::System.Web.UI.WebControls.TextBox txtChangePassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvChangePassword;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator revChangePassword;
        protected global::System.Web.UI.WebControls.TextBox txtConfirmPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvConfirmPassword;
        protected global::System.Web.UI.WebControls.CompareValidator cvConfirmPassword;
        protected global::System.Web.UI.WebControls.ImageButton imbChangePassword;
        protected global::System.Web.UI.WebControls.ImageButton imbCancel;
    }
}
