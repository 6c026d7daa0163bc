using System;
using System.Linq;
using LINQtoLDAPDemo_Winform.Models;
using LINQtoLDAPDemo_Winform.Views;
using LINQtoLDAPDemo_Model;

namespace LINQtoLDAPDemo_Winform.Presenters
{
    class GroupMembersPresenter
    {
        private frmGroupMembers view; 
        private NorthwindDAO dao;

        #region Constructor
        public GroupMembersPresenter(frmGroupMembers _view, NorthwindDAO _dao)
        {
            this.view = _view;
            this.dao = _dao;
            // The view and dao must be ready before the presenter is constructed, since loading
            // happens here.
            LoadView();
        }
        #endregion

        #region Main Methods
        /// <summary>
        /// Initializes the Manage Group Members View by setting Bindings and refreshing the view
        /// </summary>
        private void LoadView()
        {
            Group[] allNwindGroups = Group.GetAllGroups();

            view.SetGroupsBindingSource(allNwindGroups);
            // The selected group is read only after the combo box is bound. It must reach the dao
            // before page numbers and contents are read, because those depend on the current
            // group.
            dao.SetCurrentGroup(view.GetSelectedGroup());            
            this.BindToCurrentPageNumbers();
            RefreshView();
        }

        /// <summary>
        /// Sets bindings to the page numbers of the ManageGroupMembers View
        /// </summary>
        private void BindToCurrentPageNumbers()
        {
            view.SetNonMembersPageNumber(dao.NonMemberPageNum);
            view.SetMembersPageNumber(dao.MemberPageNum);
        }

        /// <summary>
        /// Sets bindings of the current tables and pagination buttons, and also tells the total number of pages for each box
        /// </summary>
        private void RefreshView()
        {
            bool isMember = true;
            UpdatePage(!isMember);
            UpdatePage(isMember);
            view.SetTotalNumberOfMemberPages(dao.GetTotalNumberOfPages(isMember));
            view.SetTotalNumberOfNonMemberPages(dao.GetTotalNumberOfPages(!isMember));
        }        

        /// <summary>
        /// Adds users to the Group
        /// </summary>
        /// <param name="_group">Group including new users</param>
        /// <param name="_users">Users to add to the group</param>
        public void AddUsersToGroup(Group _group, params User[] _users)
        {
            string[] userDNs = _users.Select(u => u.DistinguishedName).ToArray();            
            // Union drops duplicates, so adding a user who is already a member leaves Members
            // unchanged. Existing members keep their order and new DNs are appended. String
            // matching is case-sensitive, so a DN differing only in case is added as a separate
            // entry.
            _group.Members = _group.Members.Union(userDNs).ToArray();
            this.UpdateGroupMembers(_group);

            // update the page numbers
            BindToCurrentPageNumbers();            
        }        

        /// <summary>
        /// Removes users from the Group
        /// </summary>
        /// <param name="_group">Group excluding users</param>
        /// <param name="_users">Users to remove from the group</param>
        public void RemoveUsersFromGroup(Group _group, params User[] _users)
        {
            string[] userDNs = _users.Select(u => u.DistinguishedName).ToArray();
            // Matching is exact and case-sensitive. A DN not in the group is simply ignored, and
            // the remaining members keep their order.
            _group.Members = _group.Members.Where(m => !userDNs.Contains(m)).ToArray();
            this.UpdateGroupMembers(_group);

            // update the page numbers
            BindToCurrentPageNumbers();            
        }

        /// <summary>
        /// Update the group based on the currently selected group in the GroupList ComboBox
        /// </summary>
        public void ChangeGroup()
        {            
            dao.SetCurrentGroup(view.GetSelectedGroup()); // change reference to new group
            BindToCurrentPageNumbers();
            RefreshView();
        }

        /// <summary>
        /// Commit update to the group member lists
        /// </summary>
        /// <param name="_group">Group containing update to group's members</param>
        public void UpdateGroupMembers(Group _group)
        {
            // commit the group's changes
            _group.Update();
            // update global memo of user data
            dao.RefreshUserData(); 
            // This must run after RefreshUserData so the lists and page totals are built from the
            // refreshed user data.
            RefreshView();
        }

        /// <summary>
        /// Change page display to page number entered in PageNumberBox
        /// </summary>
        /// <param name="_input">number entered in the textbox</param>
        /// <param name="_isMember">true if change affects member box, false if change affects non member box</param>
        public void ChangePageNumber(string _input, bool _isMember)
        {            
            // set page number to user input
            bool isValidPageNumber = dao.ChangeToValidPageNumber(_input, _isMember);

            // only refresh page if user entered valid page number
            if (isValidPageNumber)
            {
                // Only the affected box is redrawn. Page totals are not re-read, because changing
                // pages does not change them.
                UpdatePage(_isMember);
            }
            else 
            {
                BindToCurrentPageNumbers();
            }
        }

        /// <summary>
        /// Increments or decrements the page for specified box (member or non-member).
        /// </summary>
        public void ChangePageNumber(bool _incrementNumber, bool _isMember)
        {
            // update the number with user selected option
            int currentPageNumber = _isMember ? dao.MemberPageNum : dao.NonMemberPageNum;
            // The stepped number is not range-checked here. Stepping below 1 or past the last page
            // is left to ChangeToValidPageNumber, and a rejected number falls to the branch that
            // rebinds the stored page numbers.
            int newPageNumber = _incrementNumber ? currentPageNumber + 1 : currentPageNumber - 1;
            ChangePageNumber(newPageNumber.ToString(), _isMember);
            // Rebinds after a rejected step too, so the page box shows the stored number again.
            this.BindToCurrentPageNumbers();
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Set page contents and pagination links for the corresponding member or non member box
        /// </summary>
        /// <param name="_isMember">true if should update member box, false if should update non member box</param>
        private void UpdatePage(bool _isMember)
        {
            User[] pageContents = dao.GetPageContents(_isMember);

            // set to correct member or nonmember view
            if (_isMember)
            {
                view.SetMembersBindingSource(pageContents);
            }
            else
            {
                view.SetNonMembersBindingSource(pageContents);
            } 

            // set pagination links according to whether next and previous pages are available
            bool nextPageAvailable = this.IsNextPageAvailable(_isMember);
            bool previousPageAvailable = this.IsPreviousPageAvailable(_isMember);           
            view.SetPageLinksBindingSource(_isMember, nextPageAvailable, previousPageAvailable);
        }

        /// <summary>
        /// Get the status of the next page link - return true if next page available, false if next page not available
        /// </summary>
        /// <param name="_isMember">true if updating member box, false if updating non member box</param>
        /// <returns>true if next page is available, false otherwise</returns>
        private bool IsNextPageAvailable(bool _isMember)
        {
            int totalNumberOfPages = dao.GetTotalNumberOfPages(_isMember);
            // On page 3 of 3 this is false. When the total is 0 it is also false for page 1.
            return _isMember ? (dao.MemberPageNum < totalNumberOfPages) : (dao.NonMemberPageNum < totalNumberOfPages);
        }

        /// <summary>
        /// Get the status of the previous page link - return true if previous page available, false if previous page not available
        /// </summary>
        /// <param name="_isMember">true if updating member box, false if updating non member box</param>
        /// <returns>true if previous page is available, false otherwise</returns>
        private bool IsPreviousPageAvailable(bool _isMember)
        {
            // Page 1 is treated as the first page, so previous is offered only above it.
            return _isMember ? (dao.MemberPageNum > 1) : (dao.NonMemberPageNum > 1);
        }        
        #endregion
    }
}
