/*
 * Edits one project on a small Windows CE form. Five tabs show the project's details, plans,
 * status records, working time and revenue/expense records. Four full-size panels stacked over the
 * tab control act as in-form dialogs for adding or editing a record and for viewing totals. The
 * constructor loads each record list from its manager into an array and points a per-list index at
 * the last element, or at -1 when the list is empty; the Refresh methods redraw a tab from its
 * array and index. An integer state set by ChangePseudoModalDialogState decides which panel is
 * visible, and the Closing handler reads that state to save the panel's input, reload the array
 * and cancel the close so the tabs come back. The shared edit context menu acts on whichever text
 * box last took focus, and totals are summed from the loaded arrays over a date range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using PPMAdv.Utils;
using PPMAdv.Data;
using Clipboard = PPMAdv.Utils.Clipboard;

namespace PPMAdv
{
	/// <summary>
	/// Project edit form.
	/// </summary>
	public class frmEditProject : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label4;
		public System.Windows.Forms.TextBox txtProjectName;
		public System.Windows.Forms.ComboBox cboProjectStatus;
		private System.Windows.Forms.Label lblDueOnPlaceholder;
		private System.Windows.Forms.MainMenu menuMain;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.TabPage tabPage3;
		public PPMAdv.Utils.DateTimePicker dtpProjectDue;
		public PPMAdv.Utils.DateTimePicker dtpProjectPlanStatusCreationDate;
		public PPMAdv.Utils.DateTimePicker dtpProjectWorkingTimeDate;
		public PPMAdv.Utils.DateTimePicker dtpProjectRevenuesExpencesDate;
		/// <summary>
		/// Data engine passed in by the caller; the constructor hands it to each of the four record
		/// managers.
		/// </summary>
		private DataEngine currentDatabase;
		/// <summary>
		/// Project whose records every manager query loads and every new record is attached to.
		/// </summary>
		private int currentProjectID;
		/// <summary>
		/// In-memory copy of this project's plans. After every add, edit or delete it is replaced
		/// by a fresh query, so the tab and the index work on stored data rather than on local
		/// edits.
		/// </summary>
		private ProjectPlan[] allProjectPlans;
		/// <summary>
		/// Status records for this project, kept and reloaded the same way as the plans.
		/// </summary>
		private ProjectStatusRecord[] allProjectStatusRecords;
		/// <summary>
		/// Working time records for this project; CalculateTotals sums their hours from this array.
		/// </summary>
		private ProjectWorkingTime[] allProjectWorkingTime;
		/// <summary>
		/// Revenue/expense records for this project. The add and edit paths store an expense as a
		/// negative value, so the sign of each value tells the two kinds apart.
		/// </summary>
		private ProjectRevenueExpense[] allProjectRevenueExpense;
		public System.Windows.Forms.TextBox txtProjectDescription;
		private System.Windows.Forms.ContextMenu cmenuEdit;
		private System.Windows.Forms.MenuItem miCut;
		private System.Windows.Forms.MenuItem miCopy;
		private System.Windows.Forms.MenuItem miPaste;
		private System.Windows.Forms.Button cmdProjectPlanPrev;
		private System.Windows.Forms.Button cmdProjectPlanNext;
		private System.Windows.Forms.Label lblProjectPlanRevision;
		private System.Windows.Forms.Label lblProjectPlanDate;
		private System.Windows.Forms.TextBox txtProjectPlanDescription;
		private System.Windows.Forms.Button cmdProjectPlanAdd;
		private System.Windows.Forms.Button cmdProjectPlanEdit;
		private System.Windows.Forms.Button cmdProjectPlanDelete;
		private System.Windows.Forms.MenuItem miInsertDate;
		private System.Windows.Forms.Button cmdProjectStatusRecordPrev;
		private System.Windows.Forms.Button cmdProjectStatusRecordNext;
		private System.Windows.Forms.Label lblProjectStatusRecordRevision;
		private System.Windows.Forms.Label lblProjectStatusRecordDate;
		private System.Windows.Forms.TextBox txtProjectStatusRecordDescription;
		private System.Windows.Forms.Button cmdProjectStatusRecordAdd;
		private System.Windows.Forms.Button cmdProjectStatusRecordEdit;
		private System.Windows.Forms.Button cmdProjectStatusRecordDelete;
		/// <summary>
		/// One manager per record kind, each built on the same data engine; they do every load,
		/// add, update and delete this form performs.
		/// </summary>
		private ProjectPlanManager projectPlanManager;
		private ProjectStatusRecordManager projectStatusRecordManager;
		private ProjectWorkingTimeManager projectWorkingTimeManager;
		private ProjectRevenueExpenseManager projectRevenueExpenseManager;
		/// <summary>
		/// Position of the record shown on each tab. It runs from 0 to the array length minus one,
		/// or is -1 when the array is empty, and every Refresh method and edit state depends on
		/// that range.
		/// </summary>
		private int currentProjectPlanIndex;
		private int currentProjectStatusRecordIndex;
		private int currentProjectWorkingTimeIndex;
		private int currentProjectRevenueExpenseIndex;
		private System.Windows.Forms.MenuItem menuItem1;
		/// <summary>
		/// Which view is up: 0 is the tab view, 1 to 8 are add/edit pairs for plans, status
		/// records, working time and revenue/expense, and 9 is totals. frmEditProject_Closing
		/// switches on it to decide what to save.
		/// </summary>
		private int pseudoModalDialogState;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.Button cmdProjectRevenueExpensePrev;
		private System.Windows.Forms.Button cmdProjectRevenueExpenseNext;
		private System.Windows.Forms.Label lblProjectRevenueExpenseCounter;
		private System.Windows.Forms.Label lblProjectRevenueExpenseDate;
		private System.Windows.Forms.Label lblProjectRevenueExpenseHeader;
		private System.Windows.Forms.TextBox txtProjectRevenueExpenseDescription;
		private System.Windows.Forms.Button cmdProjectWorkingTimeDelete;
		private System.Windows.Forms.Button cmdProjectWorkingTimeEdit;
		private System.Windows.Forms.Button cmdProjectWorkingTimeAdd;
		private System.Windows.Forms.TextBox txtProjectWorkingTimeDescription;
		private System.Windows.Forms.Label lblProjectWorkingTimeDate;
		private System.Windows.Forms.Label lblProjectWorkingTimeCounter;
		private System.Windows.Forms.Button cmdProjectWorkingTimeNext;
		private System.Windows.Forms.Button cmdProjectWorkingTimePrev;
		private System.Windows.Forms.Button cmdProjectRevenueExpenseDelete;
		private System.Windows.Forms.Button cmdProjectRevenueExpenseEdit;
		private System.Windows.Forms.Button cmdProjectRevenueExpenseAdd;
		private System.Windows.Forms.Panel pnlPlanStatus;
		private System.Windows.Forms.TextBox txtItemDescription;
		private System.Windows.Forms.Label lblNewItemDescription;
		private System.Windows.Forms.Panel pnlTime;
		private System.Windows.Forms.Panel pnlMoney;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox cboRevenueExpenseTypeEditable;
		private System.Windows.Forms.TextBox txtProjectRevenueExpensesValueEditable;
		private System.Windows.Forms.TextBox txtProjectRevenueExpensesDescriptionEditable;
		private System.Windows.Forms.TextBox txtProjectWorkingTimeDescriptionEditable;
		private System.Windows.Forms.TextBox txtProjectWorkingTimeValueEditable;
		private System.Windows.Forms.Label lblProjectRevenueExpensesLabel;
		private System.Windows.Forms.Label lblProjectWorkingTimeHeader;
		private System.Windows.Forms.Label lblProjectWorkingTimeLabel;
		private System.Windows.Forms.Button cmdCalculateTotals;
		private System.Windows.Forms.TextBox txtProjectWorkingTimeValue;
		private System.Windows.Forms.TextBox txtProjectRevenueExpenseValue;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblProjectPlanStatusCreationDatePlaceholder;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label lblProjectWorkingTimeDatePlaceholder;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label lblProjectRevenueExpensesDatePlaceholder;
		private System.Windows.Forms.Panel pnlTotals;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label lblEndDatePlaceholder;
		private System.Windows.Forms.Label lblStartDatePlaceholder;
		// Context menu for edit operations will try to manipulate this control.
		private int ContextMenuSourceControl;
		private PPMAdv.Utils.DateTimePicker dtpStartDate;
		private System.Windows.Forms.CheckBox chkAllRecords;
		private System.Windows.Forms.Label lblEndDateTotals;
		private System.Windows.Forms.Label lblStartDateTotals;
		/// <summary>
		/// Soft input panel; its Enabled changes drive the layout switch in InputPanelChanged.
		/// </summary>
		private Microsoft.WindowsCE.Forms.InputPanel mainInputPanel;
		private System.Windows.Forms.TextBox lblProjectTimeTotal;
		private System.Windows.Forms.TextBox lblProjectRevenuesTotal;
		private System.Windows.Forms.TextBox lblProjectExpensesTotal;
		private System.Windows.Forms.TextBox lblProjectNetTotal;
		private PPMAdv.Utils.DateTimePicker dtpEndDate;

		/// <summary>
		/// Initializes new form.
		/// </summary>
		public frmEditProject(DataEngine de, int projectID)
		{
			// Must come first, because every control that the following lines bind, fill or hide
			// is created here.
			InitializeComponent();

			// Bind self events.
			this.Closing += new System.ComponentModel.CancelEventHandler(frmEditProject_Closing);
			// The GotFocus handlers bound below only record which text box the shared context menu
			// should act on.
			this.cmenuEdit.Popup += new System.EventHandler(this.cmenuEdit_Popup);
			this.txtProjectName.GotFocus += new System.EventHandler(this.txtProjectName_GotFocus);
			this.txtProjectDescription.GotFocus += new System.EventHandler(this.txtProjectDescription_GotFocus);
			this.txtProjectPlanDescription.GotFocus += new System.EventHandler(this.txtProjectPlanDescription_GotFocus);
			this.txtProjectStatusRecordDescription.GotFocus += new System.EventHandler(this.txtProjectStatusRecordDescription_GotFocus);
			this.txtItemDescription.GotFocus += new System.EventHandler(this.txtItemDescription_GotFocus);
			this.txtProjectWorkingTimeValue.GotFocus += new System.EventHandler(this.txtProjectWorkingTimeValue_GotFocus);
			this.txtProjectWorkingTimeDescription.GotFocus += new System.EventHandler(this.txtProjectWorkingTimeDescription_GotFocus);
			this.txtProjectWorkingTimeValueEditable.GotFocus += new System.EventHandler(this.txtProjectWorkingTimeValueEditable_GotFocus);
			this.txtProjectWorkingTimeDescriptionEditable.GotFocus += new System.EventHandler(this.txtProjectWorkingTimeDescriptionEditable_GotFocus);
			this.txtProjectRevenueExpenseValue.GotFocus += new System.EventHandler(this.txtProjectRevenueExpenseValue_GotFocus);
			this.txtProjectRevenueExpenseDescription.GotFocus += new System.EventHandler(this.txtProjectRevenueExpenseDescription_GotFocus);
			this.txtProjectRevenueExpensesValueEditable.GotFocus += new System.EventHandler(this.txtProjectRevenueExpensesValueEditable_GotFocus);
			this.txtProjectRevenueExpensesDescriptionEditable.GotFocus += new System.EventHandler(this.txtProjectRevenueExpensesDescriptionEditable_GotFocus);
			
			// Initialize "pseudo" modal dialog.
			this.ChangePseudoModalDialogState(0);

			// Inialize project database object.
			this.currentDatabase = de;

			// Load current project ID
			this.currentProjectID = projectID;

			// Initialize project plan manager.
			this.projectPlanManager = new ProjectPlanManager(this.currentDatabase);

			// Load all project plans.
			this.allProjectPlans = projectPlanManager.GetAllProjectPlans(this.currentProjectID);
			// The tab starts on the last record returned by the manager. With three plans the
			// index is 2, the label reads "Revision 3 of 3" and Next is hidden. An empty list
			// gives -1, which RefreshProjectPlansTab shows as "No project plans".
			if (this.allProjectPlans.Length > 0)
			{
				this.currentProjectPlanIndex = this.allProjectPlans.Length - 1;
			}
			else
			{
				this.currentProjectPlanIndex = -1;
			}
			// Refresh controls on Project Plans tab.
			this.RefreshProjectPlansTab();


			// Initialize project status record manager.
			this.projectStatusRecordManager = new ProjectStatusRecordManager(this.currentDatabase);
			
			// Load all project status records.
			this.allProjectStatusRecords = projectStatusRecordManager.GetAllProjectStatusRecords(this.currentProjectID);
			// Same rule for status records: start on the last record, or -1 when there are none.
			if (this.allProjectStatusRecords.Length > 0)
			{
				this.currentProjectStatusRecordIndex = this.allProjectStatusRecords.Length - 1;
			}
			else
			{
				this.currentProjectStatusRecordIndex = -1;
			}
			// Refresh controls on Project Status Records tab.
			this.RefreshProjectStatusRecordsTab();


			// Initialize project working time manager.
			this.projectWorkingTimeManager = new ProjectWorkingTimeManager(this.currentDatabase);

			// Load all project working time records.
			this.allProjectWorkingTime = projectWorkingTimeManager.GetAllProjectWorkingTimes(this.currentProjectID);
			// Same rule for working time records.
			if (this.allProjectWorkingTime.Length > 0)
			{
				this.currentProjectWorkingTimeIndex = this.allProjectWorkingTime.Length - 1;
			}
			else
			{
				this.currentProjectWorkingTimeIndex = -1;
			}
			// Refresh controls on Project Working Time tab.
			this.RefreshProjectWorkingTimeTab();


			// Initialize project revenue expense manager.
			this.projectRevenueExpenseManager = new ProjectRevenueExpenseManager(this.currentDatabase);

			// Load all project revenue/expense records.
			this.allProjectRevenueExpense = projectRevenueExpenseManager.GetAllProjectRevenueExpenses(this.currentProjectID);
			// Same rule for revenue/expense records.
			if (this.allProjectRevenueExpense.Length > 0)
			{
				this.currentProjectRevenueExpenseIndex = this.allProjectRevenueExpense.Length - 1;
			}
			else
			{
				this.currentProjectRevenueExpenseIndex = -1;
			}
			// Refresh controls on Project Revenue/Expense tab.
			this.RefreshProjectRevenueExpenseTab();

			
			//
			// Dinamically add new custom controls
			//

			// "Due on:" date time picker.
			this.dtpProjectDue = new PPMAdv.Utils.DateTimePicker();
			// InitializeComponent only places a label here. The custom picker takes the label's
			// position and size, joins the same parent, and the label is removed so the two do not
			// overlap.
			this.dtpProjectDue.Location = this.lblDueOnPlaceholder.Location;
			this.dtpProjectDue.Size = this.lblDueOnPlaceholder.Size;
			this.dtpProjectDue.Format = PPMAdv.Utils.DateTimePickerFormat.Short;
			this.dtpProjectDue.Value = DateTime.Today;
			this.lblDueOnPlaceholder.Parent.Controls.Add(this.dtpProjectDue);
			this.lblDueOnPlaceholder.Parent.Controls.Remove(this.lblDueOnPlaceholder);


			// "Plan and Status creation date:" date time picker.
			this.dtpProjectPlanStatusCreationDate = new PPMAdv.Utils.DateTimePicker();
			// This one picker serves both the plan and the status-record panels.
			// ChangePseudoModalDialogState fills it from the chosen record or sets it to today.
			this.dtpProjectPlanStatusCreationDate.Location = this.lblProjectPlanStatusCreationDatePlaceholder.Location;
			this.dtpProjectPlanStatusCreationDate.Size = this.lblProjectPlanStatusCreationDatePlaceholder.Size;
			this.dtpProjectPlanStatusCreationDate.Format = PPMAdv.Utils.DateTimePickerFormat.Short;
			this.dtpProjectPlanStatusCreationDate.Value = DateTime.Today;
			this.lblProjectPlanStatusCreationDatePlaceholder.Parent.Controls.Add(this.dtpProjectPlanStatusCreationDate);
			this.lblProjectPlanStatusCreationDatePlaceholder.Parent.Controls.Remove(this.lblProjectPlanStatusCreationDatePlaceholder);


			// "Date:" date time picker on "Working Time" data dialog.
			this.dtpProjectWorkingTimeDate = new PPMAdv.Utils.DateTimePicker();
			// Date picker on the working time panel, placed over its placeholder the same way.
			this.dtpProjectWorkingTimeDate.Location = this.lblProjectWorkingTimeDatePlaceholder.Location;
			this.dtpProjectWorkingTimeDate.Size = this.lblProjectWorkingTimeDatePlaceholder.Size;
			this.dtpProjectWorkingTimeDate.Format = PPMAdv.Utils.DateTimePickerFormat.Short;
			this.dtpProjectWorkingTimeDate.Value = DateTime.Today;
			this.lblProjectWorkingTimeDatePlaceholder.Parent.Controls.Add(this.dtpProjectWorkingTimeDate);
			this.lblProjectWorkingTimeDatePlaceholder.Parent.Controls.Remove(this.lblProjectWorkingTimeDatePlaceholder);
			
			
			// "Date:" date time picker on "Revenue/Expenses" data dialog.
			this.dtpProjectRevenuesExpencesDate = new PPMAdv.Utils.DateTimePicker();
			// Date picker on the revenue/expense panel, placed over its placeholder the same way.
			this.dtpProjectRevenuesExpencesDate.Location = this.lblProjectRevenueExpensesDatePlaceholder.Location;
			this.dtpProjectRevenuesExpencesDate.Size = this.lblProjectRevenueExpensesDatePlaceholder.Size;
			this.dtpProjectRevenuesExpencesDate.Format = PPMAdv.Utils.DateTimePickerFormat.Short;
			this.dtpProjectRevenuesExpencesDate.Value = DateTime.Today;
			this.lblProjectRevenueExpensesDatePlaceholder.Parent.Controls.Add(this.dtpProjectRevenuesExpencesDate);
			this.lblProjectRevenueExpensesDatePlaceholder.Parent.Controls.Remove(this.lblProjectRevenueExpensesDatePlaceholder);

			
			// "Start Date:" date time picker on "Totals" screen.
			this.dtpStartDate = new PPMAdv.Utils.DateTimePicker();
			// Start of the totals date range. It begins at today, as does the end picker below.
			this.dtpStartDate.Location = this.lblStartDatePlaceholder.Location;
			this.dtpStartDate.Size = this.lblStartDatePlaceholder.Size;
			this.dtpStartDate.Format = PPMAdv.Utils.DateTimePickerFormat.Short;
			this.dtpStartDate.Value = DateTime.Today;
			this.lblStartDatePlaceholder.Parent.Controls.Add(this.dtpStartDate);
			this.lblStartDatePlaceholder.Parent.Controls.Remove(this.lblStartDatePlaceholder);

				
			// "End Date:" date time picker on "Totals" screen.
			this.dtpEndDate = new PPMAdv.Utils.DateTimePicker();
			// End of the totals date range. CalculateTotals compares record dates against it
			// inclusively.
			this.dtpEndDate.Location = this.lblEndDatePlaceholder.Location;
			this.dtpEndDate.Size = this.lblEndDatePlaceholder.Size;
			this.dtpEndDate.Format = PPMAdv.Utils.DateTimePickerFormat.Short;
			this.dtpEndDate.Value = DateTime.Today;
			this.lblEndDatePlaceholder.Parent.Controls.Add(this.dtpEndDate);
			this.lblEndDatePlaceholder.Parent.Controls.Remove(this.lblEndDatePlaceholder);


			// Register events.
			this.dtpStartDate.ValueChanged += new System.EventHandler(this.dtpStartDate_ValueChanged);
			this.dtpEndDate.ValueChanged += new System.EventHandler(this.dtpEndDate_ValueChanged);


			// Assign current date.
			this.dtpStartDate.Value = DateTime.Today;
			this.dtpEndDate.Value = DateTime.Today;
			// The checkbox switches totals between the date range and every loaded record.
			this.chkAllRecords.Click += new System.EventHandler(chkAllRecords_Click);

			// The designer sizes match the panel-hidden branch of InputPanelChanged. So the layout
			// only needs adjusting here when the input panel is already up as the form opens;
			// later changes arrive through the EnabledChanged handler.
			this.mainInputPanel.EnabledChanged += new System.EventHandler(mainInputPanel_EnabledChanged);
			if (this.mainInputPanel.Enabled)
			{
				InputPanelChanged(this.mainInputPanel.Enabled);
			}

			// Close down all date time pickers when the selected tab changes.
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// After base disposal, the input panel handler is detached so that panel no longer
			// calls InputPanelChanged on this form.
			base.Dispose( disposing );

			this.mainInputPanel.EnabledChanged -= new System.EventHandler(mainInputPanel_EnabledChanged);
		}

		#region "Windows Forms Designer generated code"

		/// <summary>
		/// Opens the totals panel. State 9 computes the totals before the panel is shown.
		/// </summary>
		private void cmdCalculateTotals_Click(object sender, System.EventArgs e)
		{
			this.ChangePseudoModalDialogState(9);// Totals !
		}

		/// <summary>
		/// Builds the five tab pages and the four overlay panels. Each panel is 240 by 272 pixels
		/// at the default origin, the same area as the tab control, so whichever one is visible
		/// fills the view; ChangePseudoModalDialogState decides which. The text boxes on the record
		/// tabs are read-only, and edits happen in the separate boxes on the panels.
		/// </summary>
		private void InitializeComponent() 
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmEditProject));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.cmdCalculateTotals = new System.Windows.Forms.Button();
			this.txtProjectDescription = new System.Windows.Forms.TextBox();
			this.cmenuEdit = new System.Windows.Forms.ContextMenu();
			this.miCut = new System.Windows.Forms.MenuItem();
			this.miCopy = new System.Windows.Forms.MenuItem();
			this.miPaste = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.miInsertDate = new System.Windows.Forms.MenuItem();
			this.lblDueOnPlaceholder = new System.Windows.Forms.Label();
			this.cboProjectStatus = new System.Windows.Forms.ComboBox();
			this.txtProjectName = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.cmdProjectPlanDelete = new System.Windows.Forms.Button();
			this.cmdProjectPlanEdit = new System.Windows.Forms.Button();
			this.cmdProjectPlanAdd = new System.Windows.Forms.Button();
			this.txtProjectPlanDescription = new System.Windows.Forms.TextBox();
			this.lblProjectPlanDate = new System.Windows.Forms.Label();
			this.lblProjectPlanRevision = new System.Windows.Forms.Label();
			this.cmdProjectPlanNext = new System.Windows.Forms.Button();
			this.cmdProjectPlanPrev = new System.Windows.Forms.Button();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.cmdProjectStatusRecordDelete = new System.Windows.Forms.Button();
			this.cmdProjectStatusRecordEdit = new System.Windows.Forms.Button();
			this.cmdProjectStatusRecordAdd = new System.Windows.Forms.Button();
			this.txtProjectStatusRecordDescription = new System.Windows.Forms.TextBox();
			this.lblProjectStatusRecordDate = new System.Windows.Forms.Label();
			this.lblProjectStatusRecordRevision = new System.Windows.Forms.Label();
			this.cmdProjectStatusRecordNext = new System.Windows.Forms.Button();
			this.cmdProjectStatusRecordPrev = new System.Windows.Forms.Button();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.txtProjectWorkingTimeValue = new System.Windows.Forms.TextBox();
			this.cmdProjectWorkingTimeDelete = new System.Windows.Forms.Button();
			this.cmdProjectWorkingTimeEdit = new System.Windows.Forms.Button();
			this.cmdProjectWorkingTimeAdd = new System.Windows.Forms.Button();
			this.txtProjectWorkingTimeDescription = new System.Windows.Forms.TextBox();
			this.lblProjectWorkingTimeDate = new System.Windows.Forms.Label();
			this.lblProjectWorkingTimeCounter = new System.Windows.Forms.Label();
			this.cmdProjectWorkingTimeNext = new System.Windows.Forms.Button();
			this.cmdProjectWorkingTimePrev = new System.Windows.Forms.Button();
			this.lblProjectWorkingTimeHeader = new System.Windows.Forms.Label();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.txtProjectRevenueExpenseValue = new System.Windows.Forms.TextBox();
			this.cmdProjectRevenueExpenseDelete = new System.Windows.Forms.Button();
			this.cmdProjectRevenueExpenseEdit = new System.Windows.Forms.Button();
			this.cmdProjectRevenueExpenseAdd = new System.Windows.Forms.Button();
			this.txtProjectRevenueExpenseDescription = new System.Windows.Forms.TextBox();
			this.lblProjectRevenueExpenseHeader = new System.Windows.Forms.Label();
			this.lblProjectRevenueExpenseDate = new System.Windows.Forms.Label();
			this.lblProjectRevenueExpenseCounter = new System.Windows.Forms.Label();
			this.cmdProjectRevenueExpenseNext = new System.Windows.Forms.Button();
			this.cmdProjectRevenueExpensePrev = new System.Windows.Forms.Button();
			this.menuMain = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.pnlPlanStatus = new System.Windows.Forms.Panel();
			this.txtItemDescription = new System.Windows.Forms.TextBox();
			this.lblProjectPlanStatusCreationDatePlaceholder = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.lblNewItemDescription = new System.Windows.Forms.Label();
			this.pnlTime = new System.Windows.Forms.Panel();
			this.lblProjectWorkingTimeDatePlaceholder = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.txtProjectWorkingTimeDescriptionEditable = new System.Windows.Forms.TextBox();
			this.txtProjectWorkingTimeValueEditable = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.lblProjectWorkingTimeLabel = new System.Windows.Forms.Label();
			this.pnlMoney = new System.Windows.Forms.Panel();
			this.lblProjectRevenueExpensesDatePlaceholder = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.lblProjectRevenueExpensesLabel = new System.Windows.Forms.Label();
			this.txtProjectRevenueExpensesDescriptionEditable = new System.Windows.Forms.TextBox();
			this.txtProjectRevenueExpensesValueEditable = new System.Windows.Forms.TextBox();
			this.cboRevenueExpenseTypeEditable = new System.Windows.Forms.ComboBox();
			this.pnlTotals = new System.Windows.Forms.Panel();
			this.chkAllRecords = new System.Windows.Forms.CheckBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.lblEndDatePlaceholder = new System.Windows.Forms.Label();
			this.lblStartDatePlaceholder = new System.Windows.Forms.Label();
			this.lblEndDateTotals = new System.Windows.Forms.Label();
			this.lblStartDateTotals = new System.Windows.Forms.Label();
			this.mainInputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.lblProjectTimeTotal = new System.Windows.Forms.TextBox();
			this.lblProjectRevenuesTotal = new System.Windows.Forms.TextBox();
			this.lblProjectExpensesTotal = new System.Windows.Forms.TextBox();
			this.lblProjectNetTotal = new System.Windows.Forms.TextBox();
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Controls.Add(this.tabPage5);
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(240, 272);
			this.tabPage1.Controls.Add(this.cmdCalculateTotals);
			this.tabPage1.Controls.Add(this.txtProjectDescription);
			this.tabPage1.Controls.Add(this.lblDueOnPlaceholder);
			this.tabPage1.Controls.Add(this.cboProjectStatus);
			this.tabPage1.Controls.Add(this.txtProjectName);
			this.tabPage1.Controls.Add(this.label4);
			this.tabPage1.Controls.Add(this.label2);
			this.tabPage1.Controls.Add(this.label1);
			this.tabPage1.Location = new System.Drawing.Point(4, 4);
			this.tabPage1.Size = new System.Drawing.Size(232, 246);
			this.tabPage1.Text = "Details";
			this.cmdCalculateTotals.Location = new System.Drawing.Point(56, 222);
			this.cmdCalculateTotals.Size = new System.Drawing.Size(104, 20);
			this.cmdCalculateTotals.Text = "Calculate Totals";
			this.cmdCalculateTotals.Click += new System.EventHandler(this.cmdCalculateTotals_Click);
			this.txtProjectDescription.ContextMenu = this.cmenuEdit;
			this.txtProjectDescription.Location = new System.Drawing.Point(0, 80);
			this.txtProjectDescription.Multiline = true;
			this.txtProjectDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtProjectDescription.Size = new System.Drawing.Size(232, 136);
			this.txtProjectDescription.Text = "";
			this.miCut.Text = "Cut";
			this.miCut.Click += new System.EventHandler(this.miCut_Click);
			this.miCopy.Text = "Copy";
			this.miCopy.Click += new System.EventHandler(this.miCopy_Click);
			this.miPaste.Text = "Paste";
			this.miPaste.Click += new System.EventHandler(this.miPaste_Click);
			this.menuItem1.Text = "-";
			this.miInsertDate.Text = "Insert Date";
			this.miInsertDate.Click += new System.EventHandler(this.miInsertDate_Click);
			this.cmenuEdit.MenuItems.Add(this.miCut);
			this.cmenuEdit.MenuItems.Add(this.miCopy);
			this.cmenuEdit.MenuItems.Add(this.miPaste);
			this.cmenuEdit.MenuItems.Add(this.menuItem1);
			this.cmenuEdit.MenuItems.Add(this.miInsertDate);
			this.lblDueOnPlaceholder.Location = new System.Drawing.Point(56, 56);
			this.lblDueOnPlaceholder.Size = new System.Drawing.Size(176, 20);
			this.cboProjectStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboProjectStatus.Location = new System.Drawing.Point(56, 32);
			this.cboProjectStatus.Size = new System.Drawing.Size(176, 22);
			this.txtProjectName.ContextMenu = this.cmenuEdit;
			this.txtProjectName.Location = new System.Drawing.Point(56, 8);
			this.txtProjectName.Size = new System.Drawing.Size(176, 22);
			this.txtProjectName.Text = "";
			this.label4.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label4.Location = new System.Drawing.Point(0, 32);
			this.label4.Size = new System.Drawing.Size(56, 20);
			this.label4.Text = "Status:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(0, 56);
			this.label2.Size = new System.Drawing.Size(56, 20);
			this.label2.Text = "Due On:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(48, 20);
			this.label1.Text = "Name:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.tabPage2.Controls.Add(this.cmdProjectPlanDelete);
			this.tabPage2.Controls.Add(this.cmdProjectPlanEdit);
			this.tabPage2.Controls.Add(this.cmdProjectPlanAdd);
			this.tabPage2.Controls.Add(this.txtProjectPlanDescription);
			this.tabPage2.Controls.Add(this.lblProjectPlanDate);
			this.tabPage2.Controls.Add(this.lblProjectPlanRevision);
			this.tabPage2.Controls.Add(this.cmdProjectPlanNext);
			this.tabPage2.Controls.Add(this.cmdProjectPlanPrev);
			this.tabPage2.Location = new System.Drawing.Point(4, 4);
			this.tabPage2.Size = new System.Drawing.Size(232, 246);
			this.tabPage2.Text = "Plans";
			this.cmdProjectPlanDelete.Location = new System.Drawing.Point(152, 224);
			this.cmdProjectPlanDelete.Size = new System.Drawing.Size(56, 20);
			this.cmdProjectPlanDelete.Text = "Delete";
			this.cmdProjectPlanDelete.Click += new System.EventHandler(this.cmdProjectPlanDelete_Click);
			this.cmdProjectPlanEdit.Location = new System.Drawing.Point(88, 224);
			this.cmdProjectPlanEdit.Size = new System.Drawing.Size(56, 20);
			this.cmdProjectPlanEdit.Text = "Edit";
			this.cmdProjectPlanEdit.Click += new System.EventHandler(this.cmdProjectPlanEdit_Click);
			this.cmdProjectPlanAdd.Location = new System.Drawing.Point(24, 224);
			this.cmdProjectPlanAdd.Size = new System.Drawing.Size(56, 20);
			this.cmdProjectPlanAdd.Text = "Add";
			this.cmdProjectPlanAdd.Click += new System.EventHandler(this.cmdProjectPlanAdd_Click);
			this.txtProjectPlanDescription.ContextMenu = this.cmenuEdit;
			this.txtProjectPlanDescription.Location = new System.Drawing.Point(0, 56);
			this.txtProjectPlanDescription.Multiline = true;
			this.txtProjectPlanDescription.ReadOnly = true;
			this.txtProjectPlanDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtProjectPlanDescription.Size = new System.Drawing.Size(232, 160);
			this.txtProjectPlanDescription.Text = "";
			this.lblProjectPlanDate.Location = new System.Drawing.Point(32, 32);
			this.lblProjectPlanDate.Size = new System.Drawing.Size(168, 20);
			this.lblProjectPlanRevision.Location = new System.Drawing.Point(32, 8);
			this.lblProjectPlanRevision.Size = new System.Drawing.Size(168, 20);
			this.lblProjectPlanRevision.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.cmdProjectPlanNext.Location = new System.Drawing.Point(200, 8);
			this.cmdProjectPlanNext.Size = new System.Drawing.Size(24, 20);
			this.cmdProjectPlanNext.Text = ">";
			this.cmdProjectPlanNext.Click += new System.EventHandler(this.cmdProjectPlanNext_Click);
			this.cmdProjectPlanPrev.Location = new System.Drawing.Point(8, 8);
			this.cmdProjectPlanPrev.Size = new System.Drawing.Size(24, 20);
			this.cmdProjectPlanPrev.Text = "<";
			this.cmdProjectPlanPrev.Click += new System.EventHandler(this.cmdProjectPlanPrev_Click);
			this.tabPage3.Controls.Add(this.cmdProjectStatusRecordDelete);
			this.tabPage3.Controls.Add(this.cmdProjectStatusRecordEdit);
			this.tabPage3.Controls.Add(this.cmdProjectStatusRecordAdd);
			this.tabPage3.Controls.Add(this.txtProjectStatusRecordDescription);
			this.tabPage3.Controls.Add(this.lblProjectStatusRecordDate);
			this.tabPage3.Controls.Add(this.lblProjectStatusRecordRevision);
			this.tabPage3.Controls.Add(this.cmdProjectStatusRecordNext);
			this.tabPage3.Controls.Add(this.cmdProjectStatusRecordPrev);
			this.tabPage3.Location = new System.Drawing.Point(4, 4);
			this.tabPage3.Size = new System.Drawing.Size(232, 246);
			this.tabPage3.Text = "Status";
			this.cmdProjectStatusRecordDelete.Location = new System.Drawing.Point(152, 224);
			this.cmdProjectStatusRecordDelete.Size = new System.Drawing.Size(56, 20);
			this.cmdProjectStatusRecordDelete.Text = "Delete";
			this.cmdProjectStatusRecordDelete.Click += new System.EventHandler(this.cmdProjectStatusRecordDelete_Click);
			this.cmdProjectStatusRecordEdit.Location = new System.Drawing.Point(88, 224);
			this.cmdProjectStatusRecordEdit.Size = new System.Drawing.Size(56, 20);
			this.cmdProjectStatusRecordEdit.Text = "Edit";
			this.cmdProjectStatusRecordEdit.Click += new System.EventHandler(this.cmdProjectStatusRecordEdit_Click);
			this.cmdProjectStatusRecordAdd.Location = new System.Drawing.Point(24, 224);
			this.cmdProjectStatusRecordAdd.Size = new System.Drawing.Size(56, 20);
			this.cmdProjectStatusRecordAdd.Text = "Add";
			this.cmdProjectStatusRecordAdd.Click += new System.EventHandler(this.cmdProjectStatusRecordAdd_Click);
			this.txtProjectStatusRecordDescription.ContextMenu = this.cmenuEdit;
			this.txtProjectStatusRecordDescription.Location = new System.Drawing.Point(0, 56);
			this.txtProjectStatusRecordDescription.Multiline = true;
			this.txtProjectStatusRecordDescription.ReadOnly = true;
			this.txtProjectStatusRecordDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtProjectStatusRecordDescription.Size = new System.Drawing.Size(232, 160);
			this.txtProjectStatusRecordDescription.Text = "";
			this.lblProjectStatusRecordDate.Location = new System.Drawing.Point(32, 32);
			this.lblProjectStatusRecordDate.Size = new System.Drawing.Size(168, 20);
			this.lblProjectStatusRecordDate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblProjectStatusRecordRevision.Location = new System.Drawing.Point(32, 8);
			this.lblProjectStatusRecordRevision.Size = new System.Drawing.Size(168, 20);
			this.lblProjectStatusRecordRevision.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.cmdProjectStatusRecordNext.Location = new System.Drawing.Point(200, 8);
			this.cmdProjectStatusRecordNext.Size = new System.Drawing.Size(24, 20);
			this.cmdProjectStatusRecordNext.Text = ">";
			this.cmdProjectStatusRecordNext.Click += new System.EventHandler(this.cmdProjectStatusRecordNext_Click);
			this.cmdProjectStatusRecordPrev.Location = new System.Drawing.Point(8, 8);
			this.cmdProjectStatusRecordPrev.Size = new System.Drawing.Size(24, 20);
			this.cmdProjectStatusRecordPrev.Text = "<";
			this.cmdProjectStatusRecordPrev.Click += new System.EventHandler(this.cmdProjectStatusRecordPrev_Click);
			this.tabPage4.Controls.Add(this.txtProjectWorkingTimeValue);
			this.tabPage4.Controls.Add(this.cmdProjectWorkingTimeDelete);
			this.tabPage4.Controls.Add(this.cmdProjectWorkingTimeEdit);
			this.tabPage4.Controls.Add(this.cmdProjectWorkingTimeAdd);
			this.tabPage4.Controls.Add(this.txtProjectWorkingTimeDescription);
			this.tabPage4.Controls.Add(this.lblProjectWorkingTimeDate);
			this.tabPage4.Controls.Add(this.lblProjectWorkingTimeCounter);
			this.tabPage4.Controls.Add(this.cmdProjectWorkingTimeNext);
			this.tabPage4.Controls.Add(this.cmdProjectWorkingTimePrev);
			this.tabPage4.Controls.Add(this.lblProjectWorkingTimeHeader);
			this.tabPage4.Location = new System.Drawing.Point(4, 4);
			this.tabPage4.Size = new System.Drawing.Size(232, 246);
			this.tabPage4.Text = "Time";
			this.txtProjectWorkingTimeValue.ContextMenu = this.cmenuEdit;
			this.txtProjectWorkingTimeValue.Location = new System.Drawing.Point(64, 56);
			this.txtProjectWorkingTimeValue.ReadOnly = true;
			this.txtProjectWorkingTimeValue.Size = new System.Drawing.Size(152, 22);
			this.txtProjectWorkingTimeValue.Text = "";
			this.cmdProjectWorkingTimeDelete.Location = new System.Drawing.Point(152, 224);
			this.cmdProjectWorkingTimeDelete.Size = new System.Drawing.Size(56, 20);
			this.cmdProjectWorkingTimeDelete.Text = "Delete";
			this.cmdProjectWorkingTimeDelete.Click += new System.EventHandler(this.cmdProjectWorkingTimeDelete_Click);
			this.cmdProjectWorkingTimeEdit.Location = new System.Drawing.Point(88, 224);
			this.cmdProjectWorkingTimeEdit.Size = new System.Drawing.Size(56, 20);
			this.cmdProjectWorkingTimeEdit.Text = "Edit";
			this.cmdProjectWorkingTimeEdit.Click += new System.EventHandler(this.cmdProjectWorkingTimeEdit_Click);
			this.cmdProjectWorkingTimeAdd.Location = new System.Drawing.Point(24, 224);
			this.cmdProjectWorkingTimeAdd.Size = new System.Drawing.Size(56, 20);
			this.cmdProjectWorkingTimeAdd.Text = "Add";
			this.cmdProjectWorkingTimeAdd.Click += new System.EventHandler(this.cmdProjectWorkingTimeAdd_Click);
			this.txtProjectWorkingTimeDescription.ContextMenu = this.cmenuEdit;
			this.txtProjectWorkingTimeDescription.Location = new System.Drawing.Point(0, 80);
			this.txtProjectWorkingTimeDescription.Multiline = true;
			this.txtProjectWorkingTimeDescription.ReadOnly = true;
			this.txtProjectWorkingTimeDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtProjectWorkingTimeDescription.Size = new System.Drawing.Size(232, 136);
			this.txtProjectWorkingTimeDescription.Text = "";
			this.lblProjectWorkingTimeDate.Location = new System.Drawing.Point(32, 32);
			this.lblProjectWorkingTimeDate.Size = new System.Drawing.Size(168, 20);
			this.lblProjectWorkingTimeDate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblProjectWorkingTimeCounter.Location = new System.Drawing.Point(32, 8);
			this.lblProjectWorkingTimeCounter.Size = new System.Drawing.Size(168, 20);
			this.lblProjectWorkingTimeCounter.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.cmdProjectWorkingTimeNext.Location = new System.Drawing.Point(200, 8);
			this.cmdProjectWorkingTimeNext.Size = new System.Drawing.Size(24, 20);
			this.cmdProjectWorkingTimeNext.Text = ">";
			this.cmdProjectWorkingTimeNext.Click += new System.EventHandler(this.cmdProjectWorkingTimeNext_Click);
			this.cmdProjectWorkingTimePrev.Location = new System.Drawing.Point(8, 8);
			this.cmdProjectWorkingTimePrev.Size = new System.Drawing.Size(24, 20);
			this.cmdProjectWorkingTimePrev.Text = "<";
			this.cmdProjectWorkingTimePrev.Click += new System.EventHandler(this.cmdProjectWorkingTimePrev_Click);
			this.lblProjectWorkingTimeHeader.Location = new System.Drawing.Point(0, 56);
			this.lblProjectWorkingTimeHeader.Size = new System.Drawing.Size(64, 20);
			this.lblProjectWorkingTimeHeader.Text = "Hours:";
			this.lblProjectWorkingTimeHeader.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.tabPage5.Controls.Add(this.txtProjectRevenueExpenseValue);
			this.tabPage5.Controls.Add(this.cmdProjectRevenueExpenseDelete);
			this.tabPage5.Controls.Add(this.cmdProjectRevenueExpenseEdit);
			this.tabPage5.Controls.Add(this.cmdProjectRevenueExpenseAdd);
			this.tabPage5.Controls.Add(this.txtProjectRevenueExpenseDescription);
			this.tabPage5.Controls.Add(this.lblProjectRevenueExpenseHeader);
			this.tabPage5.Controls.Add(this.lblProjectRevenueExpenseDate);
			this.tabPage5.Controls.Add(this.lblProjectRevenueExpenseCounter);
			this.tabPage5.Controls.Add(this.cmdProjectRevenueExpenseNext);
			this.tabPage5.Controls.Add(this.cmdProjectRevenueExpensePrev);
			this.tabPage5.Location = new System.Drawing.Point(4, 4);
			this.tabPage5.Size = new System.Drawing.Size(232, 246);
			this.tabPage5.Text = "Costs";
			this.txtProjectRevenueExpenseValue.ContextMenu = this.cmenuEdit;
			this.txtProjectRevenueExpenseValue.Location = new System.Drawing.Point(64, 56);
			this.txtProjectRevenueExpenseValue.ReadOnly = true;
			this.txtProjectRevenueExpenseValue.Size = new System.Drawing.Size(152, 22);
			this.txtProjectRevenueExpenseValue.Text = "";
			this.cmdProjectRevenueExpenseDelete.Location = new System.Drawing.Point(152, 224);
			this.cmdProjectRevenueExpenseDelete.Size = new System.Drawing.Size(56, 20);
			this.cmdProjectRevenueExpenseDelete.Text = "Delete";
			this.cmdProjectRevenueExpenseDelete.Click += new System.EventHandler(this.cmdProjectRevenueExpenseDelete_Click);
			this.cmdProjectRevenueExpenseEdit.Location = new System.Drawing.Point(88, 224);
			this.cmdProjectRevenueExpenseEdit.Size = new System.Drawing.Size(56, 20);
			this.cmdProjectRevenueExpenseEdit.Text = "Edit";
			this.cmdProjectRevenueExpenseEdit.Click += new System.EventHandler(this.cmdProjectRevenueExpenseEdit_Click);
			this.cmdProjectRevenueExpenseAdd.Location = new System.Drawing.Point(24, 224);
			this.cmdProjectRevenueExpenseAdd.Size = new System.Drawing.Size(56, 20);
			this.cmdProjectRevenueExpenseAdd.Text = "Add";
			this.cmdProjectRevenueExpenseAdd.Click += new System.EventHandler(this.cmdProjectRevenueExpenseAdd_Click);
			this.txtProjectRevenueExpenseDescription.ContextMenu = this.cmenuEdit;
			this.txtProjectRevenueExpenseDescription.Location = new System.Drawing.Point(0, 80);
			this.txtProjectRevenueExpenseDescription.Multiline = true;
			this.txtProjectRevenueExpenseDescription.ReadOnly = true;
			this.txtProjectRevenueExpenseDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtProjectRevenueExpenseDescription.Size = new System.Drawing.Size(232, 136);
			this.txtProjectRevenueExpenseDescription.Text = "";
			this.lblProjectRevenueExpenseHeader.Location = new System.Drawing.Point(0, 56);
			this.lblProjectRevenueExpenseHeader.Size = new System.Drawing.Size(64, 20);
			this.lblProjectRevenueExpenseHeader.Text = "Revenue:";
			this.lblProjectRevenueExpenseHeader.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblProjectRevenueExpenseDate.Location = new System.Drawing.Point(32, 32);
			this.lblProjectRevenueExpenseDate.Size = new System.Drawing.Size(168, 20);
			this.lblProjectRevenueExpenseDate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblProjectRevenueExpenseCounter.Location = new System.Drawing.Point(32, 8);
			this.lblProjectRevenueExpenseCounter.Size = new System.Drawing.Size(168, 20);
			this.lblProjectRevenueExpenseCounter.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.cmdProjectRevenueExpenseNext.Location = new System.Drawing.Point(200, 8);
			this.cmdProjectRevenueExpenseNext.Size = new System.Drawing.Size(24, 20);
			this.cmdProjectRevenueExpenseNext.Text = ">";
			this.cmdProjectRevenueExpenseNext.Click += new System.EventHandler(this.cmdProjectRevenueExpenseNext_Click);
			this.cmdProjectRevenueExpensePrev.Location = new System.Drawing.Point(8, 8);
			this.cmdProjectRevenueExpensePrev.Size = new System.Drawing.Size(24, 20);
			this.cmdProjectRevenueExpensePrev.Text = "<";
			this.cmdProjectRevenueExpensePrev.Click += new System.EventHandler(this.cmdProjectRevenueExpensePrev_Click);
			this.menuMain.MenuItems.Add(this.miCancel);
			this.miCancel.Text = "Cancel";
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			this.pnlPlanStatus.Controls.Add(this.txtItemDescription);
			this.pnlPlanStatus.Controls.Add(this.lblProjectPlanStatusCreationDatePlaceholder);
			this.pnlPlanStatus.Controls.Add(this.label3);
			this.pnlPlanStatus.Controls.Add(this.lblNewItemDescription);
			this.pnlPlanStatus.Size = new System.Drawing.Size(240, 272);
			this.txtItemDescription.ContextMenu = this.cmenuEdit;
			this.txtItemDescription.Location = new System.Drawing.Point(0, 48);
			this.txtItemDescription.Multiline = true;
			this.txtItemDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtItemDescription.Size = new System.Drawing.Size(240, 224);
			this.txtItemDescription.Text = "";
			this.lblProjectPlanStatusCreationDatePlaceholder.Location = new System.Drawing.Point(40, 24);
			this.lblProjectPlanStatusCreationDatePlaceholder.Size = new System.Drawing.Size(112, 20);
			this.label3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label3.Location = new System.Drawing.Point(0, 24);
			this.label3.Size = new System.Drawing.Size(40, 20);
			this.label3.Text = "Date:";
			this.lblNewItemDescription.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblNewItemDescription.Size = new System.Drawing.Size(240, 20);
			this.pnlTime.Controls.Add(this.lblProjectWorkingTimeDatePlaceholder);
			this.pnlTime.Controls.Add(this.label6);
			this.pnlTime.Controls.Add(this.txtProjectWorkingTimeDescriptionEditable);
			this.pnlTime.Controls.Add(this.txtProjectWorkingTimeValueEditable);
			this.pnlTime.Controls.Add(this.label5);
			this.pnlTime.Controls.Add(this.lblProjectWorkingTimeLabel);
			this.pnlTime.Size = new System.Drawing.Size(240, 272);
			this.lblProjectWorkingTimeDatePlaceholder.Location = new System.Drawing.Point(48, 24);
			this.lblProjectWorkingTimeDatePlaceholder.Size = new System.Drawing.Size(128, 20);
			this.label6.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label6.Location = new System.Drawing.Point(0, 24);
			this.label6.Size = new System.Drawing.Size(48, 20);
			this.label6.Text = "Date:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.txtProjectWorkingTimeDescriptionEditable.ContextMenu = this.cmenuEdit;
			this.txtProjectWorkingTimeDescriptionEditable.Location = new System.Drawing.Point(0, 72);
			this.txtProjectWorkingTimeDescriptionEditable.Multiline = true;
			this.txtProjectWorkingTimeDescriptionEditable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtProjectWorkingTimeDescriptionEditable.Size = new System.Drawing.Size(240, 200);
			this.txtProjectWorkingTimeDescriptionEditable.Text = "";
			this.txtProjectWorkingTimeValueEditable.ContextMenu = this.cmenuEdit;
			this.txtProjectWorkingTimeValueEditable.Location = new System.Drawing.Point(48, 48);
			this.txtProjectWorkingTimeValueEditable.Size = new System.Drawing.Size(128, 22);
			this.txtProjectWorkingTimeValueEditable.Text = "";
			this.label5.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label5.Location = new System.Drawing.Point(0, 48);
			this.label5.Size = new System.Drawing.Size(48, 20);
			this.label5.Text = "Hours:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblProjectWorkingTimeLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblProjectWorkingTimeLabel.Size = new System.Drawing.Size(240, 20);
			this.pnlMoney.Controls.Add(this.lblProjectRevenueExpensesDatePlaceholder);
			this.pnlMoney.Controls.Add(this.label7);
			this.pnlMoney.Controls.Add(this.lblProjectRevenueExpensesLabel);
			this.pnlMoney.Controls.Add(this.txtProjectRevenueExpensesDescriptionEditable);
			this.pnlMoney.Controls.Add(this.txtProjectRevenueExpensesValueEditable);
			this.pnlMoney.Controls.Add(this.cboRevenueExpenseTypeEditable);
			this.pnlMoney.Size = new System.Drawing.Size(240, 272);
			this.lblProjectRevenueExpensesDatePlaceholder.Location = new System.Drawing.Point(104, 24);
			this.lblProjectRevenueExpensesDatePlaceholder.Size = new System.Drawing.Size(128, 20);
			this.label7.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label7.Location = new System.Drawing.Point(56, 24);
			this.label7.Size = new System.Drawing.Size(40, 20);
			this.label7.Text = "Date:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblProjectRevenueExpensesLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblProjectRevenueExpensesLabel.Size = new System.Drawing.Size(240, 20);
			this.txtProjectRevenueExpensesDescriptionEditable.ContextMenu = this.cmenuEdit;
			this.txtProjectRevenueExpensesDescriptionEditable.Location = new System.Drawing.Point(0, 72);
			this.txtProjectRevenueExpensesDescriptionEditable.Multiline = true;
			this.txtProjectRevenueExpensesDescriptionEditable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtProjectRevenueExpensesDescriptionEditable.Size = new System.Drawing.Size(240, 200);
			this.txtProjectRevenueExpensesDescriptionEditable.Text = "";
			this.txtProjectRevenueExpensesValueEditable.ContextMenu = this.cmenuEdit;
			this.txtProjectRevenueExpensesValueEditable.Location = new System.Drawing.Point(104, 48);
			this.txtProjectRevenueExpensesValueEditable.Size = new System.Drawing.Size(128, 22);
			this.txtProjectRevenueExpensesValueEditable.Text = "";
			this.cboRevenueExpenseTypeEditable.Items.Add("Revenue");
			this.cboRevenueExpenseTypeEditable.Items.Add("Expense");
			this.cboRevenueExpenseTypeEditable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboRevenueExpenseTypeEditable.Location = new System.Drawing.Point(0, 48);
			this.cboRevenueExpenseTypeEditable.Size = new System.Drawing.Size(100, 22);
			this.pnlTotals.Controls.Add(this.lblProjectNetTotal);
			this.pnlTotals.Controls.Add(this.lblProjectExpensesTotal);
			this.pnlTotals.Controls.Add(this.lblProjectRevenuesTotal);
			this.pnlTotals.Controls.Add(this.lblProjectTimeTotal);
			this.pnlTotals.Controls.Add(this.chkAllRecords);
			this.pnlTotals.Controls.Add(this.label8);
			this.pnlTotals.Controls.Add(this.label9);
			this.pnlTotals.Controls.Add(this.label10);
			this.pnlTotals.Controls.Add(this.label11);
			this.pnlTotals.Controls.Add(this.label12);
			this.pnlTotals.Controls.Add(this.lblEndDatePlaceholder);
			this.pnlTotals.Controls.Add(this.lblStartDatePlaceholder);
			this.pnlTotals.Controls.Add(this.lblEndDateTotals);
			this.pnlTotals.Controls.Add(this.lblStartDateTotals);
			this.pnlTotals.Size = new System.Drawing.Size(240, 272);
			this.chkAllRecords.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.chkAllRecords.Location = new System.Drawing.Point(104, 56);
			this.chkAllRecords.Size = new System.Drawing.Size(128, 20);
			this.chkAllRecords.Text = "All Records";
			this.label8.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label8.Location = new System.Drawing.Point(104, 144);
			this.label8.Size = new System.Drawing.Size(128, 16);
			this.label8.Text = "_______________________________________";
			this.label9.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label9.Location = new System.Drawing.Point(24, 168);
			this.label9.Size = new System.Drawing.Size(80, 20);
			this.label9.Text = "Net:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.label10.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label10.Location = new System.Drawing.Point(24, 128);
			this.label10.Size = new System.Drawing.Size(80, 20);
			this.label10.Text = "Expenses:";
			this.label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.label11.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label11.Location = new System.Drawing.Point(24, 104);
			this.label11.Size = new System.Drawing.Size(80, 20);
			this.label11.Text = "Revenues:";
			this.label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.label12.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label12.Location = new System.Drawing.Point(24, 80);
			this.label12.Size = new System.Drawing.Size(80, 20);
			this.label12.Text = "Time:";
			this.label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblEndDatePlaceholder.Location = new System.Drawing.Point(104, 32);
			this.lblEndDatePlaceholder.Size = new System.Drawing.Size(128, 20);
			this.lblStartDatePlaceholder.Location = new System.Drawing.Point(104, 8);
			this.lblStartDatePlaceholder.Size = new System.Drawing.Size(128, 20);
			this.lblEndDateTotals.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblEndDateTotals.Location = new System.Drawing.Point(16, 32);
			this.lblEndDateTotals.Size = new System.Drawing.Size(80, 20);
			this.lblEndDateTotals.Text = "End Date:";
			this.lblEndDateTotals.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblStartDateTotals.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblStartDateTotals.Location = new System.Drawing.Point(16, 8);
			this.lblStartDateTotals.Size = new System.Drawing.Size(80, 20);
			this.lblStartDateTotals.Text = "Start Date:";
			this.lblStartDateTotals.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblProjectTimeTotal.Location = new System.Drawing.Point(104, 80);
			this.lblProjectTimeTotal.ReadOnly = true;
			this.lblProjectTimeTotal.Size = new System.Drawing.Size(128, 22);
			this.lblProjectTimeTotal.Text = "";
			this.lblProjectRevenuesTotal.Location = new System.Drawing.Point(104, 104);
			this.lblProjectRevenuesTotal.ReadOnly = true;
			this.lblProjectRevenuesTotal.Size = new System.Drawing.Size(128, 22);
			this.lblProjectRevenuesTotal.Text = "";
			this.lblProjectExpensesTotal.Location = new System.Drawing.Point(104, 128);
			this.lblProjectExpensesTotal.ReadOnly = true;
			this.lblProjectExpensesTotal.Size = new System.Drawing.Size(128, 22);
			this.lblProjectExpensesTotal.Text = "";
			this.lblProjectNetTotal.Location = new System.Drawing.Point(104, 168);
			this.lblProjectNetTotal.ReadOnly = true;
			this.lblProjectNetTotal.Size = new System.Drawing.Size(128, 22);
			this.lblProjectNetTotal.Text = "";
			this.ClientSize = new System.Drawing.Size(240, 292);
			this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Controls.Add(this.pnlTotals);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.pnlMoney);
			this.Controls.Add(this.pnlTime);
			this.Controls.Add(this.pnlPlanStatus);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.menuMain;
			this.Text = "PPM - Edit Project";
		}
		#endregion

		#region "Refresh some control's controls"

		/// <summary>
		/// Refresh all controls on "Project Plans" tab.
		/// </summary>
		private void RefreshProjectPlansTab() 
		{
			// Index -1 means the array is empty. Only the message is shown, and the text and all
			// four buttons are hidden, so Prev, Next, Edit and Delete cannot act on a missing
			// record.
			if (this.currentProjectPlanIndex == -1)
			{
				this.lblProjectPlanRevision.Text = "No project plans";
				this.lblProjectPlanDate.Text = "";
				this.txtProjectPlanDescription.Visible = false;
				this.cmdProjectPlanPrev.Visible = false;
				this.cmdProjectPlanNext.Visible = false;
				this.cmdProjectPlanEdit.Visible = false;
				this.cmdProjectPlanDelete.Visible = false;	
				return;
			}
			
			// Shows a one-based position: index 0 of four plans reads "Revision 1 of 4".
			this.lblProjectPlanRevision.Text = string.Format("Revision {0} of {1}", 
				(this.currentProjectPlanIndex + 1).ToString(),	this.allProjectPlans.Length.ToString());
			// The date uses the current culture's short date pattern ("d").
			this.lblProjectPlanDate.Text = string.Format("Created on {0}", 
				this.allProjectPlans[this.currentProjectPlanIndex].ProjectPlanDate.ToString("d"));
			this.txtProjectPlanDescription.Visible = true;
			this.txtProjectPlanDescription.Text = 
				this.allProjectPlans[this.currentProjectPlanIndex].ProjectPlanDescription;
			// Prev is hidden on the first record and Next on the last, which keeps the increments
			// and decrements in the navigation handlers inside the array. A single record hides
			// both.
			if (this.currentProjectPlanIndex != 0)
			{
				this.cmdProjectPlanPrev.Visible = true;
			}
			else
			{
				this.cmdProjectPlanPrev.Visible = false;
			}
			if (this.currentProjectPlanIndex != this.allProjectPlans.Length - 1)
			{
				this.cmdProjectPlanNext.Visible = true;
			}
			else
			{
				this.cmdProjectPlanNext.Visible = false;
			}
			this.cmdProjectPlanEdit.Visible = true;
			this.cmdProjectPlanDelete.Visible = true;
		}

		/// <summary>
		/// Refresh all controls on "Project status records" tab.
		/// </summary>
		private void RefreshProjectStatusRecordsTab() 
		{
			// Same layout rules as the plans tab, applied to the status records array and index.
			if (this.currentProjectStatusRecordIndex == -1)
			{
				this.lblProjectStatusRecordRevision.Text = "No status records";
				this.lblProjectStatusRecordDate.Text = "";
				this.txtProjectStatusRecordDescription.Visible = false;
				this.cmdProjectStatusRecordPrev.Visible = false;
				this.cmdProjectStatusRecordNext.Visible = false;
				this.cmdProjectStatusRecordEdit.Visible = false;
				this.cmdProjectStatusRecordDelete.Visible = false;	
				return;
			}
			
			// One-based position, the same as the plans tab: index 2 of five records reads
			// "Revision 3 of 5".
			this.lblProjectStatusRecordRevision.Text = string.Format("Revision {0} of {1}", 
				(this.currentProjectStatusRecordIndex + 1).ToString(),	
				this.allProjectStatusRecords.Length.ToString());
			this.lblProjectStatusRecordDate.Text = string.Format("Created on {0}", 
				this.allProjectStatusRecords[this.currentProjectStatusRecordIndex].ProjectStatusRecordDate.ToString("d"));
			this.txtProjectStatusRecordDescription.Visible = true;
			this.txtProjectStatusRecordDescription.Text = 
				this.allProjectStatusRecords[this.currentProjectStatusRecordIndex].ProjectStatusRecordDescription;
			if (this.currentProjectStatusRecordIndex != 0)
			{
				this.cmdProjectStatusRecordPrev.Visible = true;
			}
			else
			{
				this.cmdProjectStatusRecordPrev.Visible = false;
			}
			if (this.currentProjectStatusRecordIndex != this.allProjectStatusRecords.Length - 1)
			{
				this.cmdProjectStatusRecordNext.Visible = true;
			}
			else
			{
				this.cmdProjectStatusRecordNext.Visible = false;
			}
			this.cmdProjectStatusRecordEdit.Visible = true;
			this.cmdProjectStatusRecordDelete.Visible = true;
		}

		/// <summary>
		/// Refresh all controls on "Project working time" tab.
		/// </summary>
		private void RefreshProjectWorkingTimeTab() 
		{
			// With no working time records, the hours box and its "Hours:" header are hidden along
			// with the text and buttons.
			if (this.currentProjectWorkingTimeIndex == -1)
			{
				this.lblProjectWorkingTimeCounter.Text = "No records found";
				this.lblProjectWorkingTimeDate.Text = "";
				this.txtProjectWorkingTimeDescription.Visible = false;
				this.txtProjectWorkingTimeValue.Visible = false;
				this.lblProjectWorkingTimeHeader.Visible = false;
				this.cmdProjectWorkingTimePrev.Visible = false;
				this.cmdProjectWorkingTimeNext.Visible = false;
				this.cmdProjectWorkingTimeEdit.Visible = false;
				this.cmdProjectWorkingTimeDelete.Visible = false;	
				return;
			}
			
			// This tab counts "Record n of m" rather than revisions; the position is one-based as
			// on the other tabs.
			this.lblProjectWorkingTimeCounter.Text = string.Format("Record {0} of {1}", 
				(this.currentProjectWorkingTimeIndex + 1).ToString(),	this.allProjectWorkingTime.Length.ToString());
			this.lblProjectWorkingTimeDate.Text = string.Format("Created on {0}", 
				this.allProjectWorkingTime[this.currentProjectWorkingTimeIndex].ProjectWorkingTimeDate.ToString("d"));
			this.txtProjectWorkingTimeDescription.Visible = true;
			this.txtProjectWorkingTimeDescription.Text =	
				this.allProjectWorkingTime[this.currentProjectWorkingTimeIndex].ProjectWorkingTimeDescription;
			this.txtProjectWorkingTimeValue.Visible = true;
			// Hours are shown using the decimal's own ToString, with no format applied.
			this.txtProjectWorkingTimeValue.Text =	
				this.allProjectWorkingTime[this.currentProjectWorkingTimeIndex].ProjectWorkingTimeHours.ToString();
			this.lblProjectWorkingTimeHeader.Visible = true;
			if (this.currentProjectWorkingTimeIndex != 0)
			{
				this.cmdProjectWorkingTimePrev.Visible = true;
			}
			else
			{
				this.cmdProjectWorkingTimePrev.Visible = false;
			}
			if (this.currentProjectWorkingTimeIndex != this.allProjectWorkingTime.Length - 1)
			{
				this.cmdProjectWorkingTimeNext.Visible = true;
			}
			else
			{
				this.cmdProjectWorkingTimeNext.Visible = false;
			}
			this.cmdProjectWorkingTimeEdit.Visible = true;
			this.cmdProjectWorkingTimeDelete.Visible = true;
		}
		/// <summary>
		/// Refresh all controls on "Project revenue/expense" tab.
		/// </summary>
		private void RefreshProjectRevenueExpenseTab() 
		{
			// With no revenue/expense records, the value box and its header are hidden along with
			// the rest.
			if (this.currentProjectRevenueExpenseIndex == -1)
			{
				this.lblProjectRevenueExpenseCounter.Text = "No records found";
				this.lblProjectRevenueExpenseDate.Text = "";
				this.txtProjectRevenueExpenseDescription.Visible = false;
				this.txtProjectRevenueExpenseValue.Visible = false;
				this.lblProjectRevenueExpenseHeader.Visible = false;
				this.cmdProjectRevenueExpensePrev.Visible = false;
				this.cmdProjectRevenueExpenseNext.Visible = false;
				this.cmdProjectRevenueExpenseEdit.Visible = false;
				this.cmdProjectRevenueExpenseDelete.Visible = false;	
				return;
			}

			this.lblProjectRevenueExpenseCounter.Text = string.Format("Record {0} of {1}", 
				(this.currentProjectRevenueExpenseIndex + 1).ToString(),	
				this.allProjectRevenueExpense.Length.ToString());
			this.lblProjectRevenueExpenseDate.Text = string.Format("Created on {0}", 
				this.allProjectRevenueExpense[this.currentProjectRevenueExpenseIndex].ProjectRevenueExpenseDate.ToString("d"));
			this.txtProjectRevenueExpenseDescription.Visible = true;
			this.txtProjectRevenueExpenseDescription.Text =	
				this.allProjectRevenueExpense[this.currentProjectRevenueExpenseIndex].ProjectRevenueExpenseDescription;
			this.txtProjectRevenueExpenseValue.Visible = true;
			// The box shows the magnitude and the header carries the sign. A stored -40 shows as
			// 40 under "Expense:", and a stored 40 shows as 40 under "Revenue:".
			this.txtProjectRevenueExpenseValue.Text =	
				Math.Abs(this.allProjectRevenueExpense[this.currentProjectRevenueExpenseIndex].ProjectRevenueExpenseValue).ToString();
			this.lblProjectRevenueExpenseHeader.Visible = true;
			this.lblProjectRevenueExpenseHeader.Text = 
				(this.allProjectRevenueExpense[this.currentProjectRevenueExpenseIndex].ProjectRevenueExpenseValue >= 0)?
				"Revenue:" : "Expense:";
			if (this.currentProjectRevenueExpenseIndex != 0)
			{
				this.cmdProjectRevenueExpensePrev.Visible = true;
			}
			else
			{
				this.cmdProjectRevenueExpensePrev.Visible = false;
			}
			if (this.currentProjectRevenueExpenseIndex != this.allProjectRevenueExpense.Length - 1)
			{
				this.cmdProjectRevenueExpenseNext.Visible = true;
			}
			else
			{
				this.cmdProjectRevenueExpenseNext.Visible = false;
			}
			this.cmdProjectRevenueExpenseEdit.Visible = true;
			this.cmdProjectRevenueExpenseDelete.Visible = true;
		}
		#endregion
  
		#region "Manage project plans"

		/// <summary>
		/// Project plan add button click handler
		/// </summary>
		private void cmdProjectPlanAdd_Click(object sender, System.EventArgs e)
		{
			// State 1 clears the shared description box and sets the date to today before showing
			// the panel.
			this.ChangePseudoModalDialogState(1); // Project plan add
			this.txtItemDescription.Focus(); // Begin from description
		}

		/// <summary>
		/// Project plan edit button click handler
		/// </summary>
		private void cmdProjectPlanEdit_Click(object sender, System.EventArgs e)
		{
			// State 2 copies the current plan's text and date into the panel. The Edit button is
			// hidden while the index is -1, so the index here points at a real plan.
			this.ChangePseudoModalDialogState(2); // Project plan edit
			this.txtItemDescription.Focus(); // Begin from description
		}

		/// <summary>
		/// Project plan delete button click handler
		/// </summary>
		private void cmdProjectPlanDelete_Click(object sender, System.EventArgs e)
		{
			// Cancel is the default button. Only Yes deletes; No and Cancel leave the plan
			// untouched.
			DialogResult result = MessageBox.Show("Are you sure you want to delete the project plan?",
				"PPM - Delete Project Plan", 
				MessageBoxButtons.YesNoCancel, 
				MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button3);
			if (result == DialogResult.Yes) 
			{
				// Delete and reload all project plans.
				this.projectPlanManager.Delete(this.allProjectPlans[this.currentProjectPlanIndex].ProjectPlanID);
				// The array is queried again rather than edited in place, and the view moves to
				// its last record. Deleting the only plan gives length 0 and index -1, so the tab
				// switches to its empty state.
				this.allProjectPlans = projectPlanManager.GetAllProjectPlans(this.currentProjectID);
				this.currentProjectPlanIndex = this.allProjectPlans.Length - 1;
				// Refresh controls on Project Plans tab.
				this.RefreshProjectPlansTab();
			}
		}
		#endregion

		#region "Manage project status records"

		/// <summary>
		/// Project status record add button click handler
		/// </summary>
		private void cmdProjectStatusRecordAdd_Click(object sender, System.EventArgs e)
		{
			// Status records reuse the plan panel and its text box; states 3 and 4 differ from 1
			// and 2 only in the prompt and in which record they read and save.
			this.ChangePseudoModalDialogState(3); // Project status record add
		}

		/// <summary>
		/// Project status record edit button click handler
		/// </summary>
		private void cmdProjectStatusRecordEdit_Click(object sender, System.EventArgs e)
		{
			// Edit is only visible when a status record is selected, so state 4 can index the
			// array.
			this.ChangePseudoModalDialogState(4); // Project status record edit
		}

		/// <summary>
		/// Project status recorddelete button click handler
		/// </summary>
		private void cmdProjectStatusRecordDelete_Click(object sender, System.EventArgs e)
		{
			// Same confirmation rule as plan deletion: only Yes deletes.
			DialogResult result = MessageBox.Show("Are you sure you want to delete the project status record?",
				"PPM - Delete Project Status Record", 
				MessageBoxButtons.YesNoCancel, 
				MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button3);
			if (result == DialogResult.Yes) 
			{
				// Delete and reload all project status records.
				this.projectStatusRecordManager.Delete(
					this.allProjectStatusRecords[this.currentProjectStatusRecordIndex].ProjectStatusRecordID);
				this.allProjectStatusRecords = 
					this.projectStatusRecordManager.GetAllProjectStatusRecords(this.currentProjectID);
				// Moves to the last record after the reload; an empty result gives -1 and the
				// empty view.
				this.currentProjectStatusRecordIndex = this.allProjectStatusRecords.Length - 1;
				// Refresh controls on Project Status Records tab.
				this.RefreshProjectStatusRecordsTab();
			}
		}
		#endregion

		#region "Manage project working time"

		/// <summary>
		/// Project working time add button click handler
		/// </summary>
		private void cmdProjectWorkingTimeAdd_Click(object sender, System.EventArgs e)
		{
			// Opens the time panel with the description empty, the hours preset to "0.0" and the
			// date set to today.
			this.ChangePseudoModalDialogState(5); // Project working time add
		}

		/// <summary>
		/// Project working time edit button click handler
		/// </summary>
		private void cmdProjectWorkingTimeEdit_Click(object sender, System.EventArgs e)
		{
			// Opens the time panel filled from the current working time record.
			this.ChangePseudoModalDialogState(6); // Project working time edit
		}

		/// <summary>
		/// Project working time delete button click handler
		/// </summary>
		private void cmdProjectWorkingTimeDelete_Click(object sender, System.EventArgs e)
		{
			// Only Yes deletes the working time record; the reload then moves to the last record
			// or to -1.
			DialogResult result = MessageBox.Show("Are you sure you want to delete the project time record?",
				"PPM - Delete Project Time Record", 
				MessageBoxButtons.YesNoCancel, 
				MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button3);
			if (result == DialogResult.Yes) 
			{
				// Delete and reload all project working time records.
				this.projectWorkingTimeManager.Delete(
					this.allProjectWorkingTime[this.currentProjectWorkingTimeIndex].ProjectWorkingTimeID);
				this.allProjectWorkingTime = 
					this.projectWorkingTimeManager.GetAllProjectWorkingTimes(this.currentProjectID);
				this.currentProjectWorkingTimeIndex = this.allProjectWorkingTime.Length - 1;
				// Refresh controls on Project Working Time tab.
				this.RefreshProjectWorkingTimeTab();
			}
		}
		#endregion

		#region "Manage project revenue expense"

		/// <summary>
		/// Project revenue expense add button click handler
		/// </summary>
		private void cmdProjectRevenueExpenseAdd_Click(object sender, System.EventArgs e)
		{	
			// Opens the money panel preset to Revenue with a value of "1.0" and today's date.
			this.ChangePseudoModalDialogState(7); // Project revenue expense add
		}

		/// <summary>
		/// Project revenue expense edit button click handler
		/// </summary>
		private void cmdProjectRevenueExpenseEdit_Click(object sender, System.EventArgs e)
		{	
			// Opens the money panel filled from the current record, with the stored sign turned
			// into the Revenue/Expense choice.
			this.ChangePseudoModalDialogState(8); // Project revenue expense edit
		}

		/// <summary>
		/// Project revenue expense delete button click handler
		/// </summary>
		private void cmdProjectRevenueExpenseDelete_Click(object sender, System.EventArgs e)
		{
			// Only Yes deletes the revenue/expense record.
			DialogResult result = MessageBox.Show("Are you sure you want to delete the project revenue/expenses record?",
				"PPM - Delete Project Revenue/Expenses Record", 
				MessageBoxButtons.YesNoCancel, 
				MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button3);
			if (result == DialogResult.Yes) 
			{
				// Delete and reload all revenue/expense records.
				this.projectRevenueExpenseManager.Delete(
					this.allProjectRevenueExpense[this.currentProjectRevenueExpenseIndex].ProjectRevenueExpenseID);
				this.allProjectRevenueExpense = 
					this.projectRevenueExpenseManager.GetAllProjectRevenueExpenses(this.currentProjectID);
				// Reset to the last record of the reloaded list; an empty result gives -1.
				this.currentProjectRevenueExpenseIndex = this.allProjectRevenueExpense.Length - 1;
				// Refresh controls on Project Revenue/Expense tab.
				this.RefreshProjectRevenueExpenseTab();
			}
		}
		#endregion

		/// <summary>
		/// This methos will change state of the form to show correct controls.
		/// </summary>
		private void ChangePseudoModalDialogState(int newState)
		{
			// Each handled case sets all four panels and the tab control, so exactly one of the
			// five is visible afterwards. A value outside 0 to 9 changes no visibility but is
			// still stored as the state.
			switch(newState)
			{
				// State 0 hides every panel and shows the tabs. The constructor calls it before
				// any picker exists.
				case 0: // Form current state
					this.pnlPlanStatus.Visible = false;
					this.pnlTime.Visible = false;
					this.pnlMoney.Visible = false;
					this.pnlTotals.Visible = false;
					this.tabControl1.Visible = true;
					break;
				
				// The add states reset their inputs, while the edit states copy from the record at
				// the current index.
				case 1: // Project plan add
					this.lblNewItemDescription.Text = "Please add project plan:";
					this.txtItemDescription.Text = "";
					this.dtpProjectPlanStatusCreationDate.Value = DateTime.Today;
					this.pnlPlanStatus.Visible = true;
					this.pnlTime.Visible = false;
					this.pnlMoney.Visible = false;
					this.pnlTotals.Visible = false;
					this.tabControl1.Visible = false;
					this.txtItemDescription.Focus();
					break;
				// Reads the plan at the current index, which relies on the Edit button being
				// hidden while the index is -1.
				case 2: // Project plan edit
					this.lblNewItemDescription.Text = "Please modify project plan:";
					this.txtItemDescription.Text = this.allProjectPlans[this.currentProjectPlanIndex].ProjectPlanDescription;
					this.dtpProjectPlanStatusCreationDate.Value = this.allProjectPlans[this.currentProjectPlanIndex].ProjectPlanDate;
					this.pnlPlanStatus.Visible = true;
					this.pnlTime.Visible = false;
					this.pnlMoney.Visible = false;
					this.pnlTotals.Visible = false;
					this.tabControl1.Visible = false;
					this.txtItemDescription.Focus();
					break;

				// Same panel as plan add, with a status-record prompt.
				case 3: // Project status record add
					this.lblNewItemDescription.Text = "Please add status record:";
					this.txtItemDescription.Text = "";
					this.dtpProjectPlanStatusCreationDate.Value = DateTime.Today;
					this.pnlPlanStatus.Visible = true;
					this.pnlTime.Visible = false;
					this.pnlMoney.Visible = false;
					this.pnlTotals.Visible = false;
					this.tabControl1.Visible = false;
					this.txtItemDescription.Focus();
					break;
				// Fills the shared panel from the current status record.
				case 4: // Project status record edit
					this.lblNewItemDescription.Text = "Please modify project status:";
					this.txtItemDescription.Text = this.allProjectStatusRecords[this.currentProjectStatusRecordIndex].ProjectStatusRecordDescription;
					this.dtpProjectPlanStatusCreationDate.Value = this.allProjectStatusRecords[this.currentProjectStatusRecordIndex].ProjectStatusRecordDate;
					this.pnlPlanStatus.Visible = true;
					this.pnlTime.Visible = false;
					this.pnlMoney.Visible = false;
					this.pnlTotals.Visible = false;
					this.tabControl1.Visible = false;
					this.txtItemDescription.Focus();
					break;

				// Hours start as the text "0.0". The text is parsed only when the panel is
				// confirmed in frmEditProject_Closing.
				case 5: // Project working time add
					this.lblProjectWorkingTimeLabel.Text = "Please add working time entry:";
					this.txtProjectWorkingTimeDescriptionEditable.Text = "";
					this.txtProjectWorkingTimeValueEditable.Text = "0.0";
					this.dtpProjectWorkingTimeDate.Value = DateTime.Today;
					this.pnlPlanStatus.Visible = false;
					this.pnlTime.Visible = true;
					this.pnlMoney.Visible = false;
					this.pnlTotals.Visible = false;
					this.tabControl1.Visible = false;
					this.txtProjectWorkingTimeDescriptionEditable.Focus();
					break;
				// Copies the description, hours and date of the current working time record into
				// the editable boxes.
				case 6: // Project working time edit
					this.lblProjectWorkingTimeLabel.Text = "Please modify working time entry:";
					this.txtProjectWorkingTimeDescriptionEditable.Text = 
						this.allProjectWorkingTime[this.currentProjectWorkingTimeIndex].ProjectWorkingTimeDescription;
					this.txtProjectWorkingTimeValueEditable.Text = 
						this.allProjectWorkingTime[this.currentProjectWorkingTimeIndex].ProjectWorkingTimeHours.ToString();
					this.dtpProjectWorkingTimeDate.Value = 
						this.allProjectWorkingTime[this.currentProjectWorkingTimeIndex].ProjectWorkingTimeDate;
					this.pnlPlanStatus.Visible = false;
					this.pnlTime.Visible = true;
					this.pnlMoney.Visible = false;
					this.pnlTotals.Visible = false;
					this.tabControl1.Visible = false;
					this.txtProjectWorkingTimeDescriptionEditable.Focus();
					break;

				// In the type combo, index 0 is "Revenue" and index 1 is "Expense", as added in
				// InitializeComponent. The closing handler negates the typed value only for index
				// 1.
				case 7: // Project revenue/expense add
					this.lblProjectRevenueExpensesLabel.Text = "Please add revenue/expenses entry:";
					this.cboRevenueExpenseTypeEditable.SelectedIndex = 0;
					this.txtProjectRevenueExpensesValueEditable.Text = "1.0";
					this.txtProjectRevenueExpensesDescriptionEditable.Text = "";
					this.dtpProjectRevenuesExpencesDate.Value = DateTime.Today;
					this.pnlPlanStatus.Visible = false;
					this.pnlTime.Visible = false;
					this.pnlMoney.Visible = true;
					this.pnlTotals.Visible = false;
					this.tabControl1.Visible = false;
					this.cboRevenueExpenseTypeEditable.Focus();
					break;
				case 8: // Project revenue/expense edit
					this.lblProjectRevenueExpensesLabel.Text = "Please modify rev./expenses entry:";
					// A stored value above zero selects Revenue, and zero or below selects
					// Expense. The value box gets the magnitude, so a stored -40 appears as 40
					// with Expense chosen.
					if (this.allProjectRevenueExpense[this.currentProjectRevenueExpenseIndex].ProjectRevenueExpenseValue > 0)
					{
						this.cboRevenueExpenseTypeEditable.SelectedIndex = 0;
					}
					else
					{
						this.cboRevenueExpenseTypeEditable.SelectedIndex = 1;
					}
					this.txtProjectRevenueExpensesValueEditable.Text = 
						Math.Abs(this.allProjectRevenueExpense[this.currentProjectRevenueExpenseIndex].ProjectRevenueExpenseValue).ToString();
					this.txtProjectRevenueExpensesDescriptionEditable.Text = 
						this.allProjectRevenueExpense[this.currentProjectRevenueExpenseIndex].ProjectRevenueExpenseDescription;
					this.dtpProjectRevenuesExpencesDate.Value = 
						this.allProjectRevenueExpense[this.currentProjectRevenueExpenseIndex].ProjectRevenueExpenseDate;
					this.pnlPlanStatus.Visible = false;
					this.pnlTime.Visible = false;
					this.pnlMoney.Visible = true;
					this.pnlTotals.Visible = false;
					this.tabControl1.Visible = false;
					this.cboRevenueExpenseTypeEditable.Focus();
					break;

				
				// Totals are recomputed from the in-memory arrays each time the panel opens, so
				// they reflect the latest reload even if no picker has changed.
				case 9:	// We are showing Totals 
					this.CalculateTotals();
					this.pnlPlanStatus.Visible = false;
					this.pnlTime.Visible = false;
					this.pnlMoney.Visible = false;
					this.pnlTotals.Visible = true;
					this.tabControl1.Visible = false;
					break;				
			}


			// Close down all date time pickers
			if (this.dtpEndDate != null){this.dtpEndDate.ForceCloseUp();}
			// The null checks matter for the constructor's first call, which runs before the
			// pickers are created. After that, any open picker drop-down is closed whenever the
			// view changes.
			if (this.dtpProjectDue != null){this.dtpProjectDue.ForceCloseUp();}
			if (this.dtpProjectPlanStatusCreationDate != null){this.dtpProjectPlanStatusCreationDate.ForceCloseUp();}
			if (this.dtpProjectRevenuesExpencesDate != null){this.dtpProjectRevenuesExpencesDate.ForceCloseUp();}
			if (this.dtpProjectWorkingTimeDate != null){this.dtpProjectWorkingTimeDate.ForceCloseUp();}
			if (this.dtpStartDate != null){this.dtpStartDate.ForceCloseUp();}
			
			// The state is stored last, so the closing handler always sees the state whose panel
			// is now visible.
			this.pseudoModalDialogState = newState;
		}


		#region "Form closing"
		/// <summary>
		/// Called when user presses OK on pseudo modal form
		/// </summary>
		private void frmEditProject_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// State 0 means the tabs are showing, so the close goes ahead. The result becomes OK
			// only if nothing set it first, so after miCancel_Click sets Cancel the form still
			// returns Cancel.
			if (this.pseudoModalDialogState == 0) // Close form
			{
				if (this.DialogResult == DialogResult.None) this.DialogResult = DialogResult.OK;
				return;
			}

			ProjectPlan plan;
			ProjectStatusRecord status;
			ProjectWorkingTime time;
			ProjectRevenueExpense ce;
			
			// Each branch saves the visible panel through its manager, queries the array again and
			// redraws the matching tab before the view returns to the tabs.
			switch(this.pseudoModalDialogState)
			{
				// A new plan gets the project ID, the picker date and the shared text. The view
				// then moves to the last record of the reloaded list.
				case 1: // Project plan add
					plan = new ProjectPlan();
					plan.ProjectID = this.currentProjectID;
					plan.ProjectPlanDate = this.dtpProjectPlanStatusCreationDate.Value;
					plan.ProjectPlanDescription = this.txtItemDescription.Text;
					this.projectPlanManager.AddNew(plan);
					// Reload all plans and refresh tab.
					this.allProjectPlans = this.projectPlanManager.GetAllProjectPlans(this.currentProjectID);
					this.currentProjectPlanIndex = this.allProjectPlans.Length - 1;
					this.RefreshProjectPlansTab();
					break;

				// The stored plan is loaded by ID, and only its description and date are
				// overwritten before Update. The index is kept, so the tab shows whichever record
				// sits at that position after the reload.
				case 2: // Project plan edit
					plan = this.projectPlanManager.Load(this.allProjectPlans[this.currentProjectPlanIndex].ProjectPlanID);
					plan.ProjectPlanDescription = this.txtItemDescription.Text;
					plan.ProjectPlanDate = this.dtpProjectPlanStatusCreationDate.Value;
					this.projectPlanManager.Update(plan);
					// Reload all plans and refresh tab.
					this.allProjectPlans = this.projectPlanManager.GetAllProjectPlans(this.currentProjectID);
					this.RefreshProjectPlansTab();
					break;

				// A new status record is built the same way as a new plan, from the same picker
				// and text box.
				case 3: // Project status record add
					status = new ProjectStatusRecord();
					status.ProjectID = this.currentProjectID;
					status.ProjectStatusRecordDate = this.dtpProjectPlanStatusCreationDate.Value;
					status.ProjectStatusRecordDescription = this.txtItemDescription.Text;
					this.projectStatusRecordManager.AddNew(status);
					// Reload all status records and refresh tab.
					this.allProjectStatusRecords = this.projectStatusRecordManager.GetAllProjectStatusRecords(this.currentProjectID);
					this.currentProjectStatusRecordIndex = this.allProjectStatusRecords.Length - 1;
					this.RefreshProjectStatusRecordsTab();
					break;

				// Loads the stored status record by ID, overwrites its description and date, and
				// keeps the current index.
				case 4: // Project status record edit
					status = this.projectStatusRecordManager.Load(
						this.allProjectStatusRecords[this.currentProjectStatusRecordIndex].ProjectStatusRecordID);
					status.ProjectStatusRecordDescription = this.txtItemDescription.Text;
					status.ProjectStatusRecordDate = this.dtpProjectPlanStatusCreationDate.Value;
					this.projectStatusRecordManager.Update(status);
					// Reload all status records and refresh tab.
					this.allProjectStatusRecords = this.projectStatusRecordManager.GetAllProjectStatusRecords(this.currentProjectID);
					this.RefreshProjectStatusRecordsTab();
					break;
					
				// The stored date is whatever the picker holds once this branch finishes; the
				// hours must parse as a decimal.
				case 5: // Project working time add
					time = new ProjectWorkingTime();
					time.ProjectID = this.currentProjectID;
					time.ProjectWorkingTimeDate = DateTime.Today;
					// Decimal.Parse uses the current culture, so the decimal separator the user
					// types must match the device's number format.
					try
					{
						time.ProjectWorkingTimeHours = 
							Decimal.Parse(this.txtProjectWorkingTimeValueEditable.Text);
					}
					catch(Exception)
					{
						// On a bad number the close is cancelled and the method returns before the
						// state change at its end. The time panel stays open with the user's text
						// for correction, and nothing is saved.
						MessageBox.Show("Please enter valid number",
							"Invalid Number", MessageBoxButtons.OK, 
							MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						e.Cancel = true; 
						return;
					}
					time.ProjectWorkingTimeDescription = this.txtProjectWorkingTimeDescriptionEditable.Text;
					time.ProjectWorkingTimeDate = this.dtpProjectWorkingTimeDate.Value;
					this.projectWorkingTimeManager.AddNew(time);
					// Reload all working time records and refresh tab.
					this.allProjectWorkingTime = this.projectWorkingTimeManager.GetAllProjectWorkingTimes(this.currentProjectID);
					this.currentProjectWorkingTimeIndex = this.allProjectWorkingTime.Length - 1;
					this.RefreshProjectWorkingTimeTab();
					break;
				// Works like the add path, but loads the stored record by ID first and keeps the
				// current index after the reload.
				case 6: // Project working time edit
					time = this.projectWorkingTimeManager.Load(
						this.allProjectWorkingTime[this.currentProjectWorkingTimeIndex].ProjectWorkingTimeID);
					// Try to read value
					try
					{
						time.ProjectWorkingTimeHours = 
							Decimal.Parse(this.txtProjectWorkingTimeValueEditable.Text);
					}
					catch(Exception)
					{
						MessageBox.Show("Please enter valid number",
							"Invalid Number", MessageBoxButtons.OK, 
							MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						e.Cancel = true; 
						return;
					}
					time.ProjectWorkingTimeDescription = this.txtProjectWorkingTimeDescriptionEditable.Text;
					time.ProjectWorkingTimeDate = this.dtpProjectWorkingTimeDate.Value;
					this.projectWorkingTimeManager.Update(time);
					// Reload all working time records and refresh tab.
					this.allProjectWorkingTime = this.projectWorkingTimeManager.GetAllProjectWorkingTimes(this.currentProjectID);
					this.RefreshProjectWorkingTimeTab();
					break;

				// The typed value is parsed as given and negated when Expense is chosen: "25" with
				// Expense stores -25, and with Revenue stores 25.
				case 7: // Project revenue/expense add
					ce = new ProjectRevenueExpense();	
					ce.ProjectID = this.currentProjectID;
					ce.ProjectRevenueExpenseDate = DateTime.Today;
					ce.ProjectRevenueExpenseDescription = this.txtProjectRevenueExpensesDescriptionEditable.Text;
					// Try to read value
					try {ce.ProjectRevenueExpenseValue = Decimal.Parse(this.txtProjectRevenueExpensesValueEditable.Text);}
					catch(Exception)
					{
						MessageBox.Show("Please enter valid number",
							"Invalid Number", MessageBoxButtons.OK, 
							MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						e.Cancel = true; 
						return;
					}
					// Index 1 of the type combo is "Expense", so only that choice flips the sign.
					if (this.cboRevenueExpenseTypeEditable.SelectedIndex == 1) // Expense
					{
						ce.ProjectRevenueExpenseValue = ce.ProjectRevenueExpenseValue * (-1);
					}
					ce.ProjectRevenueExpenseDate = this.dtpProjectRevenuesExpencesDate.Value;
					this.projectRevenueExpenseManager.AddNew(ce);
					// Reload all revenue/expense records and refresh tab.
					this.allProjectRevenueExpense = this.projectRevenueExpenseManager.GetAllProjectRevenueExpenses(this.currentProjectID);
					this.currentProjectRevenueExpenseIndex = this.allProjectRevenueExpense.Length - 1;
					this.RefreshProjectRevenueExpenseTab();
					break;
				// Same parsing and sign rule as the add path. Afterwards the view moves to the
				// last record of the reloaded list.
				case 8: // Project revenue/expenses edit
					ce = this.projectRevenueExpenseManager.Load(
						this.allProjectRevenueExpense[this.currentProjectRevenueExpenseIndex].ProjectRevenueExpenseID);
					ce.ProjectRevenueExpenseDescription = this.txtProjectRevenueExpensesDescriptionEditable.Text;
					// Try to read value
					try {ce.ProjectRevenueExpenseValue = Decimal.Parse(this.txtProjectRevenueExpensesValueEditable.Text);}
					catch(Exception)
					{
						MessageBox.Show("Please enter valid number",
							"Invalid Number", MessageBoxButtons.OK, 
							MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						e.Cancel = true; 
						return;
					}
					if (this.cboRevenueExpenseTypeEditable.SelectedIndex == 1) // Expense
					{
						ce.ProjectRevenueExpenseValue = ce.ProjectRevenueExpenseValue * (-1);
					}
					ce.ProjectRevenueExpenseDate = this.dtpProjectRevenuesExpencesDate.Value;
					this.projectRevenueExpenseManager.Update(ce);
					// Reload all revenue/expense records and refresh tab.
					this.allProjectRevenueExpense = this.projectRevenueExpenseManager.GetAllProjectRevenueExpenses(this.currentProjectID);
					this.currentProjectRevenueExpenseIndex = this.allProjectRevenueExpense.Length - 1;
					this.RefreshProjectRevenueExpenseTab();
					break;

				// Totals have nothing to save, so confirming the totals panel just returns to the
				// tabs.
				case 9: // Project totals
					break;
			}
	
			// Stay on form
			e.Cancel = true; 
			// Every path that reaches here has cancelled the close, so confirming a panel keeps
			// the form open and brings the tab view back.
			this.ChangePseudoModalDialogState(0); // Return to form
		}

		/// <summary>
		/// Called when user presses Cancel on pseudo moda form
		/// </summary>
		private void miCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel on a panel discards its input and returns to the tabs. Only from the tab view
			// does it close the form, with a Cancel result that frmEditProject_Closing leaves in
			// place.
			if (this.pseudoModalDialogState != 0)
			{ // Close project add dialog
				this.ChangePseudoModalDialogState(0);
				return;
			}// Stay on form
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		#endregion

		#region "GUI Event Handlers"
		// Project plans
		private void cmdProjectPlanPrev_Click(object sender, System.EventArgs e)
		{
			// RefreshProjectPlansTab hides Prev at index 0, which keeps this decrement inside the
			// array.
			this.currentProjectPlanIndex--;
			this.RefreshProjectPlansTab();
		}

		private void cmdProjectPlanNext_Click(object sender, System.EventArgs e)
		{
			// Next is hidden on the last plan, so this increment stays below the array length.
			this.currentProjectPlanIndex++;
			this.RefreshProjectPlansTab();
		}

		// Project status records
		private void cmdProjectStatusRecordPrev_Click(object sender, System.EventArgs e)
		{
			// Same navigation rule as the plans tab, using the status-record index.
			this.currentProjectStatusRecordIndex--;
			this.RefreshProjectStatusRecordsTab();
		}

		private void cmdProjectStatusRecordNext_Click(object sender, System.EventArgs e)
		{
			this.currentProjectStatusRecordIndex++;
			this.RefreshProjectStatusRecordsTab();
		}

		// Project working time
		private void cmdProjectWorkingTimePrev_Click(object sender, System.EventArgs e)
		{
			// Same navigation rule, using the working time index.
			this.currentProjectWorkingTimeIndex--;
			this.RefreshProjectWorkingTimeTab();
		}

		private void cmdProjectWorkingTimeNext_Click(object sender, System.EventArgs e)
		{
			this.currentProjectWorkingTimeIndex++;
			this.RefreshProjectWorkingTimeTab();
		}

		// Project revenue/expenses
		private void cmdProjectRevenueExpensePrev_Click(object sender, System.EventArgs e)
		{
			// Same navigation rule, using the revenue/expense index.
			this.currentProjectRevenueExpenseIndex--;
			this.RefreshProjectRevenueExpenseTab();
		}

		private void cmdProjectRevenueExpenseNext_Click(object sender, System.EventArgs e)
		{
			this.currentProjectRevenueExpenseIndex++;
			this.RefreshProjectRevenueExpenseTab();
		}
		#endregion

		#region "Edit Operations"

		// GotFocus handlers.  Each just remembers the ID of the control that just got focus.
	    private void txtProjectName_GotFocus(object sender, System.EventArgs e) 
		{
			// Codes 0 to 12 number the text boxes in the order that cmenuEdit_Popup and the four
			// edit handlers switch on, so a new box needs a code here and a case in all five
			// switches. The field starts at 0, so until another box takes focus the menu acts on
			// the project name box.
			ContextMenuSourceControl = 0; 
		}
		private void txtProjectDescription_GotFocus(object sender, System.EventArgs e) 
		{
			ContextMenuSourceControl = 1; 
		}
		private void txtProjectPlanDescription_GotFocus(object sender, System.EventArgs e) 
		{
			ContextMenuSourceControl = 2; 
		}
		private void txtProjectStatusRecordDescription_GotFocus(object sender, System.EventArgs e) 
		{
			ContextMenuSourceControl = 3; 
		}
		private void txtItemDescription_GotFocus(object sender, System.EventArgs e) 
		{
			ContextMenuSourceControl = 4; 
		}
		private void txtProjectWorkingTimeValue_GotFocus(object sender, System.EventArgs e) 
		{
			ContextMenuSourceControl = 5; 
		}
		private void txtProjectWorkingTimeDescription_GotFocus(object sender, System.EventArgs e) 
		{
			ContextMenuSourceControl = 6; 
		}
		private void txtProjectWorkingTimeValueEditable_GotFocus(object sender, System.EventArgs e) 
		{
			ContextMenuSourceControl = 7; 
		}
		private void txtProjectWorkingTimeDescriptionEditable_GotFocus(object sender, System.EventArgs e) 
		{
			ContextMenuSourceControl = 8; 
		}
		private void txtProjectRevenueExpenseValue_GotFocus(object sender, System.EventArgs e) 
		{
			ContextMenuSourceControl = 9; 
		}
		private void txtProjectRevenueExpenseDescription_GotFocus(object sender, System.EventArgs e) 
		{
			ContextMenuSourceControl = 10; 
		}
		private void txtProjectRevenueExpensesValueEditable_GotFocus(object sender, System.EventArgs e) 
		{
			ContextMenuSourceControl = 11; 
		}
		private void txtProjectRevenueExpensesDescriptionEditable_GotFocus(object sender, System.EventArgs e) 
		{
			ContextMenuSourceControl = 12; 
		}

		// Called when context menu is popped up, so the state of the menu items
		// can be modified based on the state of the app
		private void cmenuEdit_Popup(object sender, System.EventArgs e)
		{
			// Passes the menu and the remembered box to Clipboard.OnMenuPopup. Any code outside 0
			// to 12 leaves the menu as it is.
			switch (ContextMenuSourceControl) 
			{    
				case 0: Clipboard.OnMenuPopup(cmenuEdit, this.txtProjectName); break;      
				case 1: Clipboard.OnMenuPopup(cmenuEdit, this.txtProjectDescription); break;
				case 2: Clipboard.OnMenuPopup(cmenuEdit, this.txtProjectPlanDescription); break;
				case 3: Clipboard.OnMenuPopup(cmenuEdit, this.txtProjectStatusRecordDescription); break;
				case 4: Clipboard.OnMenuPopup(cmenuEdit, this.txtItemDescription); break;
				case 5: Clipboard.OnMenuPopup(cmenuEdit, this.txtProjectWorkingTimeValue); break;
				case 6: Clipboard.OnMenuPopup(cmenuEdit, this.txtProjectWorkingTimeDescription); break;
				case 7: Clipboard.OnMenuPopup(cmenuEdit, this.txtProjectWorkingTimeValueEditable); break;
				case 8: Clipboard.OnMenuPopup(cmenuEdit, this.txtProjectWorkingTimeDescriptionEditable); break;
				case 9: Clipboard.OnMenuPopup(cmenuEdit, this.txtProjectRevenueExpenseValue); break;
				case 10: Clipboard.OnMenuPopup(cmenuEdit, this.txtProjectRevenueExpenseDescription); break;
				case 11: Clipboard.OnMenuPopup(cmenuEdit, this.txtProjectRevenueExpensesValueEditable); break;
				case 12: Clipboard.OnMenuPopup(cmenuEdit, this.txtProjectRevenueExpensesDescriptionEditable); break;
				default: return;
			} 
		} 
		
		// Called when user clicks the "Cut" context menu item
		private void miCut_Click(object sender, System.EventArgs e)
		{
			// Cut goes to the box matching the remembered code; an unknown code does nothing.
			switch (ContextMenuSourceControl) 
			{
				case 0: Clipboard.EditMenuCut(this.txtProjectName); break;
				case 1: Clipboard.EditMenuCut(this.txtProjectDescription);break;
				case 2: Clipboard.EditMenuCut(this.txtProjectPlanDescription);break;
				case 3: Clipboard.EditMenuCut(this.txtProjectStatusRecordDescription);break;
				case 4: Clipboard.EditMenuCut(this.txtItemDescription);break;
				case 5: Clipboard.EditMenuCut(this.txtProjectWorkingTimeValue);break;
				case 6: Clipboard.EditMenuCut(this.txtProjectWorkingTimeDescription);break;
				case 7: Clipboard.EditMenuCut(this.txtProjectWorkingTimeValueEditable);break;
				case 8: Clipboard.EditMenuCut(this.txtProjectWorkingTimeDescriptionEditable);break;
				case 9: Clipboard.EditMenuCut(this.txtProjectRevenueExpenseValue);break;
				case 10: Clipboard.EditMenuCut(this.txtProjectRevenueExpenseDescription);break;
				case 11: Clipboard.EditMenuCut(this.txtProjectRevenueExpensesValueEditable);break;
				case 12: Clipboard.EditMenuCut(this.txtProjectRevenueExpensesDescriptionEditable);break;
				default: return;
			} 
		} 

		// Called when user clicks the "Copy" context menu item
		private void miCopy_Click(object sender, System.EventArgs e)
		{
			// Copy uses the same code-to-box mapping as Cut.
			switch (ContextMenuSourceControl) 
			{
				case 0: Clipboard.EditMenuCopy(this.txtProjectName); break;
				case 1: Clipboard.EditMenuCopy(this.txtProjectDescription);break;
				case 2: Clipboard.EditMenuCopy(this.txtProjectPlanDescription);break;
				case 3: Clipboard.EditMenuCopy(this.txtProjectStatusRecordDescription);break;
				case 4: Clipboard.EditMenuCopy(this.txtItemDescription);break;
				case 5: Clipboard.EditMenuCopy(this.txtProjectWorkingTimeValue);break;
				case 6: Clipboard.EditMenuCopy(this.txtProjectWorkingTimeDescription);break;
				case 7: Clipboard.EditMenuCopy(this.txtProjectWorkingTimeValueEditable);break;
				case 8: Clipboard.EditMenuCopy(this.txtProjectWorkingTimeDescriptionEditable);break;
				case 9: Clipboard.EditMenuCopy(this.txtProjectRevenueExpenseValue);break;
				case 10: Clipboard.EditMenuCopy(this.txtProjectRevenueExpenseDescription);break;
				case 11: Clipboard.EditMenuCopy(this.txtProjectRevenueExpensesValueEditable);break;
				case 12: Clipboard.EditMenuCopy(this.txtProjectRevenueExpensesDescriptionEditable);break;
				default: return;
			} 
		} 

		// Called when user clicks the "Paste" context menu item
		private void miPaste_Click(object sender, System.EventArgs e)
		{
			// Paste uses the same mapping, including for the read-only boxes on the record tabs.
			switch (ContextMenuSourceControl) 
			{
				case 0: Clipboard.EditMenuPaste(this.txtProjectName); break;
				case 1: Clipboard.EditMenuPaste(this.txtProjectDescription);break;
				case 2: Clipboard.EditMenuPaste(this.txtProjectPlanDescription);break;
				case 3: Clipboard.EditMenuPaste(this.txtProjectStatusRecordDescription);break;
				case 4: Clipboard.EditMenuPaste(this.txtItemDescription);break;
				case 5: Clipboard.EditMenuPaste(this.txtProjectWorkingTimeValue);break;
				case 6: Clipboard.EditMenuPaste(this.txtProjectWorkingTimeDescription);break;
				case 7: Clipboard.EditMenuPaste(this.txtProjectWorkingTimeValueEditable);break;
				case 8: Clipboard.EditMenuPaste(this.txtProjectWorkingTimeDescriptionEditable);break;
				case 9: Clipboard.EditMenuPaste(this.txtProjectRevenueExpenseValue);break;
				case 10: Clipboard.EditMenuPaste(this.txtProjectRevenueExpenseDescription);break;
				case 11: Clipboard.EditMenuPaste(this.txtProjectRevenueExpensesValueEditable);break;
				case 12: Clipboard.EditMenuPaste(this.txtProjectRevenueExpensesDescriptionEditable);break;
				default: return;
			} 
		} 
		// Called when user click "Insert Date" contenxt menu item
		private void miInsertDate_Click(object sender, System.EventArgs e)
		{
			// Insert Date uses the same mapping as the other edit actions.
			switch (ContextMenuSourceControl) 
			{
				case 0: Clipboard.EditMenuInsertDate(this.txtProjectName); break;
				case 1: Clipboard.EditMenuInsertDate(this.txtProjectDescription);break;
				case 2: Clipboard.EditMenuInsertDate(this.txtProjectPlanDescription);break;
				case 3: Clipboard.EditMenuInsertDate(this.txtProjectStatusRecordDescription);break;
				case 4: Clipboard.EditMenuInsertDate(this.txtItemDescription);break;
				case 5: Clipboard.EditMenuInsertDate(this.txtProjectWorkingTimeValue);break;
				case 6: Clipboard.EditMenuInsertDate(this.txtProjectWorkingTimeDescription);break;
				case 7: Clipboard.EditMenuInsertDate(this.txtProjectWorkingTimeValueEditable);break;
				case 8: Clipboard.EditMenuInsertDate(this.txtProjectWorkingTimeDescriptionEditable);break;
				case 9: Clipboard.EditMenuInsertDate(this.txtProjectRevenueExpenseValue);break;
				case 10: Clipboard.EditMenuInsertDate(this.txtProjectRevenueExpenseDescription);break;
				case 11: Clipboard.EditMenuInsertDate(this.txtProjectRevenueExpensesValueEditable);break;
				case 12: Clipboard.EditMenuInsertDate(this.txtProjectRevenueExpensesDescriptionEditable);break;
				default: return;
			} 
		} 
		#endregion

		#region "Totals"
		/// <summary>
		/// Each change to either end of the range recomputes totals from the arrays already in
		/// memory.
		/// </summary>
		private void dtpStartDate_ValueChanged(object sender, System.EventArgs e)
		{
			this.CalculateTotals();
		}

		private void dtpEndDate_ValueChanged(object sender, System.EventArgs e)
		{
			this.CalculateTotals();
		}

		/// <summary>
		/// Sums hours and money from the loaded arrays rather than running a new query, so the
		/// result matches the last reload. A record counts when its date lies between the start and
		/// end picker values inclusive, or for any date when All Records is checked.
		/// </summary>
		private void CalculateTotals()
		{

  
		    decimal time = 0;
		    decimal revenue = 0;
		    decimal expense = 0;
  
		    for (int i = 0; i < this.allProjectWorkingTime.Length; i++)
		    {
			    if (
				    (this.allProjectWorkingTime[i].ProjectWorkingTimeDate >= this.dtpStartDate.Value &&
				    this.allProjectWorkingTime[i].ProjectWorkingTimeDate <= this.dtpEndDate.Value) ||
				    this.chkAllRecords.Checked)
			    {
				    time += this.allProjectWorkingTime[i].ProjectWorkingTimeHours;
			    }
		    }
		  
		    for (int i = 0; i < this.allProjectRevenueExpense.Length; i++)
		    {	// Revenue
			    // Values above zero are revenues. Zero and negative values go to expenses by
			    // magnitude, and a zero adds nothing. Records of 100, -30 and -45, all in range,
			    // give a revenue of 100 and an expense of 75.
			    if (this.allProjectRevenueExpense[i].ProjectRevenueExpenseValue > 0)
			    {
				    if (
					    (this.allProjectRevenueExpense[i].ProjectRevenueExpenseDate >= this.dtpStartDate.Value &&
					    this.allProjectRevenueExpense[i].ProjectRevenueExpenseDate <= this.dtpEndDate.Value) ||
					    this.chkAllRecords.Checked)
				    {
					    revenue += this.allProjectRevenueExpense[i].ProjectRevenueExpenseValue;
				    }
			    }
			    else
			    {
				    if (
					    (this.allProjectRevenueExpense[i].ProjectRevenueExpenseDate >= this.dtpStartDate.Value &&
					    this.allProjectRevenueExpense[i].ProjectRevenueExpenseDate <= this.dtpEndDate.Value) ||
					    this.chkAllRecords.Checked)
				    {
					    expense += Math.Abs(this.allProjectRevenueExpense[i].ProjectRevenueExpenseValue);
				    }
			    }
		    }			  

		    // Zero is handled separately because a format made only of # digits prints nothing for
		    // zero. With this format 1234.5 hours show as "1,234.5 hrs." and 0.25 as ".25 hrs.".
		    this.lblProjectTimeTotal.Text = (time != 0) ? time.ToString("###,###,###,###,###,###,###.##") + " hrs." : "0 hrs."; 
		    // Revenues and expenses use the same pattern with a leading dollar sign, so 1200 shows
		    // as "$1,200".
		    this.lblProjectRevenuesTotal.Text = (revenue != 0) ? revenue.ToString("$###,###,###,###,###,###,###.##") : "$0"; 
		    this.lblProjectExpensesTotal.Text = (expense != 0) ? expense.ToString("$###,###,###,###,###,###,###.##") : "$0"; 
		  
		    // For the NET, there are two scenarios: NET is positive, or NET is negative.  It needs to be handled differently in each case, so
		    // we use and if statement to examine which scenario is in use and act accordingly.  If it's negative, we enclose the value in
		    // parenthesis
		    if (revenue - expense >= 0) 
		    {
			    // Revenue 300 with expense 300 gives "$0", and revenue 500 with expense 200 gives
			    // "$300".
			    this.lblProjectNetTotal.Text = (revenue - expense != 0) ? (revenue - expense).ToString("$###,###,###,###,###,###,###.##") : "$0";
		    } 
		    else 
		    {
			    // Revenue 100 with expense 250 gives " ( $150 ) ": the magnitude of the shortfall
			    // in parentheses.
			    this.lblProjectNetTotal.Text = " ( " +  (expense - revenue).ToString("$###,###,###,###,###,###,###.##") + " ) "; // Parenthesis mean money is owned
		    }
  
		  }

		private void chkAllRecords_Click(object sender, System.EventArgs e)
		{
			// With All Records checked, the range pickers are hidden because the date test is
			// bypassed. Totals are recomputed either way.
			if (this.chkAllRecords.Checked)
			{
				this.dtpStartDate.Visible = false;
				this.dtpEndDate.Visible = false;
			}
			else
			{
				this.dtpStartDate.Visible = true;
				this.dtpEndDate.Visible = true;
			}
			this.CalculateTotals();
		}
		#endregion

		/// <summary>
		/// Reapplies the layout whenever the soft input panel is shown or hidden.
		/// </summary>
		private void mainInputPanel_EnabledChanged(object sender, System.EventArgs e)
		{
			InputPanelChanged(this.mainInputPanel.Enabled);
		}
		/// <summary>
		/// With the input panel up, the tab control shrinks from 272 to 192 pixels, and each bottom
		/// button and multiline box moves up or shrinks by the same 80 pixels: buttons go from 224
		/// to 144 and the detail description from 136 to 56. The panel-down branch restores the
		/// sizes set in InitializeComponent.
		/// </summary>
		private void InputPanelChanged(bool enabled)
		{
			if (enabled)
			{
				this.tabControl1.Height = 192;

				// "Calculate totals" button.
				this.cmdCalculateTotals.Top = 142;
				// "Project Plans" tab
				this.cmdProjectPlanAdd.Top = 144;
				this.cmdProjectPlanEdit.Top = 144;
				this.cmdProjectPlanDelete.Top = 144;
				this.txtProjectDescription.Height = 56;
				this.txtProjectPlanDescription.Height = 80;
				this.txtProjectStatusRecordDescription.Height = 80;
				
				// "Project Status Records" tab
				this.cmdProjectStatusRecordAdd.Top = 144;
				this.cmdProjectStatusRecordEdit.Top = 144;
				this.cmdProjectStatusRecordDelete.Top = 144;
				// "Project Working Time" tab
				this.cmdProjectWorkingTimeAdd.Top = 144;
				this.cmdProjectWorkingTimeEdit.Top = 144;
				this.cmdProjectWorkingTimeDelete.Top = 144;
				this.txtProjectWorkingTimeDescription.Height = 56;
				// "Project Revenues/Expenses" tab
				this.cmdProjectRevenueExpenseAdd.Top = 144;
				this.cmdProjectRevenueExpenseEdit.Top = 144;
				this.cmdProjectRevenueExpenseDelete.Top = 144;
				this.txtProjectRevenueExpenseDescription.Height = 56;

				// "Message box"
				this.txtItemDescription.Height = 144;

				// "Working Time Editable"
				this.txtProjectWorkingTimeDescriptionEditable.Height = 120;

				// "Revenues Expenses Editable"
				this.txtProjectRevenueExpensesDescriptionEditable.Height = 120;
				return;
			}
			// Panel down: restore the designer positions and heights, each 80 pixels larger than
			// in the branch above.
			this.tabControl1.Height = 272;

			// "Calculate totals" button.
			this.cmdCalculateTotals.Top = 222;
			// "Project Plans" tab
			this.cmdProjectPlanAdd.Top = 224;
			this.cmdProjectPlanEdit.Top = 224;
			this.cmdProjectPlanDelete.Top = 224;
			this.txtProjectDescription.Height = 136;
			this.txtProjectPlanDescription.Height = 160;
			this.txtProjectStatusRecordDescription.Height = 160;

			// "Project Status Records" tab
			this.cmdProjectStatusRecordAdd.Top = 224;
			this.cmdProjectStatusRecordEdit.Top = 224;
			this.cmdProjectStatusRecordDelete.Top = 224;
			// "Project Working Time" tab
			this.cmdProjectWorkingTimeAdd.Top = 224;
			this.cmdProjectWorkingTimeEdit.Top = 224;
			this.cmdProjectWorkingTimeDelete.Top = 224;
			this.txtProjectWorkingTimeDescription.Height = 136;
			// "Project Revenues/Expenses" tab
			this.cmdProjectRevenueExpenseAdd.Top = 224;
			this.cmdProjectRevenueExpenseEdit.Top = 224;
			this.cmdProjectRevenueExpenseDelete.Top = 224;
			this.txtProjectRevenueExpenseDescription.Height = 136;

			// "Message box"
			this.txtItemDescription.Height = 224;

			// "Working Time Editable"
			this.txtProjectWorkingTimeDescriptionEditable.Height = 200;

			// "Revenues Expenses Editable"
			this.txtProjectRevenueExpensesDescriptionEditable.Height = 200;
		}

		/// <summary>
		/// Switching tabs closes any open picker drop-down, with the same null-guarded calls that
		/// ChangePseudoModalDialogState makes.
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Close down all date time pickers
			if (this.dtpEndDate != null){this.dtpEndDate.ForceCloseUp();}
			if (this.dtpProjectDue != null){this.dtpProjectDue.ForceCloseUp();}
			if (this.dtpProjectPlanStatusCreationDate != null){this.dtpProjectPlanStatusCreationDate.ForceCloseUp();}
			if (this.dtpProjectRevenuesExpencesDate != null){this.dtpProjectRevenuesExpencesDate.ForceCloseUp();}
			if (this.dtpProjectWorkingTimeDate != null){this.dtpProjectWorkingTimeDate.ForceCloseUp();}
			if (this.dtpStartDate != null){this.dtpStartDate.ForceCloseUp();}
		}
		
	}
}
