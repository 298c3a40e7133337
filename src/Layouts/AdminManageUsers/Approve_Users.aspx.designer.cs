namespace Login.Layouts.AdminManageUsers {
    
    
    public partial class Approve_Users {
        
        /// <summary>
        /// ucApproveUsers control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.UserControl ucApproveUsers;
    }
}
