// Stand-in for SharePoint's User Profile Service (Microsoft.Office.Server.UserProfiles):
// profiles are kept in memory while the site runs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.SharePoint;

namespace Microsoft.Office.Server.UserProfiles
{
    public static class PropertyConstants
    {
        public const string PreferredName = "PreferredName";
        public const string FirstName = "FirstName";
        public const string LastName = "LastName";
        public const string WorkEmail = "WorkEmail";
    }

    public class UserProfileManager
    {
        private static readonly ConcurrentDictionary<string, UserProfile> Profiles =
            new ConcurrentDictionary<string, UserProfile>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The service context is ignored; SharePoint binds the manager to that context's profile
        /// service, while here all managers share one static store.
        /// </summary>
        public UserProfileManager(SPServiceContext serviceContext)
        {
        }

        public bool UserExists(string accountName)
        {
            return Profiles.ContainsKey(accountName);
        }

        public UserProfile CreateUserProfile(string accountName, string preferredName)
        {
            var profile = new UserProfile();
            profile[PropertyConstants.PreferredName].Value = preferredName;
            if (!Profiles.TryAdd(accountName, profile))
                throw new InvalidOperationException("A user profile already exists for " + accountName);
            return profile;
        }
    }

    public class UserProfile
    {
        private readonly Dictionary<string, UserProfileValueCollection> properties =
            new Dictionary<string, UserProfileValueCollection>(StringComparer.OrdinalIgnoreCase);

        public UserProfileValueCollection this[string propertyName]
        {
            get
            {
                lock (properties)
                {
                    UserProfileValueCollection value;
                    if (!properties.TryGetValue(propertyName, out value))
                        properties[propertyName] = value = new UserProfileValueCollection();
                    return value;
                }
            }
        }

        /// <summary>Nothing to write back: the profile lives in memory.</summary>
        public void Commit()
        {
        }
    }

    public class UserProfileValueCollection
    {
        /// <summary>
        /// One value only; SharePoint's collection can hold several for a multivalued property.
        /// </summary>
        public object Value { get; set; }
    }
}
