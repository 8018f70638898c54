// Stand-in for the SQL Server profile provider, which needs SQL Server's stored procedures: keeps each
// user's profile properties as text in aspnet_Profile of the configured database (see README.md). A
// string property with no value reads back as "".
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Web.Profile;

namespace MilaVia.Stubs
{
    public class StandInProfileProvider : ProfileProvider
    {
        private StandInData db;

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            db = new StandInData(config["connectionStringName"]);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                string[] stored = db.Column("SELECT PropertyValue FROM aspnet_Profile WHERE UserName = @p0 AND PropertyName = @p1", (string)context["UserName"], property.Name);
                string text = stored.Length > 0 ? stored[0] : Convert.ToString(property.DefaultValue);
                SettingsPropertyValue value = new SettingsPropertyValue(property);
                // Only bool properties are converted; any other type comes back as its stored
                // text, whereas SqlProfileProvider deserializes each value to the property's type.
                value.PropertyValue = property.PropertyType == typeof(bool) ? (object)(string.Compare(text, "True", true) == 0) : text;
                value.IsDirty = false;
                values.Add(value);
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            string user = (string)context["UserName"];
            foreach (SettingsPropertyValue value in collection)
            {
                db.Execute("DELETE FROM aspnet_Profile WHERE UserName = @p0 AND PropertyName = @p1", user, value.Name);
                db.Execute("INSERT INTO aspnet_Profile (UserName, PropertyName, PropertyValue) VALUES (@p0, @p1, @p2)", user, value.Name, Convert.ToString(value.PropertyValue));
            }
        }

        public override int DeleteProfiles(string[] usernames)
        {
            int deleted = 0;
            foreach (string user in usernames)
                deleted += Math.Min(1, db.Execute("DELETE FROM aspnet_Profile WHERE UserName = @p0", user));
            return deleted;
        }

        /// <summary>
        /// The setter is ignored and the name stays "/".
        /// </summary>
        public override string ApplicationName { get { return "/"; } set { } }

        public override int DeleteProfiles(ProfileInfoCollection profiles) { throw new NotSupportedException(); }
        public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { throw new NotSupportedException(); }
        public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { throw new NotSupportedException(); }
        public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
    }
}
