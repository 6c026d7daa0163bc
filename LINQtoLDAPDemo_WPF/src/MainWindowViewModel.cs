/*
 * Holds paged lists of a chosen group's members and non-members, and changes that membership.
 * ReloadViewData fetches both page sets through LoadUsers, which also pulls page numbers back into
 * range. UpdateView then publishes the current page of each set to NonMembers and Members. The
 * page-number setters ignore out-of-range values and otherwise refresh the view. Add and remove
 * rewrite the group's member DNs, save the group and reload.
 */
namespace LINQtoLDAPDemo_WPF
{
	using System;
	using System.Linq;

	using System.ComponentModel;
	using System.Windows.Input;

	using LINQtoLDAPDemo_Model;
	using LinqToLdap.Collections;


	public class MainWindowViewModel : INotifyPropertyChanged
	{
		int _nonMemberPageNum, _memberPageNum, _totalNonMemberPages, _totalMemberPages;
		User[] _nonMembers, _members;

		/// <summary>
		/// One page per element, so page number n is at index n minus one; for example, page 3 is
		/// element 2.
		/// </summary>
		ILdapPage<User>[] nonMemberPages;
		ILdapPage<User>[] memberPages;

		int minPageNum = 1;
		int pageSize = 10;

		public ICommand ChangeGroupCommand { get; private set; }
		public ICommand PreviousNonMemberPageCommand { get; private set; }
		public ICommand PreviousMemberPageCommand { get; private set; }
		public ICommand NextNonMemberPageCommand { get; private set; }
		public ICommand NextMemberPageCommand { get; private set; }

		public Group[] Groups { get; set; }

		public User[] NonMembers
		{
			get { return _nonMembers; }
			set
			{
				_nonMembers = value;
				OnPropertyChanged("NonMembers");
			}
		}
		public User[] Members
		{
			get { return _members; }
			set
			{
				_members = value;
				OnPropertyChanged("Members");
			}
		}
		public int NonMemberPageNum { get {return _nonMemberPageNum;}
			set {
				// A value outside one to TotalNonMemberPages is ignored, but the change is still
				// announced so bindings read back the kept value.
				if(value >= minPageNum && value <= TotalNonMemberPages)
				{
					_nonMemberPageNum = value;
					UpdateView();
				}
				OnPropertyChanged("NonMemberPageNum");
			}
		}
		public int MemberPageNum { get {return _memberPageNum;}
			set {
				if(value >= minPageNum && value <= TotalMemberPages)
				{
					_memberPageNum = value;
					UpdateView();
				}
				OnPropertyChanged("MemberPageNum");
			}
		}
		public int TotalNonMemberPages { get {return _totalNonMemberPages;}
			set {
				_totalNonMemberPages = value;
				OnPropertyChanged("TotalNonMemberPages");
			}
		}
		public int TotalMemberPages { get {return _totalMemberPages;}
			set {
				_totalMemberPages = value;
				OnPropertyChanged("TotalMemberPages");
			}
		}


		public MainWindowViewModel()
		{
			Groups = Group.GetAllGroups();

			// Totals start at one so the setters below accept page one; with zero they would
			// reject it. Their UpdateView shows empty lists because no pages are loaded yet.
			TotalNonMemberPages = 1;
			TotalMemberPages = 1;
			NonMemberPageNum = minPageNum;
			MemberPageNum = minPageNum;

			ChangeGroupCommand = new GalaSoft.MvvmLight.Command.RelayCommand<Group>(ReloadViewData);
			PreviousNonMemberPageCommand = new GalaSoft.MvvmLight.Command.RelayCommand(LoadPreviousNonMemberPage, () => NonMemberPageNum > minPageNum);
			NextNonMemberPageCommand = new GalaSoft.MvvmLight.Command.RelayCommand(LoadNextNonMemberPage, () => NonMemberPageNum < TotalNonMemberPages);
			PreviousMemberPageCommand = new GalaSoft.MvvmLight.Command.RelayCommand(LoadPreviousMemberPage, () => MemberPageNum > minPageNum);
			NextMemberPageCommand = new GalaSoft.MvvmLight.Command.RelayCommand(LoadNextMemberPage, () => MemberPageNum < TotalMemberPages);
		}

		public void ReloadViewData(Group _group)
		{
			LoadUsers(_group);
			UpdateView();
		}

		public void AddUsersToGroup(Group _group, params User[] _users)
		{
			var userDNs = _users.Select(u => u.DistinguishedName).ToArray();
			// Union drops duplicates, so adding a user who is already a member still leaves one
			// copy of the DN.
			_group.Members = _group.Members.Union(userDNs).ToArray();
			_group.Update();
			ReloadViewData(_group);
		}

		public void RemoveUsersFromGroup(Group _group, params User[] _users)
		{
			var userDNs = _users.Select(u => u.DistinguishedName).ToArray();
			// Keeps each member DN that is not among the selected users; selected users who were
			// not members have no effect.
			_group.Members = _group.Members.Where(m => !userDNs.Contains(m)).ToArray();
			_group.Update();
			ReloadViewData(_group);
		}


		#region Collection notification API
		public event PropertyChangedEventHandler PropertyChanged;
		public void OnPropertyChanged(string name)
		{
			// Copying the handler first means a subscriber leaving between the null check and the
			// call cannot leave a null delegate to invoke.
			PropertyChangedEventHandler ph = PropertyChanged;

			if(ph != null)
				ph(this, new PropertyChangedEventArgs(name));
		}
		#endregion


		#region Load Operations
		private void LoadPreviousNonMemberPage()
		{
			NonMemberPageNum -= 1;

			NonMembers = nonMemberPages[NonMemberPageNum-1].ToArray();
		}

		private void LoadNextNonMemberPage()
		{
			NonMemberPageNum += 1;

			NonMembers = nonMemberPages[NonMemberPageNum-1].ToArray();
		}

		private void LoadPreviousMemberPage()
		{
			MemberPageNum -= 1;
			Members = memberPages[MemberPageNum-1].ToArray();
		}
		private void LoadNextMemberPage()
		{
			MemberPageNum += 1;
			Members = memberPages[MemberPageNum-1].ToArray();
		}


		private void LoadUsers(Group _group)
		{
			nonMemberPages = Group.GetUserPagesByGroupMembershipStatus(_group, pageSize, false).ToArray();
			memberPages = Group.GetUserPagesByGroupMembershipStatus(_group, pageSize, true).ToArray();

			TotalNonMemberPages = nonMemberPages.Count();
			TotalMemberPages = memberPages.Count();

			// Writes the field directly, skipping the setter's check and UpdateView, because
			// ReloadViewData refreshes afterwards. For example, on page 4 with 2 non-member pages
			// now, the number becomes 2; with 0 pages it becomes 1.
			if(_nonMemberPageNum > TotalNonMemberPages)
			{
				_nonMemberPageNum = Math.Max(TotalNonMemberPages, minPageNum);
				OnPropertyChanged("NonMemberPageNum");
			}
			if(_memberPageNum > TotalMemberPages)
			{
				_memberPageNum = Math.Max(TotalMemberPages, minPageNum);
				OnPropertyChanged("MemberPageNum");
			}
		}

		private void UpdateView()
		{
			User[] nonMembers, members;
			// Before any group is loaded, the page arrays are null, so both lists are shown empty.
			if(nonMemberPages != null && memberPages != null)
			{
				nonMembers = nonMemberPages[NonMemberPageNum-1].ToArray();
				members = memberPages[MemberPageNum-1].ToArray();
			}
			else
			{
				nonMembers = new User[0];
				members = new User[0];
			}
			NonMembers = nonMembers;
			Members = members;
		}
		#endregion
	}
}
