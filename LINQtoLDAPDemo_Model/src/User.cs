using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Linq;
using LinqToLdap;

namespace LINQtoLDAPDemo_Model
{
    /// <summary>
    ///     Stores properties of a user object exposed as attributes in LDAP directory services.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Group membership checks compare this value, as read from the directory, with the stored
        /// member DNs by exact string.
        /// </summary>
        public string DistinguishedName
        {
            // format is - "CN=<name>,CN=Users,DC=<domain>,DC=<com>"
            get;
            set;
        }
        public string CN { get; set; }
        public string Manager { get; set; }
        public int EmployeeID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Notes { get; set; }
        public string HomePhone { get; set; }
        public string Title { get; set; }
        public string TitleOfCourtesy { get; set; }
        public string DisplayName { get; set; }

        public static User[] GetAllUsers()
        {
            using (var ldapContext = LINQtoLDAPDemo_Model.ConfiguredDirectoryContext.DirectoryContext)
            {
                // ToArray runs the query while the context is still open.
                return ldapContext.Query<User>
                (SearchScope.Subtree).ToArray();
            }
        }

        public static List<LinqToLdap.Collections.ILdapPage<User>> GetAllUsers_PageTest(int pageSize)
        {
            using (var ldapContext = LINQtoLDAPDemo_Model.ConfiguredDirectoryContext.DirectoryContext)
            {
                var pages = new List<LinqToLdap.Collections.ILdapPage<User>>();
                LinqToLdap.Collections.ILdapPage<User> page = null;

                //select query  page on demand via offset
                do
                {
                    // The first page uses pageSize, and later pages use the previous page's size
                    // and NextPage. All pages are collected before the context is disposed, and
                    // there is at least one even when empty.
                    if (page == null)
                        page = ldapContext.Query<LINQtoLDAPDemo_Model.User>().ToPage(pageSize);
                    else page = ldapContext.Query<LINQtoLDAPDemo_Model.User>().ToPage(page.PageSize, page.NextPage);
                    pages.Add(page);
                } while (page.HasNextPage);
                
                return pages;
            }
        }

        /// <summary>
        /// Overrides the default ToString() method for this class.
        /// </summary>
        /// <returns>Returns the string representation of this class. In this case, the DisplayName property is returned.</returns>
        public override string ToString()
        {
            return DisplayName;
        }
    }

}
