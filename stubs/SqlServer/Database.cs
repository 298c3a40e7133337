// Part of the SQL Server stand-in: the membership database in memory, and the procedures the
// project (src/Database/Login.sql) and Mono's SqlMembershipProvider and SqlProfileProvider call,
// each doing what its T-SQL does. Country rows are read from the project's script.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    internal sealed class User
    {
        public Guid UserId, ApplicationId;
        public string UserName;
        public bool IsAnonymous;
        public DateTime LastActivityDate;
        public Membership Membership;
        public Profile Profile;
    }

    internal sealed class Membership
    {
        public string Password, PasswordSalt, Email, PasswordQuestion, PasswordAnswer;
        public int PasswordFormat, FailedPasswordAttemptCount, FailedPasswordAnswerAttemptCount;
        public bool IsApproved, IsLockedOut;
        public DateTime CreateDate, LastLoginDate, LastPasswordChangedDate, LastLockoutDate,
            FailedPasswordAttemptWindowStart, FailedPasswordAnswerAttemptWindowStart;
    }

    internal sealed class Profile
    {
        /// <summary>
        /// Unlike the aspnet_Profile table, no last-updated date is kept.
        /// </summary>
        public string PropertyNames, PropertyValuesString;
        public byte[] PropertyValuesBinary;
    }

    internal sealed class ForgotRequest
    {
        public int ForgotID;
        public Guid UserId, GuidNumber;
        public bool IsActive;
        public DateTime CreatedDate;
    }

    internal sealed class Database
    {
        private static readonly DateTime DefaultDate = new DateTime(1754, 1, 1);
        private static readonly string[] SchemaFeatures = { "common", "membership", "profile" };
        private static readonly string[] UserColumns = { "Email", "PasswordQuestion", "Comment", "IsApproved", "CreateDate",
            "LastLoginDate", "LastActivityDate", "LastPasswordChangedDate", "UserId", "IsLockedOut", "LastLockoutDate" };
        private static readonly Type[] UserTypes = { typeof(string), typeof(string), typeof(string), typeof(bool), typeof(DateTime),
            typeof(DateTime), typeof(DateTime), typeof(DateTime), typeof(Guid), typeof(bool), typeof(DateTime) };
        private static readonly string[] DetailColumns = { "ApplicationId", "UserId", "UserName", "IsApproved" };
        private static readonly Type[] DetailTypes = { typeof(Guid), typeof(Guid), typeof(string), typeof(bool) };

        private readonly object sync = new object();
        private readonly List<string[]> countries;
        private readonly Dictionary<string, Guid> applications = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);
        private readonly List<User> users = new List<User>();
        private readonly List<ForgotRequest> forgotRequests = new List<ForgotRequest>();

        public Database(string script)
        {
            countries = Regex.Matches(script, @"\(N'((?:[^']|'')*)', N'(\w\w)'\)").Cast<Match>()
                .Select(m => new[] { m.Groups[1].Value.Replace("''", "'"), m.Groups[2].Value })
                .OrderBy(c => c[0], StringComparer.InvariantCultureIgnoreCase).ToList();
        }

        public void Execute(string procedure, Call call)
        {
            call.Procedure = procedure;
            // Every call runs under one lock, one at a time, where SQL Server runs calls
            // concurrently under transactions.
            lock (sync)
            {
                switch (procedure.ToLowerInvariant())
                {
                    case "aspnet_checkschemaversion":
                        // A fixed list stands in for the aspnet_SchemaVersions table: only these
                        // three features at version 1 pass, whatever else a real database has
                        // installed.
                        call.ReturnStatus = SchemaFeatures.Contains(call.String("Feature").ToLowerInvariant())
                            && call.String("CompatibleSchemaVersion") == "1" ? 0 : 1;
                        break;
                    case "aspnet_membership_createuser": CreateUser(call); break;
                    case "aspnet_membership_getuserbyname": GetUserByName(call); break;
                    case "aspnet_membership_getallusers": GetAllUsers(call); break;
                    case "aspnet_membership_getpasswordwithformat": GetPasswordWithFormat(call); break;
                    case "aspnet_membership_updateuserinfo": UpdateUserInfo(call); break;
                    case "aspnet_membership_setpassword": SetPassword(call); break;
                    case "aspnet_membership_resetpassword": ResetPassword(call); break;
                    case "aspnet_users_deleteuser": DeleteUser(call); break;
                    case "aspnet_profile_getproperties": GetProfileProperties(call); break;
                    case "aspnet_profile_setproperties": SetProfileProperties(call); break;
                    case "aspnet_country_getallcountries":
                        call.Select(new[] { "CountryName", "CountryShortName" }, new[] { typeof(string), typeof(string) }, countries);
                        break;
                    case "aspnet_membership_checkuseravailability":
                        call.Set("Available", typeof(bool), Member(call.String("ApplicationName"), call.String("UserNameToMatch")) == null);
                        break;
                    case "aspnet_membership_updateuserstatus":
                        foreach (User user in users.Where(u => u.UserId == call.Guid("UserId") && u.Membership != null))
                            user.Membership.IsApproved = call.Bool("IsApproved");
                        break;
                    case "aspnet_membership_getallusersdetails": UsersDetails(call, ""); break;
                    case "aspnet_membership_findusersdetailsbyname": UsersDetails(call, call.String("UserNameToMatch")); break;
                    case "aspnet_users_getuserid": GetUserId(call); break;
                    case "aspnet_users_getforgotidstatus": GetForgotIdStatus(call); break;
                    case "aspnet_users_getforgotidstatusupdate":
                        ForgotRequest request = MatchingRequest(call);
                        bool spend = request != null && request.IsActive;
                        if (spend) request.IsActive = false;
                        call.Updated(spend ? 1 : 0);
                        break;
                    default:
                        throw new SqlError(2812, "Could not find stored procedure '" + procedure + "'.");
                }
            }
        }

        private User Find(string applicationName, string userName)
        {
            Guid applicationId;
            if (applicationName == null || userName == null || !applications.TryGetValue(applicationName, out applicationId)) return null;
            return users.FirstOrDefault(u => u.ApplicationId == applicationId
                && string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
        }

        private User Member(string applicationName, string userName)
        {
            User user = Find(applicationName, userName);
            return user != null && user.Membership != null ? user : null;
        }

        private User Member(Call call)
        {
            return Member(call.String("ApplicationName"), call.String("UserName"));
        }

        private Guid Application(string name)
        {
            Guid id;
            if (!applications.TryGetValue(name, out id)) applications[name] = id = Guid.NewGuid();
            return id;
        }

        private IEnumerable<User> Members(string applicationName)
        {
            Guid applicationId;
            if (!applications.TryGetValue(applicationName, out applicationId)) return Enumerable.Empty<User>();
            return users.Where(u => u.ApplicationId == applicationId && u.Membership != null)
                .OrderBy(u => u.UserName, StringComparer.OrdinalIgnoreCase);
        }

        private static object[] UserRow(User user)
        {
            Membership m = user.Membership;
            // Comment is always NULL, as no member comment is stored here.
            return new object[] { m.Email, m.PasswordQuestion, null, m.IsApproved, m.CreateDate, m.LastLoginDate,
                user.LastActivityDate, m.LastPasswordChangedDate, user.UserId, m.IsLockedOut, m.LastLockoutDate };
        }

        private void CreateUser(Call call)
        {
            Guid applicationId = Application(call.String("ApplicationName"));
            Guid? userId = call.Guid("UserId");
            User user = Find(call.String("ApplicationName"), call.String("UserName"));
            if (user == null)
            {
                if (userId == null) userId = Guid.NewGuid();
                else if (users.Any(u => u.UserId == userId)) { call.ReturnStatus = 10; return; }
                user = new User { UserId = userId.Value, ApplicationId = applicationId, UserName = call.String("UserName") };
                users.Add(user);
            }
            else if (user.Membership != null) { call.ReturnStatus = 6; return; }
            string email = call.String("Email");
            // If this check returns 7, a user row added above stays in the list with no
            // membership, where the real procedure rolls its transaction back and keeps no new
            // row.
            if (call.Bool("UniqueEmail") && Members(call.String("ApplicationName"))
                    .Any(u => string.Equals(u.Membership.Email, email, StringComparison.OrdinalIgnoreCase)))
            {
                call.ReturnStatus = 7;
                return;
            }
            DateTime created = call.Date("CreateDate");
            user.IsAnonymous = false;
            user.LastActivityDate = created;
            user.Membership = new Membership
            {
                Password = call.String("Password"), PasswordSalt = call.String("PasswordSalt"), Email = email,
                PasswordQuestion = call.String("PasswordQuestion"), PasswordAnswer = call.String("PasswordAnswer"),
                IsApproved = call.Bool("IsApproved"), PasswordFormat = call.Int("PasswordFormat") ?? 0,
                CreateDate = created, LastLoginDate = created, LastPasswordChangedDate = created, LastLockoutDate = DefaultDate,
                FailedPasswordAttemptWindowStart = DefaultDate, FailedPasswordAnswerAttemptWindowStart = DefaultDate
            };
            call.Set("UserId", typeof(Guid), user.UserId);
        }

        private void GetUserByName(Call call)
        {
            User user = Member(call);
            if (user != null && call.Bool("UpdateLastActivity")) user.LastActivityDate = call.Date("CurrentTimeUtc");
            call.Select(UserColumns, UserTypes, user == null ? new object[0][] : new[] { UserRow(user) });
            call.ReturnStatus = user == null ? -1 : 0;
        }

        private void GetAllUsers(Call call)
        {
            List<User> members = Members(call.String("ApplicationName")).ToList();
            long pageIndex = call.Int("PageIndex") ?? 0, pageSize = call.Int("PageSize") ?? 0;
            var page = members.Skip((int)Math.Min(pageIndex * pageSize, int.MaxValue)).Take((int)pageSize);
            call.Select(new[] { "UserName" }.Concat(UserColumns).ToArray(), new[] { typeof(string) }.Concat(UserTypes).ToArray(),
                page.Select(u => new object[] { u.UserName }.Concat(UserRow(u)).ToArray()));
            call.ReturnStatus = members.Count;
        }

        private void GetPasswordWithFormat(Call call)
        {
            User user = Member(call);
            if (user == null) { call.ReturnStatus = 1; return; }
            Membership m = user.Membership;
            if (m.IsLockedOut) { call.ReturnStatus = 99; return; }
            if (call.Bool("UpdateLastLoginActivityDate") && m.IsApproved)
                m.LastLoginDate = user.LastActivityDate = call.Date("CurrentTimeUtc");
            call.Select(new[] { "Password", "PasswordFormat", "PasswordSalt", "FailedPasswordAttemptCount", "FailedPasswordAnswerAttemptCount",
                    "IsApproved", "LastLoginDate", "LastActivityDate" },
                new[] { typeof(string), typeof(int), typeof(string), typeof(int), typeof(int), typeof(bool), typeof(DateTime), typeof(DateTime) },
                new[] { new object[] { m.Password, m.PasswordFormat, m.PasswordSalt, m.FailedPasswordAttemptCount,
                    m.FailedPasswordAnswerAttemptCount, m.IsApproved, m.LastLoginDate, user.LastActivityDate } });
        }

        /// <summary>Counts a failed attempt in its window and locks the member out at the limit.</summary>
        private static void CountFailure(Call call, Membership m, ref int count, ref DateTime windowStart)
        {
            DateTime now = call.Date("CurrentTimeUtc");
            count = now > windowStart.AddMinutes(call.Int("PasswordAttemptWindow") ?? 0) ? 1 : count + 1;
            windowStart = now;
            if (count >= (call.Int("MaxInvalidPasswordAttempts") ?? int.MaxValue))
            {
                m.IsLockedOut = true;
                m.LastLockoutDate = now;
            }
        }

        private void UpdateUserInfo(Call call)
        {
            User user = Member(call);
            if (user == null) { call.ReturnStatus = 1; return; }
            Membership m = user.Membership;
            if (m.IsLockedOut) { call.ReturnStatus = 99; return; }
            if (call.Bool("IsPasswordCorrect"))
            {
                if (call.Bool("UpdateLastLoginActivityDate"))
                {
                    m.LastLoginDate = call.Date("LastLoginDate");
                    user.LastActivityDate = call.Date("LastActivityDate");
                }
                m.FailedPasswordAttemptCount = m.FailedPasswordAnswerAttemptCount = 0;
                m.FailedPasswordAttemptWindowStart = m.FailedPasswordAnswerAttemptWindowStart = DefaultDate;
            }
            else
            {
                CountFailure(call, m, ref m.FailedPasswordAttemptCount, ref m.FailedPasswordAttemptWindowStart);
            }
        }

        private static void StorePassword(Call call, Membership m, string parameter)
        {
            m.Password = call.String(parameter);
            m.PasswordSalt = call.String("PasswordSalt");
            m.PasswordFormat = call.Int("PasswordFormat") ?? 0;
            m.LastPasswordChangedDate = call.Date("CurrentTimeUtc");
        }

        private void SetPassword(Call call)
        {
            User user = Member(call);
            if (user == null) { call.ReturnStatus = 1; return; }
            StorePassword(call, user.Membership, "NewPassword");
        }

        private void ResetPassword(Call call)
        {
            User user = Member(call);
            if (user == null) { call.ReturnStatus = 1; return; }
            Membership m = user.Membership;
            if (m.IsLockedOut) { call.ReturnStatus = 99; return; }
            string answer = call.String("PasswordAnswer");
            if (answer != null && answer != m.PasswordAnswer)
            {
                CountFailure(call, m, ref m.FailedPasswordAnswerAttemptCount, ref m.FailedPasswordAnswerAttemptWindowStart);
                call.ReturnStatus = 3;
                return;
            }
            StorePassword(call, m, "NewPassword");
            m.FailedPasswordAnswerAttemptCount = 0;
            m.FailedPasswordAnswerAttemptWindowStart = DefaultDate;
        }

        private void DeleteUser(Call call)
        {
            User user = Find(call.String("ApplicationName"), call.String("UserName"));
            int tables = call.Int("TablesToDeleteFrom") ?? 0, deleted = 0;
            if (user != null)
            {
                // Only the membership (1) and profile (4) bits delete anything; the other tables
                // the real procedure clears for other bits are not kept here.
                if ((tables & 1) != 0 && user.Membership != null) { user.Membership = null; deleted++; }
                if ((tables & 4) != 0 && user.Profile != null) { user.Profile = null; deleted++; }
                if (tables == 15 && user.Membership == null && user.Profile == null) { users.Remove(user); deleted++; }
            }
            call.Set("NumTablesDeletedFrom", typeof(int), deleted);
        }

        private void GetProfileProperties(Call call)
        {
            User user = Find(call.String("ApplicationName"), call.String("UserName"));
            if (user == null) return;
            Profile p = user.Profile;
            call.Select(new[] { "PropertyNames", "PropertyValuesString", "PropertyValuesBinary" },
                new[] { typeof(string), typeof(string), typeof(byte[]) },
                p == null ? new object[0][] : new[] { new object[] { p.PropertyNames, p.PropertyValuesString, p.PropertyValuesBinary } });
            if (p != null) user.LastActivityDate = call.Date("CurrentTimeUtc");
        }

        private void SetProfileProperties(Call call)
        {
            string applicationName = call.String("ApplicationName");
            User user = Find(applicationName, call.String("UserName"));
            if (user == null)
            {
                user = new User { UserId = Guid.NewGuid(), ApplicationId = Application(applicationName),
                    UserName = call.String("UserName"), IsAnonymous = call.Bool("IsUserAnonymous") };
                users.Add(user);
            }
            user.LastActivityDate = call.Date("CurrentTimeUtc");
            user.Profile = new Profile { PropertyNames = call.String("PropertyNames"),
                PropertyValuesString = call.String("PropertyValuesString"), PropertyValuesBinary = call.Binary("PropertyValuesBinary") ?? new byte[0] };
        }

        private void UsersDetails(Call call, string match)
        {
            call.Select(DetailColumns, DetailTypes, Members(call.String("ApplicationName"))
                .Where(u => u.UserName.IndexOf(match, StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(u => new object[] { u.ApplicationId, u.UserId, u.UserName, u.Membership.IsApproved }));
        }

        private void GetUserId(Call call)
        {
            string userName = call.String("UserName");
            Guid? guidNumber = call.Guid("GuidNumber");
            User user = users.FirstOrDefault(u => u.Membership != null && string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
            int forgotId = -1;
            if (user != null)
            {
                forgotId = forgotRequests.Count + 1;
                forgotRequests.Add(new ForgotRequest { ForgotID = forgotId, UserId = user.UserId, GuidNumber = guidNumber.Value,
                    IsActive = true, CreatedDate = DateTime.UtcNow });
            }
            call.Set("UserId", typeof(Guid), user == null ? (object)null : user.UserId);
            call.Set("ForgotID", typeof(int), forgotId);
        }

        private ForgotRequest MatchingRequest(Call call)
        {
            Guid? guidNumber = call.Guid("GuidNumber"), userId = call.Guid("UserId");
            int? forgotId = call.Int("ForgotID");
            string userName = call.String("UserName");
            return forgotRequests.FirstOrDefault(f => f.ForgotID == forgotId && f.GuidNumber == guidNumber && f.UserId == userId
                && users.Any(u => u.UserId == f.UserId && u.Membership != null
                    && string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase)));
        }

        private void GetForgotIdStatus(Call call)
        {
            ForgotRequest request = MatchingRequest(call);
            call.Set("IsActive", typeof(bool), request == null ? (object)null : request.IsActive);
            call.Set("Question", typeof(string), request == null ? null : users.First(u => u.UserId == request.UserId).Membership.PasswordQuestion);
        }
    }
}
