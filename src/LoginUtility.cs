/*
 * Holds the data helpers shared by the user controls: stored procedure calls against the database
 * named by the AspNetSqlMembershipProvider connection string, a site collection administrator
 * check, and creation of a SharePoint user profile. Each method opens its own connection or SPSite
 * and disposes it before returning, so an instance holds no state and callers can create one
 * freely. The membership procedures scope their work with "/" as the application name.
 */
namespace Login
{
    using System;
    using System.Data;
    using System.Web;
    using System.Configuration;
    using System.Web.Security;
    using System.Data.SqlClient;

    using Microsoft.SharePoint;
    using Microsoft.SharePoint.WebControls;
    using Microsoft.SharePoint.Administration;
    using Microsoft.Office.Server.UserProfiles;
    using System.Web.Profile;

	/// <summary>
	/// The class has no fields, so a new instance behaves the same as a shared one.
	/// </summary>
	public class LoginUtility
	{
        /// <summary>
        /// Checks whether the given email address exists in the database.
        /// </summary>
        /// <param name="emailAddress">Email Address entered by the user.</param>
        public bool CheckAvailability(string emailAddress)
        {
            SqlConnection myConnection;
            bool value = false;

            // The connection string is looked up by the membership provider's name, so these calls
            // reach the same database as Membership. If that entry is missing, reading
            // ConnectionString throws. The using block also disposes the connection when a call
            // inside it throws.
            using (myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["AspNetSqlMembershipProvider"].ConnectionString))
            {
                myConnection.Open();

                SqlCommand myCommand = new SqlCommand("aspnet_Membership_CheckUserAvailability", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter newParameter = new SqlParameter();

                newParameter.ParameterName = "@ApplicationName";
                newParameter.SqlDbType = System.Data.SqlDbType.NVarChar;
                // The procedure limits its match to the users of this application name.
                newParameter.Value = "/";

                // add parameter to command, which will be passed to the stored procedure
                myCommand.Parameters.Add(newParameter);

                newParameter = new SqlParameter();
                newParameter.ParameterName = "@UserNameToMatch";
                newParameter.SqlDbType = System.Data.SqlDbType.NVarChar;
                newParameter.Value = emailAddress;
                myCommand.Parameters.Add(newParameter);

                newParameter = new SqlParameter();
                newParameter.ParameterName = "@Available";
                newParameter.SqlDbType = System.Data.SqlDbType.Bit;
                // This is an output parameter that the procedure sets; it can be read only after
                // ExecuteNonQuery returns.
                newParameter.Direction = System.Data.ParameterDirection.Output;
                myCommand.Parameters.Add(newParameter);

                myCommand.ExecuteNonQuery();

                // If the procedure never assigns the flag, its value is DBNull, and
                // Convert.ToBoolean throws an InvalidCastException instead of returning false.
                value = Convert.ToBoolean(myCommand.Parameters["@Available"].Value);

                myConnection.Close();
            }

            return value;
        }


        /// <summary>
        /// Returns all countries.
        /// </summary>
        public DataSet GetCountries()
        {
            SqlConnection myConnection;

            using (myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["AspNetSqlMembershipProvider"].ConnectionString))
            {
                myConnection.Open();

                // CommandType stays at Text, so the bare procedure name runs as a one-statement
                // batch that calls the procedure with no parameters.
                SqlCommand myCommand = new SqlCommand("aspnet_Country_GetAllCountries", myConnection);

                SqlDataAdapter myAdapter = new SqlDataAdapter(myCommand);
                DataSet dsCountries = new DataSet();
                // Fill adds one table for each result set, which is why the callers check
                // Tables.Count before they read Tables[0].
                myAdapter.Fill(dsCountries);

                myConnection.Close();
                // The DataSet is disconnected from the database, so it stays usable after the
                // using block disposes the connection.
                return dsCountries;
            }
        }


        /// <summary>
        /// Determines whether the specified user is a site collection administrator.
        /// </summary>
        public bool IsSiteAdministrator()
        {
            try
            {
                // A new SPSite is opened from the current web's URL and OpenWeb gives that web.
                // Both are disposed by their using blocks, so nothing opened here outlives the
                // call.
                using (var oSite = new SPSite(SPContext.Current.Web.Url))
                {
                    using (var oWebsite = oSite.OpenWeb())
                    {
                        var oSPUser = oWebsite.CurrentUser;
                        // Only the site collection administrator flag counts; other permission
                        // levels return false.
                        if (oSPUser.IsSiteAdmin) return true;
                    }
                }

                return false;
            }
            catch
            {
                // Any failure, including the absence of a SharePoint context, is treated as "not
                // an administrator".
                return false;
            }
        }


        /// <summary>
        /// Create user profile in User Profile Service Application.
        /// </summary>
        /// <param name="userName">User Name of user.</param>
        /// <param name="firstName">First Name of user.</param>
        /// <param name="lastName">Last Name of user.</param>
        /// <param name="country">Country of user.</param>
        /// <param name="altEmailAddr">Alternate EmailID of user.</param>
        public void CreateUserProfile(string userName, string firstName, string lastName, string country, string altEmailAddr)
        {
            using (SPSite siteCollection = new SPSite(SPContext.Current.Web.Url))
            {
                using (SPWeb site = siteCollection.OpenWeb())
                {
                    try
                    {
                        // The service context is resolved from the site collection so that the
                        // UserProfileManager reaches the user profile service linked to it.
                        SPServiceContext serviceContext = SPServiceContext.GetContext(siteCollection);
                        UserProfileManager manager = new UserProfileManager(serviceContext);
                        UserProfile userProfile = null;

                        string UserNameSP = @"i:0#.f|sqlmember|" + userName;

                        // With first name "Ann" and an empty last name, the preferred name is "Ann
                        // " including the space. When both names are empty, " " trims to "", so
                        // the user name is used instead.
                        string PreferredName = firstName + " " + lastName;
                        if (PreferredName.Trim() == "") PreferredName = userName;

                        string strFirstName = "";
                        if (firstName != string.Empty) strFirstName = firstName;

                        string strLastName = "";
                        if (lastName != string.Empty) strLastName = lastName;

                        // An existing profile is left untouched; no properties are updated for it.
                        if (!manager.UserExists(UserNameSP))
                        {
                            
                            userProfile = manager.CreateUserProfile(UserNameSP, PreferredName);
                            userProfile[PropertyConstants.PreferredName].Value = PreferredName;
                            userProfile[PropertyConstants.FirstName].Value = strFirstName;
                            userProfile[PropertyConstants.LastName].Value = strLastName;
                            // The sign-in address is stored as the work email.
                            userProfile[PropertyConstants.WorkEmail].Value = userName;
                            // "Country" and "AlternateEmailID" are looked up by name, not through
                            // PropertyConstants. If setting either one throws, Commit is skipped
                            // and the empty catch hides the error.
                            userProfile["Country"].Value = country;
                            userProfile["AlternateEmailID"].Value = altEmailAddr;

                            // CreateUserProfile has already created the profile, and Commit saves
                            // the property values set after it.
                            userProfile.Commit();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }


        /// <summary>
        /// Activates or deactivates user when user is activated or deactivated from management console.
        /// </summary>
        public void ActivateUser(Guid userId, bool isApproved)
        {
            SqlConnection myConnection;

            using (myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["AspNetSqlMembershipProvider"].ConnectionString))
            {
                myConnection.Open();

                // This sets the user's approval flag. The administrator form calls it with true
                // once the profiles are written.
                SqlCommand myCommand = new SqlCommand("aspnet_Membership_UpdateUserStatus", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;

                SqlParameter param = new SqlParameter();
                param.ParameterName = "@UserId";
                param.SqlDbType = System.Data.SqlDbType.UniqueIdentifier;
                // The id is the membership ProviderUserKey, passed as a uniqueidentifier.
                param.Value = userId;
                myCommand.Parameters.Add(param);


                param = new SqlParameter();
                param.ParameterName = "@IsApproved";
                param.SqlDbType = System.Data.SqlDbType.Bit;
                param.Value = isApproved;
                myCommand.Parameters.Add(param);

                // The number of affected rows is not checked, so an unknown id changes nothing and
                // nothing is reported.
                myCommand.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Gets all data for all users.
        /// </summary>
        public DataTable GetUsersData()
        {
            // dtAllUsers receives the raw result of the procedure. dtUsers has a fixed six-column
            // shape that is filled from it, plus the first and last names taken from the ASP.NET
            // profile.
            DataTable dtAllUsers = new DataTable();
            DataTable dtUsers = new DataTable();

            dtUsers.Columns.Add("ApplicationId", typeof(Guid));
            dtUsers.Columns.Add("UserId", typeof(Guid));
            dtUsers.Columns.Add("UserName", typeof(string));
            dtUsers.Columns.Add("FirstName", typeof(string));
            dtUsers.Columns.Add("LastName", typeof(string));
            dtUsers.Columns.Add("IsApproved", typeof(bool));

            try
            {
                SqlConnection myConnection;

                using (myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["AspNetSqlMembershipProvider"].ConnectionString))
                {
                    myConnection.Open();

                    SqlCommand myCommand = new SqlCommand("aspnet_Membership_GetAllUsersDetails", myConnection);
                    myCommand.CommandType = CommandType.StoredProcedure;

                    SqlParameter newParameter = new SqlParameter();

                    newParameter.ParameterName = "@ApplicationName";
                    newParameter.SqlDbType = System.Data.SqlDbType.NVarChar;
                    newParameter.Value = "/";

                    // add parameter to command, which will be passed to the stored procedure
                    myCommand.Parameters.Add(newParameter);

                    SqlDataAdapter myAdapter = new SqlDataAdapter(myCommand);

                    // Fill creates columns from the result set, and the copy loop below needs
                    // ApplicationId, UserId, UserName and IsApproved to be among them.
                    myAdapter.Fill(dtAllUsers);
                }

                for (int i = 0; i < dtAllUsers.Rows.Count; i++)
                {
                    // Rows.Add() appends an empty row at index i, so dtUsers row i always lines up
                    // with source row i.
                    dtUsers.Rows.Add();
                    dtUsers.Rows[i]["ApplicationId"] = dtAllUsers.Rows[i]["ApplicationId"];
                    dtUsers.Rows[i]["UserId"] = dtAllUsers.Rows[i]["UserId"];
                    dtUsers.Rows[i]["UserName"] = dtAllUsers.Rows[i]["UserName"];
                    try
                    {
                        // If the profile lookup or a ToString on a missing value throws, FirstName
                        // and LastName stay DBNull for that row and the loop moves on to the next
                        // user.
                        System.Web.Profile.ProfileBase objProfile = System.Web.Profile.ProfileBase.Create(dtAllUsers.Rows[i]["UserName"].ToString());
                        dtUsers.Rows[i]["FirstName"] = objProfile.GetPropertyValue("FirstName").ToString();
                        dtUsers.Rows[i]["LastName"] = objProfile.GetPropertyValue("LastName").ToString();
                    }
                    catch {}
                    dtUsers.Rows[i]["IsApproved"] = dtAllUsers.Rows[i]["IsApproved"];
                }

                return dtUsers;
            }
            catch
            {
                // The failure path returns dtAllUsers, whose columns are whatever Fill produced,
                // or none if the query itself failed. Callers can therefore get a different shape
                // than on success.
                return dtAllUsers;
            }
        }




        /// <summary>
        /// Gets all data for all users by UserName.
        /// </summary>
        public DataTable GetUsersData(string searchText)
        {
            DataTable dtAllUsers = new DataTable();
            DataTable dtUsers = new DataTable();

            dtUsers.Columns.Add("ApplicationId", typeof(Guid));
            dtUsers.Columns.Add("UserId", typeof(Guid));
            dtUsers.Columns.Add("UserName", typeof(string));
            dtUsers.Columns.Add("FirstName", typeof(string));
            dtUsers.Columns.Add("LastName", typeof(string));
            dtUsers.Columns.Add("IsApproved", typeof(bool));

            try
            {
                SqlConnection myConnection;

                using (myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["AspNetSqlMembershipProvider"].ConnectionString))
                {
                    myConnection.Open();

                    // This works like the overload above, except that the procedure also receives
                    // the search text and returns only the users whose names match.
                    SqlCommand myCommand = new SqlCommand("aspnet_Membership_FindUsersDetailsByName", myConnection);
                    myCommand.CommandType = CommandType.StoredProcedure;

                    SqlParameter newParameter = new SqlParameter();

                    newParameter.ParameterName = "@ApplicationName";
                    newParameter.SqlDbType = System.Data.SqlDbType.NVarChar;
                    newParameter.Value = "/";
                    // add parameter to command, which will be passed to the stored procedure
                    myCommand.Parameters.Add(newParameter);

                    newParameter = new SqlParameter();
                    newParameter.ParameterName = "@UserNameToMatch";
                    newParameter.SqlDbType = System.Data.SqlDbType.NVarChar;
                    // The text is passed exactly as given, and the matching rules belong to the
                    // procedure.
                    newParameter.Value = searchText;
                    myCommand.Parameters.Add(newParameter);

                    SqlDataAdapter myAdapter = new SqlDataAdapter(myCommand);

                    myAdapter.Fill(dtAllUsers);
                }

                for (int i = 0; i < dtAllUsers.Rows.Count; i++)
                {
                    dtUsers.Rows.Add();
                    dtUsers.Rows[i]["ApplicationId"] = dtAllUsers.Rows[i]["ApplicationId"];
                    dtUsers.Rows[i]["UserId"] = dtAllUsers.Rows[i]["UserId"];
                    dtUsers.Rows[i]["UserName"] = dtAllUsers.Rows[i]["UserName"];
                    try
                    {
                        System.Web.Profile.ProfileBase objProfile = System.Web.Profile.ProfileBase.Create(dtAllUsers.Rows[i]["UserName"].ToString());
                        dtUsers.Rows[i]["FirstName"] = objProfile.GetPropertyValue("FirstName").ToString();
                        dtUsers.Rows[i]["LastName"] = objProfile.GetPropertyValue("LastName").ToString();
                    }
                    catch { }
                    dtUsers.Rows[i]["IsApproved"] = dtAllUsers.Rows[i]["IsApproved"];
                }

                return dtUsers;
            }
            catch
            {
                // The failure path returns the six-column dtUsers, which is empty or partly filled
                // depending on where the error happened.
                return dtUsers;
            }
        }
	}
}
