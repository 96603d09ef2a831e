/*
 * Shows the About dialog, which reports the trial or registration state from SK and lets the user
 * enter a registration key. On load it fills the version, status text, owner name and stored key.
 * The Register button saves the typed key, then checks it against the device owner name and closes
 * the form on success.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using PPMAdv.Utils;

namespace PPMAdv
{
    public class frmAbout : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pboxProgramIcon;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblRegistsred;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblOwnerID;
        private System.Windows.Forms.TextBox txtRegKey;
        private System.Windows.Forms.Button cmdApplyKey;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.MainMenu mainMenu1;

        public frmAbout()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmAbout));
            this.pboxProgramIcon = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblRegistsred = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblOwnerID = new System.Windows.Forms.Label();
            this.txtRegKey = new System.Windows.Forms.TextBox();
            this.cmdApplyKey = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            // 
            // pboxProgramIcon
            // 
            this.pboxProgramIcon.Image = ((System.Drawing.Image)(resources.GetObject("pboxProgramIcon.Image")));
            this.pboxProgramIcon.Location = new System.Drawing.Point(8, 8);
            this.pboxProgramIcon.Size = new System.Drawing.Size(32, 32);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(56, 0);
            this.label1.Size = new System.Drawing.Size(176, 16);
            this.label1.Text = "Rallenor Research";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(8, 48);
            this.lblVersion.Size = new System.Drawing.Size(224, 16);
            this.lblVersion.Text = "Version:";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 64);
            this.label4.Size = new System.Drawing.Size(224, 16);
            this.label4.Text = "© 2005 by Rallenor Research";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(56, 16);
            this.label3.Size = new System.Drawing.Size(176, 32);
            this.label3.Text = "Advanced Personal Projects Manager";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 80);
            this.label5.Size = new System.Drawing.Size(224, 16);
            this.label5.Text = "http://www.rallenor.example/ppm";
            // 
            // lblRegistsred
            // 
            this.lblRegistsred.Location = new System.Drawing.Point(8, 200);
            this.lblRegistsred.Size = new System.Drawing.Size(224, 48);
            this.lblRegistsred.Text = "This is a registered copy.";
            this.lblRegistsred.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label6.Location = new System.Drawing.Point(8, 120);
            this.label6.Size = new System.Drawing.Size(72, 16);
            this.label6.Text = "Owner:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label7.Location = new System.Drawing.Point(8, 136);
            this.label7.Size = new System.Drawing.Size(72, 16);
            this.label7.Text = "Reg. Key:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblOwnerID
            // 
            this.lblOwnerID.Location = new System.Drawing.Point(80, 120);
            this.lblOwnerID.Size = new System.Drawing.Size(152, 16);
            // 
            // txtRegKey
            // 
            this.txtRegKey.Location = new System.Drawing.Point(80, 136);
            this.txtRegKey.Size = new System.Drawing.Size(152, 22);
            this.txtRegKey.Text = "";
            // 
            // cmdApplyKey
            // 
            this.cmdApplyKey.Location = new System.Drawing.Point(80, 160);
            this.cmdApplyKey.Text = "Register";
            this.cmdApplyKey.Click += new System.EventHandler(this.cmdApplyKey_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 96);
            this.label2.Size = new System.Drawing.Size(224, 20);
            this.label2.Text = "support@rallenor.example";
            // 
            // frmAbout
            // 
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmdApplyKey);
            this.Controls.Add(this.txtRegKey);
            this.Controls.Add(this.lblOwnerID);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lblRegistsred);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pboxProgramIcon);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
            this.Text = "PPM - About";
            this.Load += new System.EventHandler(this.frmAbout_Load);
        }

        /// <summary>
        /// Picks the status text from CheckRegState; a registered copy hides the Register button
        /// and makes the key box read-only.
        /// </summary>
        private void frmAbout_Load(object sender, System.EventArgs e)
        {
            lblVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
            int regState = SK.CheckRegState();
            if (regState == 1) // Expired
            {
                lblRegistsred.Text = "The trial period for this program has expired. Please register the program.";
            }
            if (regState == 3) // Registered
            {
                lblRegistsred.Text = "This is a registered copy.";
                cmdApplyKey.Visible = false;
                txtRegKey.ReadOnly = true;
            }
            if (regState == 0) // Trial
            {
                // Calls DaysLeft again to get the number of days shown in the text.
                lblRegistsred.Text = "This is a shareware copy of the program. You can use it for free for another " + SK.DaysLeft() + " day(s).";
            }
            // Without an owner name IsRegistered can never succeed, because the key is derived
            // from that name.
            if (SK.OwnerName() == "")
            {
                MessageBox.Show("Please set owner's name for this device by opening Start->Settings->Owner Information->Name.\n\nYou will not be able to register the program until the device owner's name is set.", "PPM Registration");
            }
            lblOwnerID.Text = SK.OwnerName();
            txtRegKey.Text = SK.RegKey();
        }

        private void cmdApplyKey_Click(object sender, System.EventArgs e)
        {
            // The key is saved first because IsRegistered reads it back from the registry instead
            // of taking it as an argument.
            SK.Register(txtRegKey.Text);
            if (SK.IsRegistered(SK.OwnerName()))
            {
                MessageBox.Show("Thank you for registering the program", "PPM Registration", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                Close();
            }
            else
            {
                MessageBox.Show("Invalid registration key", "PPM Registration", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
    }
}
