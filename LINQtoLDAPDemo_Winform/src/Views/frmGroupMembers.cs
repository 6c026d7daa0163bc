/*
 * Shows one group's non-members and members in two multi-select list boxes, each with its own page
 * links and page box, and hands every user action to a presenter built in the constructor with a
 * NorthwindDAO. The public methods only write values into controls or read the selected group. The
 * handlers pass on either the selected users or a page request that names the list.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LINQtoLDAPDemo_Model;
using LINQtoLDAPDemo_Winform.Models;
using LINQtoLDAPDemo_Winform.Presenters;

namespace LINQtoLDAPDemo_Winform.Views
{
    /// <summary>
    /// Manage Group Members View: GroupMembersPresenter fills it, and it hands each user action to the presenter.
    /// </summary>
    public partial class frmGroupMembers : Form
    {
        private GroupMembersPresenter presenter;

        #region Constructor
        public frmGroupMembers()
        {
            InitializeComponent();
            presenter = new GroupMembersPresenter(this, new NorthwindDAO());
            // Attached only now, since binding the groups while the presenter loads selects the first one.
            this.cboGroups.SelectedIndexChanged += new System.EventHandler(this.cboGroups_SelectedIndexChanged);
        }
        #endregion

        #region Presenter Calls
        public void SetGroupsBindingSource(Group[] _groups)
        {
            cboGroups.DataSource = _groups;
        }

        public Group GetSelectedGroup()
        {
            // Returns null when no group is selected, since casting null to a class does not
            // throw.
            return (Group)cboGroups.SelectedItem;
        }

        public void SetNonMembersBindingSource(User[] _users)
        {
            // No DisplayMember is set, so each user is listed by its ToString text.
            lbNonMembers.DataSource = _users;
        }

        public void SetMembersBindingSource(User[] _users)
        {
            lbMembers.DataSource = _users;
        }

        public void SetNonMembersPageNumber(int _pageNumber)
        {
            // The box stays editable, and the KeyDown handlers read back whatever the user types
            // into it.
            txtCurrentNonMemberPage.Text = _pageNumber.ToString();
        }

        public void SetMembersPageNumber(int _pageNumber)
        {
            txtCurrentMemberPage.Text = _pageNumber.ToString();
        }

        public void SetTotalNumberOfNonMemberPages(int _totalPages)
        {
            lblTotalNonMemberPages.Text = _totalPages.ToString();
        }

        public void SetTotalNumberOfMemberPages(int _totalPages)
        {
            lblTotalMemberPages.Text = _totalPages.ToString();
        }

        /// <summary>
        /// Enables the next and previous page links of the member or non member box.
        /// </summary>
        public void SetPageLinksBindingSource(bool _isMember, bool _nextPageAvailable, bool _previousPageAvailable)
        {
            (_isMember ? lnkNextMemberPage : lnkNext).Enabled = _nextPageAvailable;
            (_isMember ? lnkPrevMemberPage : lnkPrev).Enabled = _previousPageAvailable;
        }
        #endregion

        #region Event Handlers
        private void cboGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            presenter.ChangeGroup();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The list allows extended multi-selection, so several users can be added at once; an
            // empty selection passes an empty array.
            presenter.AddUsersToGroup(GetSelectedGroup(), lbNonMembers.SelectedItems.Cast<User>().ToArray());
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            presenter.RemoveUsersFromGroup(GetSelectedGroup(), lbMembers.SelectedItems.Cast<User>().ToArray());
        }

        private void lnkPrev_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The first argument is true for the ">" links and false for the "<" links; the second
            // is true only for the links under the member list.
            presenter.ChangePageNumber(false, false);
        }

        private void lnkNext_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.ChangePageNumber(true, false);
        }

        private void lnkPrevMemberPage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.ChangePageNumber(false, true);
        }

        private void lnkNextMemberPage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.ChangePageNumber(true, true);
        }

        private void txtCurrentNonMemberPage_KeyDown(object sender, KeyEventArgs e)
        {
            // Other keys just edit the box; on Enter the raw text goes to the presenter unparsed,
            // so it may not be a number.
            if (e.KeyCode == Keys.Enter)
                presenter.ChangePageNumber(txtCurrentNonMemberPage.Text, false);
        }

        private void txtCurrentMemberPage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                presenter.ChangePageNumber(txtCurrentMemberPage.Text, true);
        }
        #endregion
    }
}
