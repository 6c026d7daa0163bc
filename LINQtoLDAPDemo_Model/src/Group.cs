using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Linq;
using LinqToLdap;

namespace LINQtoLDAPDemo_Model
{
    /// <summary>
    ///     Stores properties of a Group object.
    /// </summary>
    public class Group
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string[] Members { get; set; }

        /// <summary>
        /// Returns the Distinguished Name of this group, as read from the directory.
        /// </summary>
        // format is - "CN=<name>,CN=Groups,DC=<domain>,DC=<com>"
        public string DistinguishedName { get; set; }

        /// <summary>
        /// Take the current attribute values of this object and write them to the directory object of this Group.
        /// </summary>
        public void Update()
        {
            // Each call opens its own context, which is disposed as soon as the update returns.
            using (var ldapContext = LINQtoLDAPDemo_Model.ConfiguredDirectoryContext.DirectoryContext)
            {
                // Update the Group object with its corresponding and matching Distinguished Name.
                ldapContext.Update(this);
            }
        }

        /// <summary>
        /// Overrides the default ToString() method for this class.
        /// </summary>
        /// <returns>Returns the string representation of this class. In this case, the Name property is returned.</returns>
        public override string ToString()
        {
            return Name;
        }

        public static Group[] GetAllGroups()
        {
            using (var ldapContext = LINQtoLDAPDemo_Model.ConfiguredDirectoryContext.DirectoryContext)
            {
                // ToArray runs the query before the context is disposed at the end of the using
                // block.
                return ldapContext.Query<Group>
                (SearchScope.Subtree).ToArray();
            }
        }

        /// <summary>
        /// Return a list of users, paged by the specified page size,
        /// filtered into membership status - Group Members or non-Group Members - based on the boolean parameter <paramref name="_isMember"/>.
        /// </summary>
        /// <param name="_group">The group whose membership is checked.</param>
        /// <param name="pageSize"> Size of each page.</param>
        /// <param name="_isMember">Whether user is a designated member already (true) or not (false).</param>
        /// <returns>List of LDAP objects in pages.</returns>
        public static List<LinqToLdap.Collections.ILdapPage<User>> GetUserPagesByGroupMembershipStatus(Group _group, int pageSize, bool _isMember)
        {
            using (var ldapContext = LINQtoLDAPDemo_Model.ConfiguredDirectoryContext.DirectoryContext)
            {
                var queryPages = new List<LinqToLdap.Collections.ILdapPage<User>>();
                LinqToLdap.Collections.ILdapPage<User> queryPage = null;

                string[] nonGroupMemberDNs;

                if (!_isMember)
                {
                    // Get all users, regardless of designation, that are *not* designated members of this group.
                    nonGroupMemberDNs = ldapContext.Query<User>().ToArray().Where(u => !_group.Members.Contains(u.DistinguishedName)).Select(u => u.DistinguishedName).ToArray<string>();
                }
                else nonGroupMemberDNs = null;

                // The do-while always adds at least one page, so an empty result still yields a
                // list holding one page.
                do
                {
                    // The first request uses pageSize. Later requests reuse the returned page's
                    // PageSize and NextPage.
                    if (queryPage == null)
                    {
                        // Get first page of Group Members or non-Group Members
                        if (_isMember)
                        {
                            //  Get first page of all users that are members of this group.
                            if (_group.Members.Count() > 0)
                            {
                                queryPage = ldapContext.Query<User>()
                                    .Where(u => _group.Members.Contains(u.DistinguishedName))
                                    .OrderBy(u => u.DisplayName).ToPage(pageSize);
                            }
                            else
                            {
                                // With no members, a fixed literal DN filter is used instead of a
                                // membership test on an empty array, so a page object is still
                                // produced.
                                queryPage = ldapContext.Query<User>()
                                    .Where(u => u.DistinguishedName.Equals("no matchy!"))
                                    .OrderBy(u => u.DisplayName).ToPage(pageSize);
                            }
                        }
                        else
                        {
                            //  Get first page of all users that are not members of this group.
                            if (nonGroupMemberDNs.Count() > 0) {
                                // Non-members are queried again by DN so that the directory
                                // returns them sorted by DisplayName and paged.
                                queryPage = ldapContext.Query<User>()
                                    .Where(u => nonGroupMemberDNs.Contains(u.DistinguishedName))
                                    .OrderBy(u => u.DisplayName).ToPage(pageSize);
                            }
                            else { queryPage = ldapContext.Query<LINQtoLDAPDemo_Model.User>()
                                .Where(u => u.DistinguishedName.Equals("no matchy!"))
                                .OrderBy(u => u.DisplayName).ToPage(pageSize);

                                                    }                           
                        }
                    }
                    else
                    {
                        // Get the next page of Group Members or non-Group Members
                        if (_isMember)
                        {
                            //  Get the next page of all users that are members of this group.
                            queryPage = ldapContext.Query<User>()
                                .Where(u => _group.Members
                                .Contains(u.DistinguishedName))
                                .OrderBy(u => u.DisplayName).ToPage(queryPage.PageSize, queryPage.NextPage);
                        }
                        else
                        {
                            //  Get the next page of all users that are not members of this group.
                            queryPage = ldapContext.Query<User>()
                                .Where(u => nonGroupMemberDNs
                                .Contains(u.DistinguishedName))
                                .OrderBy(u => u.DisplayName).ToPage(queryPage.PageSize, queryPage.NextPage);
                        }
                    }
                    queryPages.Add(queryPage);
                } while (queryPage.HasNextPage);
                // All pages are fetched before returning, because the context is disposed when the
                // using block ends.
                return queryPages;
            }
        }

    }
}
