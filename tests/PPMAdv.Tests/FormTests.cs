/*
 * Runs the main window end to end against a database in the program's data folder, which the
 * constructor and Dispose delete, so every test starts and ends without one. Database creates a
 * fresh environment there under a chosen password. AddProject seeds a project with one old plan
 * and one old status record, so the folder, edit, delete and export features have data to work on.
 * Form1 is started through App.Start, or built directly when a password prompt must be answered. A
 * Dialogs scope answers each modal dialog in turn and collects the message box texts for the
 * checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PPMAdv.Data;
using Xunit;

namespace PPMAdv.Tests
{
	/// <summary>
	/// The main window's jobs, started as Form1.Main starts it, on a database in the program's
	/// folder; dialogs are answered as a user would, the close box standing for the device's (ok).
	/// </summary>
	public class FormTests : IDisposable
	{
		public FormTests()
		{
			// Clearing first means a database left behind by another run cannot change what Form1
			// finds at start.
			App.DeleteDatabase();
		}

		public void Dispose()
		{
			App.DeleteDatabase();
		}

		static DataEngine Database(string password = "")
		{
			DataEngine engine = new DataEngine();
			// Forced creation overwrites whatever an earlier step of the same test left in the
			// folder.
			Assert.True(engine.CreateEnvironment(App.DataFolder, true, password), engine.LastError);
			return engine;
		}

		static Project AddProject(DataEngine engine, string name, string status = "Active")
		{
			Project project = new Project();
			project.ProjectName = name;
			project.ProjectStatus = status;
			project.ProjectStarted = DateTime.Today;
			// The project is due in thirty days, while its plan and status record are ten days
			// old, so an export range near today leaves them out.
			project.ProjectDue = DateTime.Today.AddDays(30);
			project.ProjectDescription = "About " + name;
			project = new ProjectManager(engine).AddNew(project);
			ProjectPlan plan = new ProjectPlan();
			plan.ProjectID = project.ProjectID;
			plan.ProjectPlanDate = DateTime.Today.AddDays(-10);
			plan.ProjectPlanDescription = "Old plan";
			new ProjectPlanManager(engine).AddNew(plan);
			ProjectStatusRecord record = new ProjectStatusRecord();
			record.ProjectID = project.ProjectID;
			record.ProjectStatusRecordDate = DateTime.Today.AddDays(-10);
			record.ProjectStatusRecordDescription = "Old status";
			new ProjectStatusRecordManager(engine).AddNew(record);
			return project;
		}

		static TreeNode Folder(Form1 form, string status)
		{
			// Single fails the test if the status folder is missing or appears more than once
			// among the root nodes.
			return App.Tree(form).Nodes.Cast<TreeNode>().Single(n => n.Text == status);
		}

		static string[] Names(TreeNode folder)
		{
			return folder.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
		}

		/// <summary>Opens a folder and selects its first project, as a tap on the tree does.</summary>
		static void SelectFirstProject(Form1 form, string status)
		{
			TreeNode folder = Folder(form, status);
			// The folder is expanded first, as a tap would do, so its project nodes are present
			// before the first one is selected.
			folder.Expand();
			App.Tree(form).SelectedNode = folder.Nodes[0];
		}

		static Project[] Projects(DataEngine engine)
		{
			return new ProjectManager(engine).GetAllProjects(ProjectManager.enumProjectSort.NameAsc);
		}

		[Fact]
		public void StartShowsTheMainWindowWithItsFolders()
		{
			using (Form1 form = App.Start())
			{
				Assert.Equal("PPM Advanced", form.Text);
				// The root nodes are the four status folders in a fixed order.
				Assert.Equal(new[] { "Active", "On Hold", "Completed", "Cancelled" }, App.Tree(form).Nodes.Cast<TreeNode>().Select(n => n.Text));
			}
		}

		[Fact]
		public void DatabaseIsCreatedPackedAndAsksForItsPassword()
		{
			using (Form1 form = App.Start())
			{
				Assert.NotNull(form.currentDatabase);
				for (int i = 0; i < 6; i++) Assert.True(File.Exists(Path.Combine(App.DataFolder, "D" + i)));
			}

			// More than 100 KB of deleted records is packed away when the database is opened.
			DataEngine engine = Database();
			ProjectManager projects = new ProjectManager(engine);
			// Four deleted 30000-character descriptions leave more than 100 KB of unused space in
			// D1.
			for (int i = 0; i < 4; i++)
			{
				Project project = new Project();
				project.ProjectDescription = new string('x', 30000);
				projects.Delete(projects.AddNew(project).ProjectID);
			}
			using (Form1 form = App.Start())
			{
				Assert.NotNull(form.currentDatabase);
				// Start packs D1 down to zero length, because every record in it was deleted.
				Assert.Equal(0, new FileInfo(Path.Combine(App.DataFolder, "D1")).Length);
			}

			// Recreating the database with a password makes Form1 ask for it when it opens the
			// database.
			Database("password12");
			using (Form1 form = new Form1())
			{
				Dialogs dialogs = new Dialogs(Dialogs.Ok<frmGetPassword>(d => d.txtPassword.Text = "password13"), Dialogs.Reply(DialogResult.OK));
				// Reading currentDatabase is what brings up the prompt here; a refused password
				// leaves it null and shows the message.
				using (dialogs) Assert.Null(form.currentDatabase);
				Assert.Equal(new[] { "Invalid password" }, dialogs.Messages);
				// A later read asks again, and the right password gives an open database.
				using (new Dialogs(Dialogs.Ok<frmGetPassword>(d => d.txtPassword.Text = "password12"))) Assert.NotNull(form.currentDatabase);
			}
		}

		[Fact]
		public void FolderListsItsProjectsSortedWithLongNamesCut()
		{
			DataEngine engine = Database();
			// A name of 40 characters or more is shown as its first 40 and an ellipsis, while a
			// 39-character name is shown whole.
			foreach (string name in new[] { "Zeta", new string('M', 40), "Alpha", new string('N', 39) }) AddProject(engine, name);
			AddProject(engine, "Held", "On Hold");
			using (Form1 form = App.Start())
			{
				Folder(form, "Active").Expand();
				// Sorted by name: Alpha, the M name, the N name, then Zeta.
				Assert.Equal(new[] { "Alpha", new string('M', 40) + "...", new string('N', 39), "Zeta" }, Names(Folder(form, "Active")));
				Assert.Equal(new[] { "Held" }, Names(Folder(form, "On Hold")));
				Assert.Empty(Names(Folder(form, "Cancelled")));
			}
		}

		[Fact]
		public void NewProjectAsksForEachEmptyFieldThenSavesIt()
		{
			Database();
			using (Form1 form = App.Start())
			{
				string preselected = null;
				// Selecting the On Hold folder first makes the dialog open with that status
				// already chosen.
				App.Tree(form).SelectedNode = Folder(form, "On Hold");
				// Each step fills in one more field and is followed by an OK for the message box;
				// the description step reads the name typed earlier, so the values carry over each
				// time the dialog reappears, and the fourth step clears the status to raise its
				// message.
				Dialogs dialogs = new Dialogs(
					Dialogs.Ok<frmNewProject>(d => preselected = d.cboProjectStatus.Text),
					Dialogs.Reply(DialogResult.OK),
					Dialogs.Ok<frmNewProject>(d => d.txtProjectName.Text = "Garden"),
					Dialogs.Reply(DialogResult.OK),
					Dialogs.Ok<frmNewProject>(d => d.txtProjectDescription.Text = d.txtProjectName.Text + " shed"),
					Dialogs.Reply(DialogResult.OK),
					Dialogs.Ok<frmNewProject>(d => { d.txtProjectPlanDescription.Text = "Buy wood"; d.cboProjectStatus.SelectedIndex = -1; }),
					Dialogs.Reply(DialogResult.OK),
					Dialogs.Ok<frmNewProject>(d => d.cboProjectStatus.SelectedIndex = 1));
				using (dialogs) Priv.Click(form, "miNewProject_Click");

				Assert.Equal("On Hold", preselected);
				// The messages follow the order of the checks: name, description, plan, then
				// status.
				Assert.Equal(new[] { "Please specify project name", "Please specify project description", "Please specify project plan", "Please specify project status" }, dialogs.Messages);
				Assert.Equal("Garden", App.Tree(form).SelectedNode.Text);
				// The new node is selected under the folder for its status.
				Assert.Equal("On Hold", App.Tree(form).SelectedNode.Parent.Text);
				Project saved = Projects(form.currentDatabase).Single();
				Assert.Equal("Garden shed", saved.ProjectDescription);
				Assert.Equal("On Hold", saved.ProjectStatus);
				Assert.Equal("Buy wood", new ProjectPlanManager(form.currentDatabase).GetAllProjectPlans(saved.ProjectID).Single().ProjectPlanDescription);

				// Cancel saves nothing.
				using (new Dialogs(f => Priv.Click(f, "miCancel_Click"))) Priv.Click(form, "miAddProject_Click");
				Assert.Single(Projects(form.currentDatabase));
			}
		}

		[Fact]
		public void EditedDetailsAreSavedAndAStatusChangeMovesTheNode()
		{
			AddProject(Database(), "Beta");
			using (Form1 form = App.Start())
			{
				SelectFirstProject(form, "Active");
				Dialogs dialogs = new Dialogs(
					Dialogs.Ok<frmEditProject>(d => d.txtProjectName.Text = ""),
					Dialogs.Reply(DialogResult.OK),
					Dialogs.Ok<frmEditProject>(d => { d.txtProjectName.Text = "Gamma"; d.cboProjectStatus.Text = "Completed"; }));
				using (dialogs) Priv.Click(form, "miEditProject_Click");
				Assert.Equal(new[] { "Project name cannot be empty" }, dialogs.Messages);
				Assert.Equal("Gamma", App.Tree(form).SelectedNode.Text);
				// The status change moves the node into the Completed folder and leaves Active
				// empty.
				Assert.Equal("Completed", App.Tree(form).SelectedNode.Parent.Text);
				Assert.Empty(Names(Folder(form, "Active")));

				string longName = new string('L', 45);
				using (new Dialogs(Dialogs.Ok<frmEditProject>(d => d.txtProjectName.Text = longName))) Priv.Click(form, "miEditProject_Click");
				// The tree shows the first 40 characters and an ellipsis, while the database keeps
				// all 45.
				Assert.Equal(new string('L', 40) + "...", App.Tree(form).SelectedNode.Text);
				Project saved = Projects(form.currentDatabase).Single();
				Assert.Equal(longName, saved.ProjectName);
				Assert.Equal("Completed", saved.ProjectStatus);

				// The status box offers only the four folders; a typed status stays out of the database.
				using (new Dialogs(Dialogs.Ok<frmEditProject>(d => d.cboProjectStatus.Text = "Paused"))) Priv.Click(form, "miEditProject_Click");
				// Paused is not among the listed statuses, so both the stored status and the
				// node's folder stay Completed.
				Assert.Equal("Completed", Projects(form.currentDatabase).Single().ProjectStatus);
				Assert.Equal("Completed", App.Tree(form).SelectedNode.Parent.Text);
			}
		}

		[Fact]
		public void DeleteRemovesTheProjectAfterYes()
		{
			DataEngine engine = Database();
			Project doomed = AddProject(engine, "Doomed");
			ProjectWorkingTime time = new ProjectWorkingTime();
			time.ProjectID = doomed.ProjectID;
			time.ProjectWorkingTimeHours = 7m;
			new ProjectWorkingTimeManager(engine).AddNew(time);
			ProjectRevenueExpense cost = new ProjectRevenueExpense();
			cost.ProjectID = doomed.ProjectID;
			cost.ProjectRevenueExpenseValue = 999m;
			new ProjectRevenueExpenseManager(engine).AddNew(cost);
			using (Form1 form = App.Start())
			{
				SelectFirstProject(form, "Active");
				// Answering No leaves the project in place.
				using (new Dialogs(Dialogs.Reply(DialogResult.No))) Priv.Click(form, "miDeleteProject_Click");
				Assert.Single(Projects(form.currentDatabase));

				using (new Dialogs(Dialogs.Reply(DialogResult.Yes))) Priv.Click(form, "miDeleteProject_Click");
				Assert.Empty(Names(Folder(form, "Active")));
				Assert.Empty(Projects(form.currentDatabase));
				// The plan, status record, working time and money record of project 0 all go with
				// it.
				Assert.Empty(new ProjectPlanManager(form.currentDatabase).GetAllProjectPlans(0));
				Assert.Empty(new ProjectStatusRecordManager(form.currentDatabase).GetAllProjectStatusRecords(0));
				Assert.Empty(new ProjectWorkingTimeManager(form.currentDatabase).GetAllProjectWorkingTimes(0));
				Assert.Empty(new ProjectRevenueExpenseManager(form.currentDatabase).GetAllProjectRevenueExpenses(0));
			}
		}

		[Fact]
		public void ExportWritesTheChosenSectionsInsideTheDateRange()
		{
			DataEngine engine = Database();
			Project project = AddProject(engine, "Exported");
			ProjectPlan plan = new ProjectPlan();
			plan.ProjectID = project.ProjectID;
			plan.ProjectPlanDate = DateTime.Today.AddDays(-1);
			plan.ProjectPlanDescription = "Recent plan";
			new ProjectPlanManager(engine).AddNew(plan);
			string file = Path.Combine(Path.GetTempPath(), "ppm-export-" + Guid.NewGuid().ToString("N") + ".csv");
			try
			{
				using (Form1 form = App.Start())
				{
					// The Export item is fetched so its Enabled state can be checked after each
					// popup.
					MenuItem export = Priv.Get<MenuItem>(form, "miExportProject");
					App.Tree(form).SelectedNode = Folder(form, "Active");
					// With a folder selected the popup disables Export; with a project selected it
					// enables it.
					Priv.Click(form, "cmenuAddEditDeleteProject_Popup");
					Assert.False(export.Enabled);
					SelectFirstProject(form, "Active");
					Priv.Click(form, "cmenuAddEditDeleteProject_Popup");
					Assert.True(export.Enabled);
					Dialogs dialogs = new Dialogs(
						Dialogs.Ok<frmExport>(d =>
						{
							d.chkProjectTime.Checked = false;
							d.chkProjectRevenueExpense.Checked = false;
							d.dtpStartDate.Value = DateTime.Today.AddDays(-5);
							d.dtpEndDate.Value = DateTime.Today.AddDays(1);
						}),
						App.SaveAs(Priv.Get<SaveFileDialog>(form, "dlgSaveFile"), file));
					using (dialogs) Priv.Click(form, "miExportProject_Click");
				}
				string csv = File.ReadAllText(file);
				// Rows are quoted label and value pairs separated by commas and ended by a bare
				// newline, starting with the name and then the description.
				Assert.StartsWith("\"Project Name:\",\"Exported\"\n\"Description:\",\"About Exported\"\n", csv);
				Assert.Contains("\"Project Plans:\"", csv);
				Assert.Contains("\"Date:\",\"" + DateTime.Today.AddDays(-1).ToString("d") + "\"\n\"Desciption:\",\"Recent plan\"", csv);
				Assert.DoesNotContain("Old plan", csv);
				// The status section heading is written even though its only record lies outside
				// the range.
				Assert.Contains("\"Project Status Changes:\"", csv);
				Assert.DoesNotContain("Old status", csv);
				Assert.DoesNotContain("Project Working Time:", csv);
				Assert.DoesNotContain("Project Revenue/Expenses:", csv);
			}
			finally
			{
				// The export file sits outside the data folder, so it is deleted here even if an
				// assertion fails.
				File.Delete(file);
			}
		}

		[Fact]
		public void ChangePasswordNeedsTwoMatchingEntriesOfEightToSixteen()
		{
			Database();
			using (Form1 form = App.Start())
			{
				// Three tries: entries that differ, matching entries under eight characters, then
				// a valid pair; each one shows exactly one message.
				foreach (string[] entries in new[] { new[] { "password1", "password2" }, new[] { "short", "short" }, new[] { "password1", "password1" } })
				{
					Dialogs dialogs = new Dialogs(
						Dialogs.Ok<frmGetPassword>(d => d.txtPassword.Text = entries[0]),
						Dialogs.Ok<frmGetPassword>(d => d.txtPassword.Text = entries[1]),
						Dialogs.Reply(DialogResult.OK));
					using (dialogs) Priv.Click(form, "miToolsChangePassword_Click");
					Assert.Single(dialogs.Messages);
				}
				// Only the last try took effect, so the empty password no longer opens the data
				// folder.
				Assert.False(new DataEngine().OpenEnvironment(App.DataFolder, ""));
				using (Form1 next = new Form1())
				using (new Dialogs(Dialogs.Ok<frmGetPassword>(d => d.txtPassword.Text = "password1"))) Assert.NotNull(next.currentDatabase);

				// Cancelling the first prompt ends the change, and the message reports that
				// nothing changed.
				Dialogs cancelled = new Dialogs(f => Priv.Click(f, "miCancel_Click"), Dialogs.Reply(DialogResult.OK));
				using (cancelled) Priv.Click(form, "miToolsChangePassword_Click");
				Assert.Equal(new[] { "Password has not been changed" }, cancelled.Messages);
			}
		}

		[Fact]
		public void ResetDatabaseMakesAnEmptyOneWithEmptyPassword()
		{
			AddProject(Database(), "Lost");
			using (Form1 form = App.Start())
			{
				// The password is changed first, so the reset can be seen bringing back the empty
				// password.
				Assert.True(form.currentDatabase.ChangePassword("password12"));
				// Yes confirms the reset and OK dismisses the message that follows.
				using (new Dialogs(Dialogs.Reply(DialogResult.Yes), Dialogs.Reply(DialogResult.OK))) Priv.Click(form, "miToolsResetDatabase_Click");
				Assert.Empty(Names(Folder(form, "Active")));
				DataEngine engine = new DataEngine();
				Assert.True(engine.OpenEnvironment(App.DataFolder, ""), engine.LastError);
				Assert.Empty(Projects(engine));
			}
		}

		[DllImport("libc")]
		static extern int dup(int fd);

		[DllImport("libc")]
		static extern int dup2(int fd, int fd2);

		[Fact]
		public void HelpContentsStartsTheHelpViewerOnTheMainContents()
		{
			// The coredll stand-in reports the launch on the process's standard error.
			string log = Path.GetTempFileName();
			using (Form1 form = App.Start())
			using (FileStream stream = new FileStream(log, FileMode.Create))
			{
				// Standard error, descriptor 2, is saved with dup and pointed at the log file with
				// dup2, so whatever the handler writes there lands in the file.
				int saved = dup(2);
				dup2((int)stream.SafeFileHandle.DangerousGetHandle(), 2);
				try
				{
					Priv.Click(form, "miHelpContents_Click");
				}
				finally
				{
					// Descriptor 2 is restored in finally, so a failing click still hands standard
					// error back to the process.
					dup2(saved, 2);
				}
			}
			// The log holds a single line naming the launched help program and the help file with
			// its Main_Contents anchor.
			Assert.Equal(@"CreateProcess: \Windows\peghelp.exe \Windows\Sunrise3PPMAdv.htm#Main_Contents", File.ReadAllText(log).Trim());
			File.Delete(log);
			// The help file in the data folder must hold that anchor, so the launched link has a
			// target.
			Assert.Contains("<a name=\"Main_Contents\">", File.ReadAllText(Path.Combine(App.DataFolder, "Sunrise3PPMAdv.htm")));
		}

		[Fact]
		public void InputPanelGivesTheShorterLayout()
		{
			using (Form1 form = App.Start())
			{
				Microsoft.WindowsCE.Forms.InputPanel panel = Priv.Get<Microsoft.WindowsCE.Forms.InputPanel>(form, "inputPanel");
				// With the input panel shown the tree is 192 pixels high; with it hidden, 272.
				panel.Enabled = true;
				Assert.Equal(192, App.Tree(form).Height);
				panel.Enabled = false;
				Assert.Equal(272, App.Tree(form).Height);
			}
			using (frmEditProject form = new frmEditProject(Database(), 0))
			{
				// The edit form follows the same rule for its tab control, here opened on a fresh
				// database with project ID 0.
				Priv.Get<Microsoft.WindowsCE.Forms.InputPanel>(form, "mainInputPanel").Enabled = true;
				Assert.Equal(192, Priv.Get<TabControl>(form, "tabControl1").Height);
			}
		}
	}
}
