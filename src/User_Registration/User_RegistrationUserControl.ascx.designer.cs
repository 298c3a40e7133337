namespace Login.User_Registration
{
    public partial class User_RegistrationUserControl
    {
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.DropDownList ddlCountry;
        protected global::System.Web.UI.WebControls.TextBox txtEmailAddress;
        protected global::System.Web.UI.WebControls.ImageButton imbCheckAvailability;
        protected global::System.Web.UI.WebControls.Label lblChkAvailabilityMessage;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvEmailAddress;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator revEmailAddress;
        protected global::System.Web.UI.WebControls.TextBox txtPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvPassword;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator revPassword;
        protected global::System.Web.UI.WebControls.TextBox txtConfirmPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvConfirmPassword;
        protected global::System.Web.UI.WebControls.CompareValidator cvConfirmPassword;
        protected global::System.Web.UI.WebControls.DropDownList ddlQuestion;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvQuestion;
        protected global::System.Web.UI.WebControls.TextBox txtAnswer;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvAnswer;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator revAnswer;
        protected global::System.Web.UI.WebControls.TextBox txtAltEmailAddress;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator revAltEmailAddress;
        protected global::System.Web.UI.WebControls.TextBox txtFirstName;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator revFirstName;
        protected global::System.Web.UI.WebControls.TextBox txtLastName;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator revLastName;
        protected global::System.Web.UI.WebControls.Image imgCaptcha;
        protected global::System.Web.UI.WebControls.TextBox txtCaptchaText;
        protected global::System.Web.UI.WebControls.CheckBox chkAccept;
        protected global::System.Web.UI.WebControls.Label lblErrorMessage;
        protected global::System.Web.UI.WebControls.ImageButton imbSubmit;
        protected global::System.Web.UI.WebControls.ImageButton imbCancel;
    }
}
