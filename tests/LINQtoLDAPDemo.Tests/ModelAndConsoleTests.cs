/*
 * Checks the model and the console pool example against a directory seeded with 22 users, some
 * under managers and some in groups. Each test reads from the directory, and the tests that write
 * group membership put it back in a finally block. GroupNamed reads the groups again on every
 * call, so an assertion sees what was written to the directory rather than the object that was
 * changed. The assembly attribute runs the tests one at a time, so a test never sees another one's
 * changes half done.
 */
using System;
using System.Diagnostics;
using System.Linq;
using LINQtoLDAPDemo_Model;
using Xunit;

// The tests share one directory, so they run one at a time and put back what they change.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LINQtoLDAPDemo.Tests
{
    public class ModelAndConsoleTests
    {
        /// <summary>
        /// The number of users the directory is seeded with; the page test splits it into 10, 10
        /// and 2 with a page size of 10.
        /// </summary>
        internal const int SeededUsers = 22;

        internal static Group GroupNamed(string _name)
        {
            // Single fails the test here if the name is missing or held by more than one group.
            return Group.GetAllGroups().Single(g => g.Name == _name);
        }

        [Fact]
        public void ConsoleExample_RefusesLookupsWhileThePoolIsHeld_ThenListsEmployees()
        {
            // Standard input is redirected so that the test can answer the program's prompt.
            var start = new ProcessStartInfo("mono", "LINQtoLDAPDemo_ConnectionPoolExample.exe")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (var program = Process.Start(start))
            {
                // The newline is written before ReadToEnd, so the program is not left waiting on
                // input while the test waits for it to finish its output.
                program.StandardInput.WriteLine();
                // Blank lines are dropped, so the first six entries are exactly the three manager
                // lines and the line after each one.
                string[] lines = program.StandardOutput.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                // Fails if the program has not exited within 30 seconds of its output ending.
                Assert.True(program.WaitForExit(30000));

                // Sorted, because the assertions below sort the manager lines before comparing and
                // do not fix the order the program prints them in.
                string[] managers = { "Andrew Fuller:", "Hanna Moos:", "Maria Anders:" };
                // First pass: each manager, then the pool's refusal, and nobody under them.
                Assert.Equal(managers, lines.Take(6).Where((l, i) => i % 2 == 0).OrderBy(l => l));
                // The odd lines, 1, 3 and 5, must carry the message that ConnectionFactory.Take
                // throws when every connection is in use.
                Assert.All(lines.Take(6).Where((l, i) => i % 2 == 1), l => Assert.Contains("pool is exhausted", l));
                // Second pass: each manager with up to 5 employees; Andrew Fuller has 6.
                string[] secondPass = lines.Skip(6).ToArray();
                // A line ending in a colon is a manager header, and a line starting with a tab is
                // one employee under it.
                Assert.Equal(managers, secondPass.Where(l => l.EndsWith(":")).OrderBy(l => l));
                // Skips to Andrew Fuller's header, steps past it, and counts the tab lines up to
                // the next header, so six employees cut to five gives 5.
                Assert.Equal(5, secondPass.SkipWhile(l => l != "Andrew Fuller:").Skip(1).TakeWhile(l => l.StartsWith("\t")).Count());
                Assert.Contains("\tNancy Davolio", secondPass);
                Assert.Equal("Press any key to continue...", lines.Last());
            }
        }

        [Fact]
        public void GetAllUsers_ReadsEverySeededUserWithTheMappedAttributes()
        {
            User[] users = User.GetAllUsers();

            Assert.Equal(SeededUsers, users.Length);
            // Employee 1 is read back with every mapped attribute checked, including the manager's
            // distinguished name.
            User nancy = users.Single(u => u.EmployeeID == 1);
            Assert.Equal("Nancy Davolio", nancy.DisplayName);
            Assert.Equal("CN=Nancy Davolio,CN=Users,DC=northwind,DC=local", nancy.DistinguishedName);
            Assert.Equal("CN=Andrew Fuller,CN=Users,DC=northwind,DC=local", nancy.Manager);
            Assert.Equal("Ms.", nancy.TitleOfCourtesy);
            Assert.Equal("(206) 555-9857", nancy.HomePhone);
            // A CN other than first and last name is kept as the directory holds it.
            Assert.Equal("CN=Pat Simpson,CN=Users,DC=northwind,DC=local", users.Single(u => u.EmployeeID == 20).DistinguishedName);
        }

        [Fact]
        public void GetAllUsers_PageTest_SplitsAllUsersIntoPagesOfTheSizeAsked()
        {
            var pages = User.GetAllUsers_PageTest(10);

            // With 22 users and pages of 10, the pages hold 10, 10 and 2, and only the last has no
            // next page.
            Assert.Equal(new[] { 10, 10, 2 }, pages.Select(p => p.Count()));
            Assert.Equal(new[] { true, true, false }, pages.Select(p => p.HasNextPage));
            // Twenty-two distinct names across all pages shows that no user is repeated or dropped
            // between pages.
            Assert.Equal(SeededUsers, pages.SelectMany(p => p).Select(u => u.DistinguishedName).Distinct().Count());
        }

        [Fact]
        public void GroupUpdate_WritesMembersThatGetAllGroupsReadsBack()
        {
            Group interns = GroupNamed("Interns");
            // Interns is seeded empty, which the cleanup below restores.
            Assert.Empty(interns.Members);
            string nancy = "CN=Nancy Davolio,CN=Users,DC=northwind,DC=local";
            try
            {
                interns.Members = new[] { nancy };
                interns.Update();
                // The group is read again, so the members come from the directory and not from the
                // edited object.
                Assert.Equal(new[] { nancy }, GroupNamed("Interns").Members);
            }
            finally
            {
                // Runs even when an assertion fails, so the tests that follow see Interns empty.
                interns.Members = new string[0];
                interns.Update();
            }
            Assert.Empty(GroupNamed("Interns").Members);
            // Updating the members leaves the seeded description unchanged.
            Assert.Equal("New staff", GroupNamed("Interns").Description);
        }
    }
}
