/*
 * Checks what MainWindow does by calling the view model its controls are bound to, without opening
 * the window. ReloadViewData fills page one of the member and non-member lists for a group, the
 * page commands move between pages of 10, and the page number setters refuse values outside the
 * range. Load returns the Group from the view model's own list, so later calls receive the same
 * instance. Tests that write members empty Interns again in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using LINQtoLDAPDemo_Model;
using LINQtoLDAPDemo_WPF;
using Xunit;

namespace LINQtoLDAPDemo.Tests
{
    /// <summary>
    /// MainWindow's jobs, run through the view model that its controls are bound to.
    /// </summary>
    public class WpfViewModelTests
    {
        /// <summary>
        /// The view model fills Groups when it is created; Single fails if the name is missing or
        /// repeated.
        /// </summary>
        private static MainWindowViewModel Load(string _groupName, out Group _group)
        {
            var viewModel = new MainWindowViewModel();
            _group = viewModel.Groups.Single(g => g.Name == _groupName);
            viewModel.ReloadViewData(_group);
            return viewModel;
        }

        /// <summary>
        /// Display names let the user lists be compared by value.
        /// </summary>
        private static string[] Names(User[] _users)
        {
            return _users.Select(u => u.DisplayName).ToArray();
        }

        [Fact]
        public void ReloadViewData_ShowsPageOneOfBothListsWithTheirTotals()
        {
            Group sales;
            var viewModel = Load("Sales", out sales);

            // Sales has 12 members: 10 on page one out of two pages.
            Assert.Equal(10, viewModel.Members.Length);
            Assert.Equal("Andrew Fuller", viewModel.Members[0].DisplayName);
            // The other 10 users fit on one page of non-members.
            Assert.Equal(10, viewModel.NonMembers.Length);
            Assert.Equal(2, viewModel.TotalMemberPages);
            Assert.Equal(1, viewModel.TotalNonMemberPages);
            Assert.Equal(1, viewModel.MemberPageNum);
        }

        [Fact]
        public void AddThenRemoveUsers_ChangeTheGroupInTheDirectoryAndTheLists()
        {
            Group interns;
            var viewModel = Load("Interns", out interns);
            // Interns is empty, so these are the first two of its 22 non-members.
            User[] added = viewModel.NonMembers.Take(2).ToArray();
            try
            {
                viewModel.AddUsersToGroup(interns, added);
                Assert.Equal(Names(added), Names(viewModel.Members));
                Assert.Empty(Names(viewModel.NonMembers).Intersect(Names(added)));
                // The directory is read again and compared by distinguished name, in the order the
                // users were added.
                Assert.Equal(added.Select(u => u.DistinguishedName), ModelAndConsoleTests.GroupNamed("Interns").Members);

                // Removes only the first added user, so the second must stay a member.
                viewModel.RemoveUsersFromGroup(interns, added[0]);
                Assert.Equal(new[] { added[1].DisplayName }, Names(viewModel.Members));
                Assert.Contains(added[0].DisplayName, Names(viewModel.NonMembers));
                Assert.Equal(new[] { added[1].DistinguishedName }, ModelAndConsoleTests.GroupNamed("Interns").Members);
            }
            finally
            {
                // Runs even after a failed assertion, using the Group instance returned by Load.
                interns.Members = new string[0];
                interns.Update();
            }
        }

        [Fact]
        public void PageCommands_MoveThePageAndAreDisabledPastEitherEnd()
        {
            Group interns;
            var viewModel = Load("Interns", out interns);
            string[] firstPage = Names(viewModel.NonMembers);
            // Previous cannot run on page one.
            Assert.False(viewModel.PreviousNonMemberPageCommand.CanExecute(null));

            viewModel.NextNonMemberPageCommand.Execute(null);
            Assert.Equal(2, viewModel.NonMemberPageNum);
            Assert.Empty(firstPage.Intersect(Names(viewModel.NonMembers)));
            viewModel.NextNonMemberPageCommand.Execute(null);
            // Page 3 holds the last 2 of the 22 non-members, so Next cannot run from here.
            Assert.Equal(2, viewModel.NonMembers.Length);
            Assert.False(viewModel.NextNonMemberPageCommand.CanExecute(null));
            viewModel.PreviousNonMemberPageCommand.Execute(null);
            viewModel.PreviousNonMemberPageCommand.Execute(null);
            // Two steps back return exactly the first page.
            Assert.Equal(firstPage, Names(viewModel.NonMembers));

            Group sales;
            viewModel = Load("Sales", out sales);
            Assert.False(viewModel.PreviousMemberPageCommand.CanExecute(null));
            viewModel.NextMemberPageCommand.Execute(null);
            // Page 2 of the 12 Sales members holds just these two.
            Assert.Equal(new[] { "Steven Buchanan", "Yang Wang" }, Names(viewModel.Members));
            Assert.False(viewModel.NextMemberPageCommand.CanExecute(null));
            viewModel.PreviousMemberPageCommand.Execute(null);
            Assert.Equal(1, viewModel.MemberPageNum);
            Assert.Equal(10, viewModel.Members.Length);
        }

        [Fact]
        public void PageNumberOutOfRange_IsRefusedAndTheKeptPageIsRaisedAgain()
        {
            Group interns;
            var viewModel = Load("Interns", out interns);
            // Page 3 is the last valid non-member page for Interns.
            viewModel.NonMemberPageNum = 3;
            string[] thirdPage = Names(viewModel.NonMembers);
            var raised = new List<string>();
            // The handler is attached only after setup, so it records just the three refused sets
            // below.
            viewModel.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            // Four is past the three pages, and 0 is below the first page.
            viewModel.NonMemberPageNum = 4;
            viewModel.NonMemberPageNum = 0;
            // Interns has no members, so member page 2 is also out of range.
            viewModel.MemberPageNum = 2;

            Assert.Equal(3, viewModel.NonMemberPageNum);
            Assert.Equal(thirdPage, Names(viewModel.NonMembers));
            Assert.Equal(1, viewModel.MemberPageNum);
            // Each refused set raises its own property once, so a bound control shows the kept
            // page again.
            Assert.Equal(new[] { "NonMemberPageNum", "NonMemberPageNum", "MemberPageNum" }, raised);
        }
    }
}
