/*
 * Creates a MainWindowViewModel as the DataContext and passes it group selections and add and
 * remove button clicks, along with the currently selected group and users.
 */
namespace LINQtoLDAPDemo_WPF
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Linq;
	using LINQtoLDAPDemo_Model;
	
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		MainWindowViewModel vm;

		public MainWindow()
		{
			InitializeComponent();

			vm = new MainWindowViewModel();
			this.DataContext = vm;
		}

		private void cboGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			vm.ReloadViewData((Group)cboGroups.SelectedItem);
		}

		private void btnAdd_Click(object sender, RoutedEventArgs e)
		{
			// The users selected in the non-member list are copied to an array before the group is
			// changed and reloaded.
			vm.AddUsersToGroup((Group)cboGroups.SelectedItem, lbNonMembers.SelectedItems.Cast<User>().ToArray());
		}

		private void btnRemove_Click(object sender, RoutedEventArgs e)
		{
			vm.RemoveUsersFromGroup((Group)cboGroups.SelectedItem, lbMembers.SelectedItems.Cast<User>().ToArray());
		}
	}
}
