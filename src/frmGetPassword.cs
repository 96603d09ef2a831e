/*
 * Shows a small dialog that asks for a password in a text box masked with '*'. The Cancel menu
 * item closes it with DialogResult.Cancel, and any other close becomes OK. The text box is public,
 * so the entered text can still be read after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PPMAdv
{
    /// <summary>
    /// Summary description for frmGetPassword.
    /// </summary>
    public class frmGetPassword : System.Windows.Forms.Form
	{
		/// <summary>
		/// Starts empty, so an untouched box yields an empty string.
		/// </summary>
		public System.Windows.Forms.TextBox txtPassword;
		public System.Windows.Forms.Label lblEnterPassword;
		public System.Windows.Forms.Label lblNote;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MainMenu menuMain;

		public frmGetPassword()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmGetPassword));
			this.menuMain = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblEnterPassword = new System.Windows.Forms.Label();
			this.lblNote = new System.Windows.Forms.Label();
            // 
            // menuMain
            // 
			this.menuMain.MenuItems.Add(this.miCancel);
			this.miCancel.Text = "Cancel";
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(16, 32);
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(216, 22);
            this.txtPassword.Text = "";
            // 
            // lblEnterPassword
            // 
            this.lblEnterPassword.Location = new System.Drawing.Point(16, 8);
            this.lblEnterPassword.Size = new System.Drawing.Size(216, 16);
            this.lblEnterPassword.Text = "Please enter the password:";
            // 
            // lblNote
            // 
            this.lblNote.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Italic);
            this.lblNote.Location = new System.Drawing.Point(16, 64);
            this.lblNote.Size = new System.Drawing.Size(216, 64);
            this.lblNote.Text = "Note: password should be 8-16 characters long. You can also set empty password.";
            // 
            // frmGetPassword
            // 
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.lblEnterPassword);
            this.Controls.Add(this.txtPassword);
            this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            this.Menu = this.menuMain;
            this.Text = "PPM - Password";
            this.Load += new System.EventHandler(this.frmGetPassword_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmGetPassword_Closing);
        }
		#endregion

		/// <summary>
		/// The result is set before Close so the Closing handler leaves Cancel in place.
		/// </summary>
		private void miCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			Close();
		}

		private void frmGetPassword_Load(object sender, EventArgs e)
		{
			// Focus is set on Load so that typing goes straight into the password box.
			txtPassword.Focus();
		}

		/// <summary>
		/// The device's (ok) button closes the dialog with OK; Cancel has set its result already.
		/// </summary>
		private void frmGetPassword_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.DialogResult == DialogResult.None) this.DialogResult = DialogResult.OK;
		}

	}
}
