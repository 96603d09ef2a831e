/*
 * Drives the Edit Project form directly, with no message loop, against a fresh database holding
 * one project with one plan. Private handlers and controls are reached by name through Priv, text
 * is set as a user would type it, and confirmation boxes are answered through Dialogs, which also
 * records the messages shown. Every panel follows the same cycle: a button handler opens it,
 * form.Close commits it and returns to the tabs, and miCancel_Click leaves without saving. The
 * checks read the labels on screen and, where values are converted, the rows in the database.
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
	/// The Edit Project form's tabs and panels, as Form1.EditProject opens it; a panel is
	/// confirmed by the close box (the device's ok), which saves it and keeps the form open.
	/// </summary>
	public class EditProjectTests : IDisposable
	{
		/// <summary>
		/// Each test instance gets its own temporary folder and database, because xUnit builds a
		/// new instance for every test.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "ppm" + Guid.NewGuid().ToString("N"));
		readonly DataEngine engine = new DataEngine();
		readonly frmEditProject form;

		public EditProjectTests()
		{
			Directory.CreateDirectory(dir);
			Assert.True(engine.CreateEnvironment(dir, true, ""), engine.LastError);
			Project project = new Project();
			project.ProjectName = "Edited";
			project.ProjectStatus = "Active";
			new ProjectManager(engine).AddNew(project);
			// The project starts with one plan and no status records, which the first assertions
			// of the plan and status tests rely on.
			ProjectPlan plan = new ProjectPlan();
			plan.ProjectID = project.ProjectID;
			plan.ProjectPlanDate = DateTime.Today.AddDays(-1);
			plan.ProjectPlanDescription = "First plan";
			new ProjectPlanManager(engine).AddNew(plan);
			form = new frmEditProject(engine, project.ProjectID);
			// Show makes the form and its controls visible, so the Visible checks on panels and
			// buttons answer as they would on screen.
			form.Show();
		}

		public void Dispose()
		{
			form.Dispose();
			Directory.Delete(dir, true);
		}

		T Control<T>(string name)
		{
			// Every control lookup goes through here, so each name string in the tests must match
			// the form's field name exactly.
			return Priv.Get<T>(form, name);
		}

		string Text(string name)
		{
			return Control<Control>(name).Text;
		}

		void SetText(string name, string text)
		{
			Control<Control>(name).Text = text;
		}

		/// <summary>Clicks a button whose handler asks for confirmation, and answers it.</summary>
		void ClickAndAnswer(string handler, DialogResult answer)
		{
			// The Dialogs scope gives the confirmation box raised inside the handler the chosen
			// answer, and it ends with the using block.
			using (new Dialogs(Dialogs.Reply(answer))) Priv.Click(form, handler);
		}

		[Fact]
		public void PlansAreAddedBrowsedEditedAndDeleted()
		{
			// Adding a plan opens the item panel, and Close commits it: the form stays undisposed,
			// the tabs come back and the new plan becomes revision 2 of 2.
			Priv.Click(form, "cmdProjectPlanAdd_Click");
			SetText("txtItemDescription", "Second plan");
			form.Close();
			Assert.False(form.IsDisposed);
			Assert.True(Control<TabControl>("tabControl1").Visible);
			Assert.Equal("Revision 2 of 2", Text("lblProjectPlanRevision"));
			Assert.Equal("Second plan", Text("txtProjectPlanDescription"));

			Priv.Click(form, "cmdProjectPlanPrev_Click");
			Assert.Equal("First plan", Text("txtProjectPlanDescription"));
			// On the first revision the Prev button is hidden, since there is nothing before it.
			Assert.False(Control<Button>("cmdProjectPlanPrev").Visible);
			Priv.Click(form, "cmdProjectPlanEdit_Click");
			SetText("txtItemDescription", "First plan, revised");
			form.Close();
			Assert.Equal("Revision 1 of 2", Text("lblProjectPlanRevision"));
			Assert.Equal("First plan, revised", Text("txtProjectPlanDescription"));

			// Cancel leaves the panel without saving.
			Priv.Click(form, "cmdProjectPlanEdit_Click");
			SetText("txtItemDescription", "Dropped");
			// Cancel goes through the menu handler, because Close would commit the panel.
			Priv.Click(form, "miCancel_Click");
			Assert.Equal("First plan, revised", Text("txtProjectPlanDescription"));

			// Answering Cancel to the delete question keeps both revisions.
			ClickAndAnswer("cmdProjectPlanDelete_Click", DialogResult.Cancel);
			Assert.Equal("Revision 1 of 2", Text("lblProjectPlanRevision"));
			ClickAndAnswer("cmdProjectPlanDelete_Click", DialogResult.Yes);
			Assert.Equal("Revision 1 of 1", Text("lblProjectPlanRevision"));
			// Deleting revision 1 leaves the second plan, now shown as revision 1 of 1.
			Assert.Equal("Second plan", Text("txtProjectPlanDescription"));
			ClickAndAnswer("cmdProjectPlanDelete_Click", DialogResult.Yes);
			Assert.Equal("No project plans", Text("lblProjectPlanRevision"));
			// With no plans left the Edit button is hidden.
			Assert.False(Control<Button>("cmdProjectPlanEdit").Visible);
		}

		[Fact]
		public void StatusRecordsAreAddedBrowsedEditedAndDeleted()
		{
			Assert.Equal("No status records", Text("lblProjectStatusRecordRevision"));
			foreach (string description in new[] { "Started", "Halfway" })
			{
				// Status records use the same txtItemDescription panel as plans, so setting the
				// text and closing commits each one.
				Priv.Click(form, "cmdProjectStatusRecordAdd_Click");
				SetText("txtItemDescription", description);
				form.Close();
			}
			Assert.Equal("Revision 2 of 2", Text("lblProjectStatusRecordRevision"));
			Priv.Click(form, "cmdProjectStatusRecordPrev_Click");
			// Prev and then Next come back to the last record, which checks browsing in both
			// directions.
			Priv.Click(form, "cmdProjectStatusRecordNext_Click");
			Assert.Equal("Halfway", Text("txtProjectStatusRecordDescription"));

			Priv.Click(form, "cmdProjectStatusRecordEdit_Click");
			SetText("txtItemDescription", "Almost done");
			form.Close();
			Assert.Equal("Almost done", Text("txtProjectStatusRecordDescription"));
			// No keeps the record; only Yes deletes it, leaving one of two.
			ClickAndAnswer("cmdProjectStatusRecordDelete_Click", DialogResult.No);
			ClickAndAnswer("cmdProjectStatusRecordDelete_Click", DialogResult.Yes);
			Assert.Equal("Revision 1 of 1", Text("lblProjectStatusRecordRevision"));
		}

		[Fact]
		public void WorkingTimeRefusesABadNumberAndKeepsThePanel()
		{
			Priv.Click(form, "cmdProjectWorkingTimeAdd_Click");
			SetText("txtProjectWorkingTimeValueEditable", "two");
			// The Dialogs object is kept in a variable so its recorded Messages can be read after
			// the using block ends.
			Dialogs dialogs = new Dialogs(Dialogs.Reply(DialogResult.OK));
			using (dialogs) form.Close();
			Assert.Equal(new[] { "Please enter valid number" }, dialogs.Messages);
			// After a refused number the panel stays open with the typed text kept, and nothing is
			// written.
			Assert.True(Control<Panel>("pnlTime").Visible);
			Assert.Equal("two", Text("txtProjectWorkingTimeValueEditable"));
			// Project ID 0 is the only project, since the first project added gets ID 0.
			Assert.Empty(new ProjectWorkingTimeManager(engine).GetAllProjectWorkingTimes(0));

			SetText("txtProjectWorkingTimeValueEditable", "2.5");
			SetText("txtProjectWorkingTimeDescriptionEditable", "Digging");
			form.Close();
			Assert.False(Control<Panel>("pnlTime").Visible);
			Assert.Equal("Record 1 of 1", Text("lblProjectWorkingTimeCounter"));
			Assert.Equal("2.5", Text("txtProjectWorkingTimeValue"));

			Priv.Click(form, "cmdProjectWorkingTimeEdit_Click");
			SetText("txtProjectWorkingTimeValueEditable", "3");
			form.Close();
			// Edit overwrites the single record in place rather than adding a second one.
			Assert.Equal(3m, new ProjectWorkingTimeManager(engine).GetAllProjectWorkingTimes(0).Single().ProjectWorkingTimeHours);
			ClickAndAnswer("cmdProjectWorkingTimeDelete_Click", DialogResult.Yes);
			// Deleting the last record changes the counter to its empty text.
			Assert.Equal("No records found", Text("lblProjectWorkingTimeCounter"));
		}

		[Fact]
		public void ExpensesAreStoredNegativeAndBadAmountsRefused()
		{
			Priv.Click(form, "cmdProjectRevenueExpenseAdd_Click");
			ComboBox type = Control<ComboBox>("cboRevenueExpenseTypeEditable");
			// The type box must end at or before the amount box begins, so the two never overlap.
			Assert.True(type.Right <= Control<Control>("txtProjectRevenueExpensesValueEditable").Left);
			// With Expense chosen the typed 25.50 is stored as -25.50, while the view shows the
			// unsigned amount under an Expense header.
			type.Text = "Expense";
			SetText("txtProjectRevenueExpensesValueEditable", "25.50");
			form.Close();
			Assert.Equal(-25.50m, new ProjectRevenueExpenseManager(engine).GetAllProjectRevenueExpenses(0).Single().ProjectRevenueExpenseValue);
			Assert.Equal("Expense:", Text("lblProjectRevenueExpenseHeader"));
			Assert.Equal("25.50", Text("txtProjectRevenueExpenseValue"));

			Priv.Click(form, "cmdProjectRevenueExpenseEdit_Click");
			// Edit sets the type box from the stored sign: the negative value selects index 1,
			// Expense.
			Assert.Equal(1, type.SelectedIndex);
			// The text 1,2,x does not parse, so Close shows the message and the money panel stays
			// open.
			SetText("txtProjectRevenueExpensesValueEditable", "1,2,x");
			Dialogs dialogs = new Dialogs(Dialogs.Reply(DialogResult.OK));
			using (dialogs) form.Close();
			Assert.Equal(new[] { "Please enter valid number" }, dialogs.Messages);
			Assert.True(Control<Panel>("pnlMoney").Visible);
			// Index 0 is Revenue, so 40 is stored as a positive amount.
			type.SelectedIndex = 0;
			SetText("txtProjectRevenueExpensesValueEditable", "40");
			form.Close();
			Assert.Equal(40m, new ProjectRevenueExpenseManager(engine).GetAllProjectRevenueExpenses(0).Single().ProjectRevenueExpenseValue);
			Assert.Equal("Revenue:", Text("lblProjectRevenueExpenseHeader"));

			ClickAndAnswer("cmdProjectRevenueExpenseDelete_Click", DialogResult.Yes);
			Assert.Empty(new ProjectRevenueExpenseManager(engine).GetAllProjectRevenueExpenses(0));
		}

		[Fact]
		public void TotalsCoverTheDateRangeOrAllRecords()
		{
			DateTime earlier = DateTime.Today.AddDays(-10);
			// Each entry holds a date, hours and a signed amount: ten days back with 2 hours and a
			// 40 expense, then today with 3 hours and 100 revenue.
			foreach (object[] entry in new[] { new object[] { earlier, 2m, -40m }, new object[] { DateTime.Today, 3m, 100m } })
			{
				Priv.Click(form, "cmdProjectWorkingTimeAdd_Click");
				Control<PPMAdv.Utils.DateTimePicker>("dtpProjectWorkingTimeDate").Value = (DateTime)entry[0];
				SetText("txtProjectWorkingTimeValueEditable", entry[1].ToString());
				form.Close();
				Priv.Click(form, "cmdProjectRevenueExpenseAdd_Click");
				Control<PPMAdv.Utils.DateTimePicker>("dtpProjectRevenuesExpencesDate").Value = (DateTime)entry[0];
				SetText("txtProjectRevenueExpensesValueEditable", entry[2].ToString());
				form.Close();
			}

			Priv.Click(form, "cmdCalculateTotals_Click");
			Assert.True(Control<Panel>("pnlTotals").Visible);
			// The default range holds only today's records: 3 hours, 100 revenue, no expense, net
			// 100.
			Assert.Equal(new[] { "3 hrs.", "$100", "$0", "$100" }, Totals());
			Control<PPMAdv.Utils.DateTimePicker>("dtpStartDate").Value = earlier;
			Control<PPMAdv.Utils.DateTimePicker>("dtpEndDate").Value = earlier;
			// With both ends on the earlier day only the first entry counts: 2 hours and a 40
			// expense, with the negative net shown in parentheses.
			Assert.Equal(new[] { "2 hrs.", "$0", "$40", " ( $40 ) " }, Totals());
			Control<CheckBox>("chkAllRecords").Checked = true;
			// Setting Checked in code does not raise Click, so the handler is called to recompute
			// over all records: 5 hours, 100 in, 40 out, net 60.
			Priv.Click(form, "chkAllRecords_Click");
			Assert.Equal(new[] { "5 hrs.", "$100", "$40", "$60" }, Totals());
			// Close on the totals panel returns to the tabs.
			form.Close();
			Assert.True(Control<TabControl>("tabControl1").Visible);
		}

		string[] Totals()
		{
			// The order matches the expected arrays: time, revenue, expense, then net.
			return new[] { "lblProjectTimeTotal", "lblProjectRevenuesTotal", "lblProjectExpensesTotal", "lblProjectNetTotal" }.Select(Text).ToArray();
		}

		// The stand-in coredll's own call, to start from an empty clipboard.
		[DllImport("libcoredll.so")]
		static extern bool EmptyClipboard();

		[Fact]
		public void EditMenuCutsCopiesPastesAndInsertsTheDate()
		{
			// The clipboard is emptied first, so Paste starts disabled whatever an earlier test
			// copied.
			EmptyClipboard();
			ContextMenu menu = Control<ContextMenu>("cmenuEdit");
			form.txtProjectName.Text = "Hello";
			// The GotFocus handlers choose which text box the edit menu acts on; they are called
			// by hand because no real focus change takes place.
			Priv.Click(form, "txtProjectName_GotFocus");
			Priv.Click(form, "cmenuEdit_Popup");
			// Item 2 is Paste, and it is disabled while the clipboard is empty.
			Assert.False(menu.MenuItems[2].Enabled);

			// Copy and Cut with nothing selected take the whole text.
			form.txtProjectName.SelectionLength = 0;
			Priv.Click(form, "miCopy_Click");
			Priv.Click(form, "cmenuEdit_Popup");
			Assert.True(menu.MenuItems[2].Enabled);
			form.txtProjectDescription.Text = "[]";
			Priv.Click(form, "txtProjectDescription_GotFocus");
			// The caret sits between the brackets with nothing selected, so Paste inserts there
			// and gives [Hello].
			form.txtProjectDescription.Select(1, 0);
			Priv.Click(form, "miPaste_Click");
			Assert.Equal("[Hello]", form.txtProjectDescription.Text);

			// Cut with no selection takes the whole description, which empties the box and leaves
			// [Hello] on the clipboard.
			Priv.Click(form, "miCut_Click");
			Assert.Equal("", form.txtProjectDescription.Text);
			Priv.Click(form, "txtProjectName_GotFocus");
			// Selecting all five characters of Hello makes Paste replace them with [Hello].
			form.txtProjectName.Select(0, 5);
			Priv.Click(form, "miPaste_Click");
			Assert.Equal("[Hello]", form.txtProjectName.Text);

			// Start 1, length 5 covers Hello inside the brackets; Insert Date replaces it with
			// today's short date and leaves the caret just after it.
			form.txtProjectName.Select(1, 5);
			Priv.Click(form, "miInsertDate_Click");
			string today = DateTime.Today.ToString("d");
			Assert.Equal("[" + today + "]", form.txtProjectName.Text);
			Assert.Equal(1 + today.Length, form.txtProjectName.SelectionStart);
		}
	}
}
