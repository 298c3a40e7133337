namespace Login.Layouts.ResetPasswordZALBELIA
{
    public partial class Reset_Password
    {
        protected global::System.Web.UI.UserControl UserControlResetPassword;
    }
}
