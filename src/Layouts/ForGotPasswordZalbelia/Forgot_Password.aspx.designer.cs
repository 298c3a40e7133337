namespace Login.Layouts.ForGotPasswordZalbelia
{
    public partial class Forgot_Password
    {
        protected global::System.Web.UI.UserControl UserControlForgotPassword;
    }
}
