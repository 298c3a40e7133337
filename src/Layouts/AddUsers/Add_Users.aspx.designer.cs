namespace Login.Layouts.AddUsers
{
    public partial class Add_Users
    {
        protected global::System.Web.UI.UserControl ucAddUsers;
    }
}
