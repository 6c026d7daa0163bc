using System;
using System.Linq;
using LinqToLdap.Collections;
using LINQtoLDAPDemo_Model;

namespace LINQtoLDAPDemo_Winform.Models
{
    /// <summary>
    /// Holds the current group's members and non-members in pages, and the page shown of each.
    /// Page numbers are 1-based.
    /// </summary>
    class NorthwindDAO
    {
        private const int pageSize = 10;
        private Group currentGroup;
        private ILdapPage<User>[] memberPages;
        private ILdapPage<User>[] nonMemberPages;

        public int MemberPageNum { get; private set; }
        public int NonMemberPageNum { get; private set; }

        #region Main Methods
        /// <summary>
        /// Loads both lists of the group, each at page 1.
        /// </summary>
        /// <param name="_group">Group whose members and non-members are shown</param>
        public void SetCurrentGroup(Group _group)
        {
            currentGroup = _group;
            MemberPageNum = 1;
            NonMemberPageNum = 1;
            RefreshUserData();
        }

        /// <summary>
        /// Reloads both lists of the current group, keeping each page number, or moving it to the
        /// last page that still exists.
        /// </summary>
        public void RefreshUserData()
        {
            nonMemberPages = Group.GetUserPagesByGroupMembershipStatus(currentGroup, pageSize, false).ToArray();
            memberPages = Group.GetUserPagesByGroupMembershipStatus(currentGroup, pageSize, true).ToArray();
            NonMemberPageNum = Math.Min(NonMemberPageNum, nonMemberPages.Length);
            MemberPageNum = Math.Min(MemberPageNum, memberPages.Length);
        }

        /// <param name="_isMember">true for the member list, false for the non member list</param>
        public int GetTotalNumberOfPages(bool _isMember)
        {
            return _isMember ? memberPages.Length : nonMemberPages.Length;
        }

        /// <param name="_isMember">true for the member list, false for the non member list</param>
        /// <returns>Users on the list's current page</returns>
        public User[] GetPageContents(bool _isMember)
        {
            return _isMember ? memberPages[MemberPageNum - 1].ToArray() : nonMemberPages[NonMemberPageNum - 1].ToArray();
        }

        /// <summary>
        /// Sets the list's page number when the input is a whole number from 1 to its page count.
        /// </summary>
        /// <param name="_input">page number entered</param>
        /// <param name="_isMember">true for the member list, false for the non member list</param>
        /// <returns>true if the page number was set, false if the input was refused</returns>
        public bool ChangeToValidPageNumber(string _input, bool _isMember)
        {
            int pageNumber;
            if (!int.TryParse(_input, out pageNumber) || pageNumber < 1 || pageNumber > GetTotalNumberOfPages(_isMember))
                return false;
            if (_isMember)
                MemberPageNum = pageNumber;
            else
                NonMemberPageNum = pageNumber;
            return true;
        }
        #endregion
    }
}
