/*
 * Runs the new-project dialog: the designer layout builds name, status, due-date and two
 * description fields, then the constructor puts a date picker where a label placeholder was. The
 * result is set on two paths. The Cancel menu sets Cancel before closing, and the Closing handler
 * turns any other close into OK, so the caller reads the public fields whenever the result is OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PPMAdv
{
    /// <summary>
    /// New project dialog. Form1.AddProject fills the status list, reads the fields after the
    /// dialog closes with OK and shows it again while a field is empty.
    /// </summary>
    public class frmNewProject : System.Windows.Forms.Form
    {
        /// <summary>
        /// Public so the caller can fill and read them.
        /// </summary>
        public System.Windows.Forms.TextBox txtProjectName;
        public System.Windows.Forms.ComboBox cboProjectStatus;
        public System.Windows.Forms.TextBox txtProjectDescription;
        public System.Windows.Forms.TextBox txtProjectPlanDescription;
        public PPMAdv.Utils.DateTimePicker dtpProjectDue;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblDueOnPlaceholder;
        private System.Windows.Forms.MenuItem miCancel;
        private System.Windows.Forms.MainMenu mainMenu1;

        public frmNewProject()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The picker takes the placeholder label's place, as in frmExport.
            this.dtpProjectDue = new PPMAdv.Utils.DateTimePicker();
            // The placeholder is created by InitializeComponent, so this has to run after it;
            // copying its bounds puts the picker at (56, 56), 176 by 20, beside the Due On label.
            this.dtpProjectDue.Location = lblDueOnPlaceholder.Location;
            this.dtpProjectDue.Size = lblDueOnPlaceholder.Size;
            this.dtpProjectDue.Format = PPMAdv.Utils.DateTimePickerFormat.Short;
            // The picker starts at today, so a caller that never touches it reads today's date.
            this.dtpProjectDue.Value = DateTime.Today;
            // The picker is added through the placeholder's parent before the placeholder is
            // removed, because after the removal Parent no longer leads to the form.
            this.lblDueOnPlaceholder.Parent.Controls.Add(dtpProjectDue);
            this.lblDueOnPlaceholder.Parent.Controls.Remove(lblDueOnPlaceholder);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmNewProject));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.miCancel = new System.Windows.Forms.MenuItem();
            this.txtProjectName = new System.Windows.Forms.TextBox();
            this.cboProjectStatus = new System.Windows.Forms.ComboBox();
            this.txtProjectDescription = new System.Windows.Forms.TextBox();
            this.txtProjectPlanDescription = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblDueOnPlaceholder = new System.Windows.Forms.Label();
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
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(0, 8);
            this.label1.Size = new System.Drawing.Size(56, 20);
            this.label1.Text = "Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtProjectName
            // 
            this.txtProjectName.Location = new System.Drawing.Point(56, 8);
            this.txtProjectName.Size = new System.Drawing.Size(176, 22);
            this.txtProjectName.Text = "";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(0, 32);
            this.label2.Size = new System.Drawing.Size(56, 20);
            this.label2.Text = "Status:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboProjectStatus
            // 
            this.cboProjectStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProjectStatus.Location = new System.Drawing.Point(56, 32);
            this.cboProjectStatus.Size = new System.Drawing.Size(176, 22);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(0, 56);
            this.label3.Size = new System.Drawing.Size(56, 20);
            this.label3.Text = "Due On:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblDueOnPlaceholder
            // 
            this.lblDueOnPlaceholder.Location = new System.Drawing.Point(56, 56);
            this.lblDueOnPlaceholder.Size = new System.Drawing.Size(176, 20);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(8, 80);
            this.label4.Size = new System.Drawing.Size(224, 16);
            this.label4.Text = "Description:";
            // 
            // txtProjectDescription
            // 
            this.txtProjectDescription.Location = new System.Drawing.Point(8, 96);
            this.txtProjectDescription.Multiline = true;
            this.txtProjectDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtProjectDescription.Size = new System.Drawing.Size(224, 72);
            this.txtProjectDescription.Text = "";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(8, 176);
            this.label5.Size = new System.Drawing.Size(224, 16);
            this.label5.Text = "Project Plan:";
            // 
            // txtProjectPlanDescription
            // 
            this.txtProjectPlanDescription.Location = new System.Drawing.Point(8, 192);
            this.txtProjectPlanDescription.Multiline = true;
            this.txtProjectPlanDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtProjectPlanDescription.Size = new System.Drawing.Size(224, 72);
            this.txtProjectPlanDescription.Text = "";
            // 
            // frmNewProject
            // 
            this.ClientSize = new System.Drawing.Size(240, 292);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Controls.Add(this.txtProjectPlanDescription);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtProjectDescription);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblDueOnPlaceholder);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cboProjectStatus);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtProjectName);
            this.Controls.Add(this.label1);
            this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            this.Menu = this.mainMenu1;
            this.Text = "PPM - New Project";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmNewProject_Closing);
        }
        #endregion

        private void miCancel_Click(object sender, EventArgs e)
        {
            // Setting Cancel before Close lets the Closing handler see a result other than None
            // and leave it alone.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The device's (ok) button closes the dialog with OK; Cancel has set its result already.
        /// </summary>
        private void frmNewProject_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only a result still at None becomes OK, so a Cancel set by the menu survives while
            // every other close counts as confirmation.
            if (this.DialogResult == DialogResult.None) this.DialogResult = DialogResult.OK;
        }
    }
}
