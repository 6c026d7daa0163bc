/*
 * Reads Active Directory users through LinqToLdap with a pooled connection factory capped at one
 * connection. Configuration is stored statically, so the parameterless DirectoryContext instances
 * pick it up. Main fetches up to five users whose Manager is empty. For each of them, it opens a
 * separate context to fetch up to five users whose Manager equals that user's distinguished name.
 * The roster is printed twice: once while the outer context is still open and once after it is
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Linq.Expressions;
using LinqToLdap.Mapping;

using LinqToLdap;
using LINQtoLDAPDemo_Model;

namespace LINQtoLDAPDemo_ConnectionPoolExample
{
    class Program
    {
        /// <summary>
        /// Caps both the manager query and each subordinate query at five results.
        /// </summary>
        private const int COUNT = 5;

        static void Main(string[] args)
        {

            // Must run before any DirectoryContext is created, since the contexts below take their
            // settings from the static storage set up there.
            SetupLDAPConfigurationWithMaxPoolSizeofOne();

            User[] managers;

            using (var context = new DirectoryContext())
            {
                //get managers

                var query = context.Query<User>().Where(u => u.Manager == null || u.Manager == "").Take(COUNT);
                // Users with a null or empty Manager count as managers here; ToArray runs the
                // query while the context is still open.
                managers = query.ToArray();


                //get subordinates for each manager:

                PrintManagerRoster(managers);
            }

            // This pass runs after the outer context is disposed, for comparison with the pass
            // made while it was open.
            PrintManagerRoster(managers);
            Console.WriteLine("Press any key to continue...");
            Console.ReadKey();
        }

        private static void PrintManagerRoster(User[] managers)
        {
            foreach (var manager in managers)
            {
                Console.WriteLine(String.Format("{0} {1}:", manager.FirstName, manager.LastName));
                // Subordinates are found by matching this distinguished name against each user's
                // Manager attribute.
                var employees = GetEmployeesByManagerDN(manager.DistinguishedName);

                PrintMinionRoster(employees);
            }
        }

        private static void PrintMinionRoster(User[] employees)
        {
            // A null array means the lookup threw, and nothing is printed for that manager.
            if (employees != null)
            {
                foreach (var employee in employees)
                {

                    Console.WriteLine(String.Format("\t{0} {1}", employee.FirstName, employee.LastName));

                }
            }
        }

        private static void SetupLDAPConfigurationWithMaxPoolSizeofOne()
        {
            var config = new LdapConfiguration();
            // The server name comes from the computerName app setting, and the pool holds at most
            // one connection.
            config.ConfigurePooledFactory(System.Configuration.ConfigurationManager.AppSettings["computerName"]).MaxPoolSizeIs(1);
            config.AddMapping(new UserMapping());
            config.AddMapping(new GroupMapping());
            config.UseStaticStorage();
        }
        private static User[] GetEmployeesByManagerDN(string managerDN)
        {
            // Stays null if the query throws, which callers treat as no employees.
            User[] employees = null;
            try
            {
                using (var context = new DirectoryContext())
                {
                    //get subordinates for each manager:
                    var query = context.Query<User>().Where(u => u.Manager.Equals(managerDN)).Take(COUNT);
                    employees = query.ToArray();
                }
            }
            catch (System.Exception e)
            {
                // Only the message is shown; the exception is swallowed and null is returned.
                Console.WriteLine(e.Message);
            }
            return employees;
       }
    }

    public class UserMapping : ClassMap<User>
    {
        public override IClassMap PerformMapping(string namingContext = null, string objectCategory = null, bool includeObjectCategory = true, IEnumerable<string> objectClasses = null, bool includeObjectClasses = true)
        {
            // With a partition setting of DC=a,DC=b, users are searched under CN=Users,DC=a,DC=b.
            NamingContext(string.Format("CN=Users,{0}", System.Configuration.ConfigurationManager.AppSettings["ldapPartition"]));
            ObjectCategory("user");

            Map(e => e.EmployeeID);
            Map(e => e.LastName).Named("sn");
            Map(e => e.FirstName).Named("givenName");
            Map(e => e.Notes).Named("comment");
            Map(e => e.HomePhone);
            Map(e => e.Title);
            Map(e => e.TitleOfCourtesy).Named("personalTitle");
            Map(e => e.DisplayName);
            DistinguishedName(e => e.DistinguishedName, "distinguishedname");

            // Mapped under its own name so that both Where filters on Manager can be translated.
            Map(e => e.Manager);

            return this;
        }
    }

    public class GroupMapping : ClassMap<Group>
    {
        public override IClassMap PerformMapping(string namingContext = null, string objectCategory = null, bool includeObjectCategory = true, IEnumerable<string> objectClasses = null, bool includeObjectClasses = true)
        {
            // Groups are searched under CN=Groups of the same partition setting.
            NamingContext(string.Format("CN=Groups,{0}", System.Configuration.ConfigurationManager.AppSettings["ldapPartition"]));
            ObjectCategory("group");

            Map(g => g.Name).Named("displayName");
            Map(g => g.Description);
            Map(g => g.Members).Named("member");
            DistinguishedName(g => g.DistinguishedName, "distinguishedname");

            return this;
        }
    }
}
