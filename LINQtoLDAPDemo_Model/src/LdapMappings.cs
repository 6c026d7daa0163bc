/*
 * Tells the LdapConfiguration built in ConfiguredDirectoryContext how to map Group and User
 * objects to directory entries. Each PerformMapping override ignores its arguments, sets the
 * search base and object category, links properties to attributes, and returns itself.
 */
using LinqToLdap.Mapping;
using System.Configuration;

namespace LINQtoLDAPDemo_Model
{
    public class GroupMapping : ClassMap<Group>
    {
        public override IClassMap PerformMapping(string namingContext = null, string objectCategory = null, bool includeObjectCategory = true, System.Collections.Generic.IEnumerable<string> objectClasses = null, bool includeObjectClasses = true)
        {
            // The search base comes from the ldapPartition app setting; a value of "DC=x,DC=y"
            // gives "CN=Groups,DC=x,DC=y".
            this.NamingContext(string.Format("CN=Groups,{0}", ConfigurationSettings.AppSettings["ldapPartition"]))
                .ObjectCategory("group");

            this.Map(g => g.Name).Named("displayName");
            this.Map(g => g.Description);
            // Members is filled from the group's member attribute, which holds the members'
            // distinguished names.
            this.Map(g => g.Members).Named("member");
            this.DistinguishedName(g => g.DistinguishedName, "distinguishedname");

            return this;
        }
    }

    public class UserMapping : ClassMap<User>
    {
        public override IClassMap PerformMapping(string namingContext = null, string objectCategory = null, bool includeObjectCategory = true, System.Collections.Generic.IEnumerable<string> objectClasses = null, bool includeObjectClasses = true)
        {
            // Users are searched under CN=Users of the same partition, so both mappings need
            // ldapPartition set.
            this.NamingContext(string.Format("CN=Users,{0}", ConfigurationSettings.AppSettings["ldapPartition"]))
                .ObjectCategory("user");

            this.Map(e => e.EmployeeID);
            // Named overrides the attribute name where it differs from the property, such as sn
            // for LastName.
            this.Map(e => e.LastName).Named("sn");
            this.Map(e => e.FirstName).Named("givenName");
            this.Map(e => e.Notes).Named("comment");
            this.Map(e => e.HomePhone);
            this.Map(e => e.Title);
            this.Map(e => e.TitleOfCourtesy).Named("personalTitle");
            this.Map(e => e.DisplayName);
            this.DistinguishedName(e => e.DistinguishedName, "distinguishedname");
            this.Map(e => e.Manager);

            return this;
        }
    }
}
