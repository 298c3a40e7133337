namespace Login.Layouts.ChangePassword
{
    public partial class Change_Password
    {
        protected global::System.Web.UI.UserControl UserControlChangePassword;
    }
}
