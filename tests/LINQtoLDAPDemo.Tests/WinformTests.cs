/*
 * Drives frmGroupMembers through its controls, found by name, the way a user would. Link clicks
 * and the Enter key are raised by calling the controls' protected On methods through reflection.
 * Expected lists and page counts come either from the model's own pages of 10 or from the seeded
 * sizes: Interns has no members, so its 22 non-members make three pages, and Sales has 12 members,
 * so it has two pages of members. Each test that adds or removes members restores the group in a
 * finally block.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LINQtoLDAPDemo_Model;
using LINQtoLDAPDemo_Winform.Views;
using Xunit;

namespace LINQtoLDAPDemo.Tests
{
    /// <summary>
    /// The group members window as Program opens it, driven through its controls.
    /// </summary>
    public class WinformTests
    {
        /// <summary>
        /// Returns a form already on page one of the named group; the caller disposes it.
        /// </summary>
        private static frmGroupMembers Open(string _groupName)
        {
            var form = new frmGroupMembers();
            // Shown first, because the group list is read from the combo box's items only after
            // Show.
            form.Show();
            var groups = Find<ComboBox>(form, "cboGroups");
            // Setting SelectedItem is what loads the chosen group's lists, just as a pick in the
            // combo box does.
            groups.SelectedItem = groups.Items.Cast<Group>().Single(g => g.Name == _groupName);
            return form;
        }

        private static T Find<T>(Form _form, string _name) where T : Control
        {
            // Searching all children finds controls inside containers; Single fails on a missing
            // or repeated name, and the cast fails on a control of another type.
            return (T)_form.Controls.Find(_name, true).Single();
        }

        private static string[] Shown(Form _form, string _listBox)
        {
            // The list boxes hold User objects, compared here by display name.
            return Find<ListBox>(_form, _listBox).Items.Cast<User>().Select(u => u.DisplayName).ToArray();
        }

        private static void Click(Form _form, string _link)
        {
            var link = Find<LinkLabel>(_form, _link);
            // OnLinkClicked is protected, so it is reached by reflection and given the label's
            // first link, as a mouse click would be.
            Raise(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
        }

        private static void Type(Form _form, string _pageBox, string _text)
        {
            var box = Find<TextBox>(_form, _pageBox);
            box.Text = _text;
            // The text is set first and then Enter is raised, which is when the form reads the
            // typed page number.
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        }

        private static void Raise(Control _control, string _method, object _args)
        {
            // NonPublic together with Instance finds the protected On methods; the argument is
            // wrapped in an object array for Invoke.
            _control.GetType().GetMethod(_method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_control, new[] { _args });
        }

        /// <summary>
        /// _isMember picks the member or non-member set of controls; the non-member links are named
        /// lnkPrev and lnkNext.
        /// </summary>
        private static void AssertPage(Form _form, bool _isMember, string _page, string _total, bool _previous, bool _next)
        {
            Assert.Equal(_page, Find<TextBox>(_form, _isMember ? "txtCurrentMemberPage" : "txtCurrentNonMemberPage").Text);
            Assert.Equal(_total, Find<Label>(_form, _isMember ? "lblTotalMemberPages" : "lblTotalNonMemberPages").Text);
            Assert.Equal(_previous, Find<LinkLabel>(_form, _isMember ? "lnkPrevMemberPage" : "lnkPrev").Enabled);
            Assert.Equal(_next, Find<LinkLabel>(_form, _isMember ? "lnkNextMemberPage" : "lnkNext").Enabled);
        }

        [Fact]
        public void Open_ListsGroupsAndShowsPageOneOfTheSelectedGroup()
        {
            using (var form = new frmGroupMembers())
            {
                form.Show();
                var groups = Find<ComboBox>(form, "cboGroups");
                // Sorted, because this test checks only which groups are listed and not their
                // order.
                Assert.Equal(new[] { "Interns", "Managers", "Purchasing", "Sales" }, groups.Items.Cast<Group>().Select(g => g.Name).OrderBy(n => n));
                Group selected = (Group)groups.SelectedItem;
                // Expected values come from the model with the same page size of 10, whichever
                // group the form selects first.
                var memberPages = Group.GetUserPagesByGroupMembershipStatus(selected, 10, true);
                var nonMemberPages = Group.GetUserPagesByGroupMembershipStatus(selected, 10, false);
                Assert.Equal(memberPages[0].Select(u => u.DisplayName), Shown(form, "lbMembers"));
                Assert.Equal(nonMemberPages[0].Select(u => u.DisplayName), Shown(form, "lbNonMembers"));
                // Previous is off on page one, and Next is on only when there is more than one
                // page.
                AssertPage(form, true, "1", memberPages.Count.ToString(), false, memberPages.Count > 1);
                AssertPage(form, false, "1", nonMemberPages.Count.ToString(), false, nonMemberPages.Count > 1);
            }
        }

        [Fact]
        public void PickGroup_ShowsItsListsFromPageOne()
        {
            using (var form = Open("Sales"))
            {
                // Moving to page 2 of Sales first shows that choosing a new group resets to page
                // 1.
                Click(form, "lnkNextMemberPage");
                Find<ComboBox>(form, "cboGroups").SelectedItem = Find<ComboBox>(form, "cboGroups").Items.Cast<Group>().Single(g => g.Name == "Managers");

                Assert.Equal(new[] { "Andrew Fuller", "Hanna Moos", "Maria Anders", "Steven Buchanan" }, Shown(form, "lbMembers"));
                Assert.Equal(10, Shown(form, "lbNonMembers").Length);
                // Managers has 4 members, so they fit on one page.
                AssertPage(form, true, "1", "1", false, false);
                // The other 18 users make two pages of non-members, with 10 on the first.
                AssertPage(form, false, "1", "2", false, true);
            }
        }

        [Fact]
        public void AddSelectedNonMembers_WritesThemToTheGroupAndTheListsFollow()
        {
            using (var form = Open("Interns"))
            {
                var nonMembers = Find<ListBox>(form, "lbNonMembers");
                // Clears any default selection, so exactly the first two non-members are added.
                nonMembers.ClearSelected();
                nonMembers.SetSelected(0, true);
                nonMembers.SetSelected(1, true);
                try
                {
                    Find<Button>(form, "btnAdd").PerformClick();

                    // Interns starts empty, so the first two non-members become its only members.
                    Assert.Equal(new[] { "Ana Trujillo", "Andrew Fuller" }, Shown(form, "lbMembers"));
                    Assert.DoesNotContain("Ana Trujillo", Shown(form, "lbNonMembers"));
                    // Adding 2 of the 22 non-members leaves 20, which is two pages instead of
                    // three.
                    AssertPage(form, false, "1", "2", false, true);
                    Assert.Equal(new[] { "CN=Ana Trujillo,CN=Users,DC=northwind,DC=local", "CN=Andrew Fuller,CN=Users,DC=northwind,DC=local" },
                        ModelAndConsoleTests.GroupNamed("Interns").Members.OrderBy(m => m));
                }
                finally
                {
                    Group interns = ModelAndConsoleTests.GroupNamed("Interns");
                    interns.Members = new string[0];
                    interns.Update();
                }
            }
        }

        [Fact]
        public void RemoveSelectedMembers_OnTheLastPage_WritesTheGroupAndMovesToThePageLeft()
        {
            // Saved before the change, so the finally block can write the original members back.
            string[] salesMembers = ModelAndConsoleTests.GroupNamed("Sales").Members;
            using (var form = Open("Sales"))
            {
                Click(form, "lnkNextMemberPage");
                var members = Find<ListBox>(form, "lbMembers");
                // Sales has 12 members, so page 2 holds just these two.
                Assert.Equal(new[] { "Steven Buchanan", "Yang Wang" }, Shown(form, "lbMembers"));
                members.ClearSelected();
                members.SetSelected(0, true);
                members.SetSelected(1, true);
                try
                {
                    Find<Button>(form, "btnRemove").PerformClick();

                    // Removing both empties page 2, so the form falls back to page 1 of 1.
                    AssertPage(form, true, "1", "1", false, false);
                    // The 10 members left fill that single page.
                    Assert.Equal(10, Shown(form, "lbMembers").Length);
                    Assert.Contains("Steven Buchanan", Shown(form, "lbNonMembers"));
                    // 22 minus 10 members leaves 12 non-members, which is two pages.
                    AssertPage(form, false, "1", "2", false, true);
                    // Every other member is kept, in its original order.
                    Assert.Equal(salesMembers.Where(m => !m.StartsWith("CN=Steven") && !m.StartsWith("CN=Yang")), ModelAndConsoleTests.GroupNamed("Sales").Members);
                }
                finally
                {
                    Group sales = ModelAndConsoleTests.GroupNamed("Sales");
                    sales.Members = salesMembers;
                    sales.Update();
                }
            }
        }

        [Fact]
        public void PageLinks_StepThroughEachListAndStopAtItsEnds()
        {
            using (var form = Open("Interns"))
            {
                // Interns has no members, so its non-member pages hold 10, 10 and 2 of the 22
                // users.
                string[] firstPage = Shown(form, "lbNonMembers");
                Click(form, "lnkNext");
                AssertPage(form, false, "2", "3", true, true);
                // No overlap shows that page 2 is a new set of users and not page 1 again.
                Assert.Empty(firstPage.Intersect(Shown(form, "lbNonMembers")));
                Click(form, "lnkNext");
                AssertPage(form, false, "3", "3", true, false);
                Assert.Equal(2, Shown(form, "lbNonMembers").Length);
                Click(form, "lnkPrev");
                Click(form, "lnkPrev");
                // Two clicks back from page 3 return to page 1 with Previous disabled.
                AssertPage(form, false, "1", "3", false, true);
                Assert.Equal(firstPage, Shown(form, "lbNonMembers"));
            }
            using (var form = Open("Sales"))
            {
                Click(form, "lnkNextMemberPage");
                // Sales has 12 members, so page 2 is the last and Next turns off.
                AssertPage(form, true, "2", "2", true, false);
                Click(form, "lnkPrevMemberPage");
                AssertPage(form, true, "1", "2", false, true);
            }
        }

        [Fact]
        public void TypedPageNumber_ShowsAValidPageAndPutsBackAnyOther()
        {
            using (var form = Open("Interns"))
            {
                // Page 3 exists, so typing it is accepted and Next turns off.
                Type(form, "txtCurrentNonMemberPage", "3");
                AssertPage(form, false, "3", "3", true, false);
                string[] thirdPage = Shown(form, "lbNonMembers");
                // Each is refused: text, a page past the last, a page below one, and a number that
                // is not whole.
                foreach (string refused in new[] { "abc", "4", "0", "2.5" })
                {
                    Type(form, "txtCurrentNonMemberPage", refused);
                    // After a refusal the box shows the kept page 3 again, and the list does not
                    // change.
                    AssertPage(form, false, "3", "3", true, false);
                    Assert.Equal(thirdPage, Shown(form, "lbNonMembers"));
                }
                Type(form, "txtCurrentMemberPage", "2");
                // Interns has no members, so there is only page 1, and typing 2 is put back to 1.
                AssertPage(form, true, "1", "1", false, false);
            }
        }
    }
}
