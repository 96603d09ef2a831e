/*
 * Shows a fixed export dialog where the user picks a date range (start and end pickers, or "All
 * Dates") and which of five project record groups to include. The choice controls are public
 * fields, so the values stay readable after the dialog closes. The constructor first runs
 * InitializeComponent, then swaps two placeholder labels for runtime-built date pickers. The
 * Cancel menu item closes with DialogResult.Cancel, and any other close is turned into OK by the
 * Closing handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace PPMAdv
{
    /// <summary>
    /// Summary description for frmExport.
    /// </summary>
    public class frmExport : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MenuItem miCancel;
        public System.Windows.Forms.CheckBox chkProjectHeader;
        public System.Windows.Forms.CheckBox chkProjectPlans;
        public System.Windows.Forms.CheckBox chkProjectStatus;
        public System.Windows.Forms.CheckBox chkProjectTime;
        public System.Windows.Forms.CheckBox chkProjectRevenueExpense;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// These labels only reserve a position and size in the designer layout; the constructor
        /// replaces each with a date picker.
        /// </summary>
        private System.Windows.Forms.Label lblStartDatePlaceholder;
        private System.Windows.Forms.Label lblEndDatePlaceholder;
        public System.Windows.Forms.CheckBox chkAllDates;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.MainMenu mainMenu1;
        /// <summary>
        /// The date pickers are created in the constructor, not in InitializeComponent, so they are
        /// null until the constructor has finished.
        /// </summary>
        public PPMAdv.Utils.DateTimePicker dtpStartDate;
        public PPMAdv.Utils.DateTimePicker dtpEndDate;
	
        public frmExport()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // This must come after InitializeComponent, because the placeholder's Location, Size
            // and Parent (the form) are only set there.
            this.dtpStartDate = new PPMAdv.Utils.DateTimePicker();
            this.dtpStartDate.Location = lblStartDatePlaceholder.Location;
            this.dtpStartDate.Size = lblStartDatePlaceholder.Size;
            this.dtpStartDate.Format = PPMAdv.Utils.DateTimePickerFormat.Short;
            this.dtpStartDate.Value = DateTime.Today;
            this.lblStartDatePlaceholder.Parent.Controls.Add(dtpStartDate);
            // The placeholder is removed, so the picker takes over exactly its slot, for example
            // (104, 8) at 112x20 for the start date.
            this.lblStartDatePlaceholder.Parent.Controls.Remove(lblStartDatePlaceholder);
            dtpStartDate.Value = DateTime.Today;

            // The end date picker is swapped in the same way, so both pickers start on today's
            // date.
            this.dtpEndDate = new PPMAdv.Utils.DateTimePicker();
            this.dtpEndDate.Location = lblEndDatePlaceholder.Location;
            this.dtpEndDate.Size = lblEndDatePlaceholder.Size;
            this.dtpEndDate.Format = PPMAdv.Utils.DateTimePickerFormat.Short;
            this.dtpEndDate.Value = DateTime.Today;
            this.lblEndDatePlaceholder.Parent.Controls.Add(dtpEndDate);
            this.lblEndDatePlaceholder.Parent.Controls.Remove(lblEndDatePlaceholder);
            dtpEndDate.Value = DateTime.Today;

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }





        /// <summary>
        /// All five record groups start checked, overriding the designer default of unchecked.
        /// </summary>
        private void frmExport_Load(object sender, EventArgs e)
        {
            chkProjectHeader.Checked = true;
            chkProjectPlans.Checked = true;
            chkProjectStatus.Checked = true;
            chkProjectTime.Checked = true;
            chkProjectRevenueExpense.Checked = true;
        }

        /// <summary>
        /// "All Dates" starts unchecked, so both pickers are visible at first; hiding them does not
        /// reset their Value.
        /// </summary>
        private void chkAllDates_CheckStateChanged(object sender, EventArgs e)
        {
            if (chkAllDates.Checked == true)
            {
                dtpStartDate.Visible= false;
                dtpEndDate.Visible= false;
            }
            else
            {
                dtpStartDate.Visible = true;
                dtpEndDate.Visible = true;
            }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmExport));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.miCancel = new System.Windows.Forms.MenuItem();
            this.chkProjectHeader = new System.Windows.Forms.CheckBox();
            this.chkProjectPlans = new System.Windows.Forms.CheckBox();
            this.chkProjectStatus = new System.Windows.Forms.CheckBox();
            this.chkProjectTime = new System.Windows.Forms.CheckBox();
            this.chkProjectRevenueExpense = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblStartDatePlaceholder = new System.Windows.Forms.Label();
            this.lblEndDatePlaceholder = new System.Windows.Forms.Label();
            this.chkAllDates = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.miCancel);
            // 
            // miCancel
            // 
            this.miCancel.Text = "Cancel";
            this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
            // 
            // chkProjectHeader
            // 
            this.chkProjectHeader.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.chkProjectHeader.Location = new System.Drawing.Point(32, 96);
            this.chkProjectHeader.Size = new System.Drawing.Size(184, 20);
            this.chkProjectHeader.Text = "Project Header";
            // 
            // chkProjectPlans
            // 
            this.chkProjectPlans.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.chkProjectPlans.Location = new System.Drawing.Point(32, 120);
            this.chkProjectPlans.Size = new System.Drawing.Size(184, 20);
            this.chkProjectPlans.Text = "Project Plans";
            // 
            // chkProjectStatus
            // 
            this.chkProjectStatus.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.chkProjectStatus.Location = new System.Drawing.Point(32, 144);
            this.chkProjectStatus.Size = new System.Drawing.Size(184, 20);
            this.chkProjectStatus.Text = "Project Status Records";
            // 
            // chkProjectTime
            // 
            this.chkProjectTime.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.chkProjectTime.Location = new System.Drawing.Point(32, 168);
            this.chkProjectTime.Size = new System.Drawing.Size(184, 20);
            this.chkProjectTime.Text = "Project Time";
            // 
            // chkProjectRevenueExpense
            // 
            this.chkProjectRevenueExpense.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.chkProjectRevenueExpense.Location = new System.Drawing.Point(32, 192);
            this.chkProjectRevenueExpense.Size = new System.Drawing.Size(184, 20);
            this.chkProjectRevenueExpense.Text = "Project Revenue/Expenses";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(16, 8);
            this.label2.Size = new System.Drawing.Size(80, 20);
            this.label2.Text = "Start Date:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(16, 32);
            this.label3.Size = new System.Drawing.Size(80, 20);
            this.label3.Text = "End Date:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblStartDatePlaceholder
            // 
            this.lblStartDatePlaceholder.Location = new System.Drawing.Point(104, 8);
            this.lblStartDatePlaceholder.Size = new System.Drawing.Size(112, 20);
            // 
            // lblEndDatePlaceholder
            // 
            this.lblEndDatePlaceholder.Location = new System.Drawing.Point(104, 32);
            this.lblEndDatePlaceholder.Size = new System.Drawing.Size(112, 20);
            // 
            // chkAllDates
            // 
            this.chkAllDates.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.chkAllDates.Location = new System.Drawing.Point(104, 56);
            this.chkAllDates.Size = new System.Drawing.Size(112, 20);
            this.chkAllDates.Text = "All Dates";
            this.chkAllDates.CheckStateChanged += new System.EventHandler(this.chkAllDates_CheckStateChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(32, 72);
            this.label4.Size = new System.Drawing.Size(184, 20);
            this.label4.Text = "__________________________";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(32, 208);
            this.label5.Size = new System.Drawing.Size(184, 16);
            this.label5.Text = "__________________________";
            // 
            // frmExport
            // 
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Controls.Add(this.chkAllDates);
            this.Controls.Add(this.lblEndDatePlaceholder);
            this.Controls.Add(this.lblStartDatePlaceholder);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.chkProjectRevenueExpense);
            this.Controls.Add(this.chkProjectTime);
            this.Controls.Add(this.chkProjectStatus);
            this.Controls.Add(this.chkProjectPlans);
            this.Controls.Add(this.chkProjectHeader);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            this.Menu = this.mainMenu1;
            this.Text = "PPM - Export";
            this.Load += new System.EventHandler(this.frmExport_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmExport_Closing);
        }
        #endregion

        /// <summary>
        /// The result is set to Cancel before Close, so the Closing handler sees a value other than
        /// None and keeps it.
        /// </summary>
        private void miCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }			

        /// <summary>
        /// The device's (ok) button closes the dialog with OK; Cancel has set its result already.
        /// </summary>
        private void frmExport_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.DialogResult == DialogResult.None) this.DialogResult = DialogResult.OK;
        }



    }
}
