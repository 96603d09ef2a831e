using System;
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using PPMAdv.Utils;
using PPMAdv.Data;

namespace PPMAdv
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		// if unused space is larger than this threshold, do an automatic pack
		private const long UnusedSpaceThreshold = 100;
		private const int PartialProjectNameLength = 40;

		private const string APP_NAME="PPM Advanced";



		private System.Windows.Forms.TreeView treeMain;
		private System.Windows.Forms.ImageList images;
		private System.Windows.Forms.MainMenu menuMain;
		private System.Windows.Forms.MenuItem miNewProject;
		private System.Windows.Forms.MenuItem miTools;
		private System.Windows.Forms.MenuItem miHelp;
		private System.Windows.Forms.MenuItem miHelpAbout;
		private System.Windows.Forms.MenuItem miHelpContents;
		private System.Windows.Forms.MenuItem miToolsChangePassword;
		private string[] projectStatuses;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem miToolsCreateBackup;
		private System.Windows.Forms.MenuItem miToolsRestoreFromBackup;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem miToolsPurgeDatabase;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.SaveFileDialog dlgSaveFile;
		private System.Windows.Forms.OpenFileDialog dlgOpenFile;
		private PPMAdv.Data.DataEngine dataEngine;
		private System.Windows.Forms.ContextMenu cmenuAddEditDeleteProject;
		private System.Windows.Forms.MenuItem miAddProject;
		private System.Windows.Forms.MenuItem miEditProject;
		private System.Windows.Forms.MenuItem miDeleteProject;
		private System.Windows.Forms.MenuItem miToolsResetDatabase;
		private PPMAdv.Data.Project[][] allProjects;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem miExportProject;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel;

		/// <summary>
		/// This is a get-only property which opens the current database
		/// </summary>
		public DataEngine currentDatabase
		{
			// Reading this property can create the database, ask for a password or pack the files,
			// so each access may show UI. A null result means no database could be opened, and
			// every caller returns early on null.
			get{
				// find out where program is executing from
				// since the database resides in the same directory, we can
				// ..also use it to find database files
				String startPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
              
				// if database doesn't exist, create one
				if(!File.Exists(startPath + @"\D0"))
				{
					// create a new data engine object
					dataEngine=new DataEngine();

					// attempt to create the database
					// note that this database have no password
					dataEngine.CreateEnvironment(startPath,true,"");

					// return the env object to the caller
					return dataEngine;
				}

				// if data engine doesnt exist, create it
				if(dataEngine==null)
				{
					// create new data engine
					dataEngine=new DataEngine();

					// attempt to open the database
					if(dataEngine.OpenEnvironment(startPath,""))
					{
						// find out if database is fragmented. if so
						// ..do a pack to recover database space
						// sum unused databyte counts
						long totalUnusedSpace=
							dataEngine.CalculateUnusedSpace(DataEngine.enumDataFileType.ProjectsFile)+
							dataEngine.CalculateUnusedSpace(DataEngine.enumDataFileType.ProjectsPlansFile)+
							dataEngine.CalculateUnusedSpace(DataEngine.enumDataFileType.ProjectsStatusRecordsFile);
						// A pack runs only when the unused space summed over the projects, plans
						// and status-record files is greater than UnusedSpaceThreshold. A total of
						// exactly 100 does not trigger it.
						if( totalUnusedSpace > UnusedSpaceThreshold)
						{
							// execuite a pack
							dataEngine.PackDatabase();
						}

						// if successful, return the env object to the caller
						return dataEngine;
					}
					else 
					{
						// dataengine couldnt open the database
						// find out error message
						if(dataEngine.LastError=="Wrong password")
						{
							// well, if the password is wrong, we need to 
							// ..ask the user to enter a valid password
							frmGetPassword dlg=new frmGetPassword();
							dlg.Text="PPM - Open Database";
							dlg.lblNote.Visible=false;

							// show the dialog
							this.Text="";
							// Only one retry is given. The password box text is tried after the
							// dialog closes, whatever way it was closed.
							dlg.ShowDialog();
							// Every path out of a modal dialog restores APP_NAME, because the
							// title is blanked while the dialog is up.
							this.Text=APP_NAME;

							// examinate the result
							if(dataEngine.OpenEnvironment(startPath,dlg.txtPassword.Text))
							{
								// find out if database is fragmented. if so
								// ..do a pack to recover database space
								// sum unused databyte counts
								long totalUnusedSpace=
									dataEngine.CalculateUnusedSpace(DataEngine.enumDataFileType.ProjectsFile)+
									dataEngine.CalculateUnusedSpace(DataEngine.enumDataFileType.ProjectsPlansFile)+
									dataEngine.CalculateUnusedSpace(DataEngine.enumDataFileType.ProjectsStatusRecordsFile);
								if(totalUnusedSpace > UnusedSpaceThreshold)
								{
									// execuite a pack
									dataEngine.PackDatabase();
								}

								// return the valid env pointer
								return dataEngine;
							}
							else
							{
								// unable to open the database
								// find out if wrong password again
								if(dataEngine.LastError=="Wrong password")
									// notify the user
									MessageBox.Show("Invalid password","PPM - Open Database",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
								else
									MessageBox.Show("Critical error while opening the database:\n"+dataEngine.LastError,"PPM - Open Database",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
								// return null. no valid database exists
								dataEngine=null;
								// Clearing the field means the next read of currentDatabase starts
								// over and asks for the password again.
								return dataEngine;
							}
						}
						else
						{
							// some other error. notify the user
							MessageBox.Show("Critical error while opening the database:\n"+dataEngine.LastError,"PPM - Open Database",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);

							// return null, database cant be created
							dataEngine=null;
							// Same reset as above, so the next access tries to open the database
							// again.
							return dataEngine;
						}
					}
				}
				else
				{
					// we already have a valid data engine object
					return dataEngine;
				}

			}

		}


		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main() 
		{
			try
			{
				// Exceptions that escape the message loop end up here. The app ends once the
				// message is closed.
				Application.Run(new Form1());
			}
			catch(Exception ex)
			{
				// notify the user
				MessageBox.Show("The program encountered critical error and will now close. Please notify the developer at support@vendor.example.\nThe error message was:\n'" + ex.Message + "'","PMM - Critical Error",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
			}
		}
		



		public Form1()
		{

			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
            
			// initialize the project statuses
			projectStatuses=new string[4];
			// These strings are saved in project records and matched by exact text when folders
			// are loaded and projects selected. Their order fixes the root node order and the
			// first index of allProjects, so renaming or reordering one changes which stored
			// projects land in which folder.
			projectStatuses[0]="Active";
			projectStatuses[1]="On Hold";
			projectStatuses[2]="Completed";
			projectStatuses[3]="Cancelled";

			// kill the data engine object
			dataEngine=null;

			// add event handlers
			this.cmenuAddEditDeleteProject.Popup+=new EventHandler(this.cmenuAddEditDeleteProject_Popup);
			this.treeMain.AfterSelect+=new TreeViewEventHandler(this.treeMain_AfterSelect);
			this.treeMain.BeforeExpand+=new TreeViewCancelEventHandler(this.treeMain_BeforeExpand);
			// This event resizes the tree whenever the soft input panel is shown or hidden.
			this.inputPanel.EnabledChanged+=new EventHandler(this.inputPanel_EnabledChanged);

			// show the input panel?
			if (this.inputPanel.Enabled)
				treeMain.Height=treeMain.Height-inputPanel.Bounds.Height;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = 
				new System.Resources.ResourceManager(typeof(Form1));
			this.menuMain = new System.Windows.Forms.MainMenu();
			this.miNewProject = new System.Windows.Forms.MenuItem();
			this.miTools = new System.Windows.Forms.MenuItem();
			this.miToolsChangePassword = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.miToolsCreateBackup = new System.Windows.Forms.MenuItem();
			this.miToolsRestoreFromBackup = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.miToolsPurgeDatabase = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.miToolsResetDatabase = new System.Windows.Forms.MenuItem();
			this.miHelp = new System.Windows.Forms.MenuItem();
			this.miHelpAbout = new System.Windows.Forms.MenuItem();
			this.miHelpContents = new System.Windows.Forms.MenuItem();
			this.treeMain = new System.Windows.Forms.TreeView();
			this.cmenuAddEditDeleteProject = new System.Windows.Forms.ContextMenu();
			this.miAddProject = new System.Windows.Forms.MenuItem();
			this.miEditProject = new System.Windows.Forms.MenuItem();
			this.miDeleteProject = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.miExportProject = new System.Windows.Forms.MenuItem();
			this.images = new System.Windows.Forms.ImageList();
			this.dlgSaveFile = new System.Windows.Forms.SaveFileDialog();
			this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
			this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			// 
			// menuMain
			// 
			this.menuMain.MenuItems.Add(this.miNewProject);
			this.menuMain.MenuItems.Add(this.miTools);
			this.menuMain.MenuItems.Add(this.miHelp);
			// 
			// miNewProject
			// 
			this.miNewProject.Text = "New";
			this.miNewProject.Click += new System.EventHandler(this.miNewProject_Click);
			// 
			// miTools
			// 
			this.miTools.MenuItems.Add(this.miToolsChangePassword);
			this.miTools.MenuItems.Add(this.menuItem1);
			this.miTools.MenuItems.Add(this.miToolsCreateBackup);
			this.miTools.MenuItems.Add(this.miToolsRestoreFromBackup);
			this.miTools.MenuItems.Add(this.menuItem2);
			this.miTools.MenuItems.Add(this.miToolsPurgeDatabase);
			this.miTools.MenuItems.Add(this.menuItem3);
			this.miTools.MenuItems.Add(this.miToolsResetDatabase);
			this.miTools.Text = "Tools";
			// 
			// miToolsChangePassword
			// 
			this.miToolsChangePassword.Text = "Change password";
			this.miToolsChangePassword.Click += new System.EventHandler(this.miToolsChangePassword_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "-";
			// 
			// miToolsCreateBackup
			// 
			this.miToolsCreateBackup.Text = "Create Backup";
			this.miToolsCreateBackup.Click += new System.EventHandler(this.miToolsCreateBackup_Click);
			// 
			// miToolsRestoreFromBackup
			// 
			this.miToolsRestoreFromBackup.Text = "Restore From Backup";
			this.miToolsRestoreFromBackup.Click += new System.EventHandler(this.miToolsRestoreFromBackup_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "-";
			// 
			// miToolsPurgeDatabase
			// 
			this.miToolsPurgeDatabase.Text = "Purge Database";
			this.miToolsPurgeDatabase.Click += new System.EventHandler(this.miToolsPurgeDatabase_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "-";
			// 
			// miToolsResetDatabase
			// 
			this.miToolsResetDatabase.Text = "Reset Database";
			this.miToolsResetDatabase.Click += new System.EventHandler(this.miToolsResetDatabase_Click);
			// 
			// miHelp
			// 
			this.miHelp.MenuItems.Add(this.miHelpAbout);
			this.miHelp.MenuItems.Add(this.miHelpContents);
			this.miHelp.Text = "Help";
			// 
			// miHelpAbout
			// 
			this.miHelpAbout.Text = "About";
			this.miHelpAbout.Click += new System.EventHandler(this.miHelpAbout_Click);
			// 
			// miHelpContents
			// 
			this.miHelpContents.Text = "Contents";
			this.miHelpContents.Click += new System.EventHandler(this.miHelpContents_Click);
			// 
			// treeMain
			// 
			this.treeMain.ContextMenu = this.cmenuAddEditDeleteProject;
			this.treeMain.ImageList = this.images;
			this.treeMain.Size = new System.Drawing.Size(240, 272);
			// 
			// cmenuAddEditDeleteProject
			// 
			this.cmenuAddEditDeleteProject.MenuItems.Add(this.miAddProject);
			this.cmenuAddEditDeleteProject.MenuItems.Add(this.miEditProject);
			this.cmenuAddEditDeleteProject.MenuItems.Add(this.miDeleteProject);
			this.cmenuAddEditDeleteProject.MenuItems.Add(this.menuItem4);
			this.cmenuAddEditDeleteProject.MenuItems.Add(this.miExportProject);
			// 
			// miAddProject
			// 
			this.miAddProject.Text = "Add";
			this.miAddProject.Click += new System.EventHandler(this.miAddProject_Click);
			// 
			// miEditProject
			// 
			this.miEditProject.Text = "Edit";
			this.miEditProject.Click += new System.EventHandler(this.miEditProject_Click);
			// 
			// miDeleteProject
			// 
			this.miDeleteProject.Text = "Delete";
			this.miDeleteProject.Click += new System.EventHandler(this.miDeleteProject_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "-";
			// 
			// miExportProject
			// 
			this.miExportProject.Text = "Export Project";
			this.miExportProject.Click += new System.EventHandler(this.miExportProject_Click);
			// 
			// images
			// 
			this.images.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.images.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this.images.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
			this.images.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// dlgSaveFile
			// 
			this.dlgSaveFile.Filter = "Backup files (*.bak)|*.bak|All files|*.*";
			// 
			// dlgOpenFile
			// 
			this.dlgOpenFile.Filter = "Backup files (*.bak)|*.bak|All files|*.*";
			// 
			// Form1
			// 
			this.ClientSize = new System.Drawing.Size(240, 292);
			this.Controls.Add(this.treeMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.menuMain;
			this.Text = APP_NAME;
			this.Load += new System.EventHandler(this.Form1_Load);

		}
		#endregion

		
        
		private void Form1_Load(object sender, System.EventArgs e)
		{
			// check registration state
			int intCurrentState=SK.CheckRegState();
			
			// if state==2, device owners name not set
			if(intCurrentState==2)
			{
				// notify the user
				MessageBox.Show("Please set owner's name for this device by opening Start->Settings->Owner Information->Name.\n\nYou will not be able to register the program until the device owner's name is set.","PPM Registration",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				
				// close the app
				Close();
				// Closing from Load ends the form, and returning here stops the tree from being
				// filled.
				return;
			}

			// A state of 1 shows the about form and then checks again with the owner name. Any
			// value other than 1 or 2 goes straight to filling the tree.
			if(intCurrentState==1)
			{
				// run the about form to register
				frmAbout frm=new frmAbout();
				this.Text="";
				frm.ShowDialog();
				this.Text=APP_NAME;

				// see if we got valid response
				if(!SK.IsRegistered(SK.OwnerName()))
				{
					// notify the user
					MessageBox.Show("Please contact the developer at support@vendor.example to obtain valid registration code.\n\nThe application will now close.","PPM Registration",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);

					// exit the application
					Close();
					return;
				}
			}

			// now we can populate the treeview
			for(int i=0;i<projectStatuses.Length;i++)
			{
				TreeNode node=new TreeNode(projectStatuses[i]);
				// Status folders use image 0, or 1 while selected. Project nodes use image 2.
				node.ImageIndex=0;
				node.SelectedImageIndex=1;
				treeMain.Nodes.Add(node);
				
				// add a dummy item in the node
				// this way, the node will be rendered to be expandable
				node.Nodes.Add("...");
			}
		}

		#region Event Handlers
		private void miHelpAbout_Click(object sender, System.EventArgs e)
		{
			//Launch About window
			frmAbout frm=new frmAbout();
			this.Text="";
			frm.ShowDialog();
			this.Text=APP_NAME;
		}

		private void miHelpContents_Click(object sender, System.EventArgs e)
		{
			//Fill in process info
			PPMAdv.Utils.Process.ProcessInfo procInfo = new PPMAdv.Utils.Process.ProcessInfo();
									
			//Launch html help
			PPMAdv.Utils.Process.CreateProcess(@"\Windows\peghelp.exe","\\Windows\\Sunrise3PPMAdv.htm#Main_Contents",procInfo);
		}

		private void miToolsChangePassword_Click(object sender, System.EventArgs e)
		{
			// check for valid database
			if(currentDatabase==null) return;

			// first get an old password
			frmGetPassword dlg=new frmGetPassword();
			dlg.Text="PPM - Change Password";
			dlg.lblEnterPassword.Text="Please enter new password:";
			dlg.lblNote.Visible=true;
			this.Text="";
			if(dlg.ShowDialog()!=DialogResult.OK)
			{
				this.Text=APP_NAME;
				// cancelled. we assume the cancellation was due to wrong password
				dlg.Dispose();

				// notify the user of the error
				MessageBox.Show("Password has not been changed","PPM - Change Password",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);

				return;
			}

			this.Text=APP_NAME;
			// The first entry is kept here because the same dialog is reused and cleared for the
			// confirmation.
			string passwd1=dlg.txtPassword.Text;

			// prompt for password confirmation
			dlg.lblEnterPassword.Text="Please retype new password:";
			dlg.lblNote.Visible=true;
			// The box is cleared so the confirmation must be typed again and not just accepted.
			dlg.txtPassword.Text="";
			this.Text="";
			if(dlg.ShowDialog()!=DialogResult.OK)
			{
				this.Text=APP_NAME;
				// cancelled. we assume the cancellation was due to wrong password
				dlg.Dispose();

				// notify the user of the error
				MessageBox.Show("Password has not been changed","PPM - Change Password",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);

				return;
			}
			this.Text=APP_NAME;

			// make sure the passwords match
			string passwd2=dlg.txtPassword.Text;
			if(passwd1 != passwd2)
			{
				MessageBox.Show("Passwords don't match","PPM - Change Password",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				dlg.Dispose();
				return;
			}

			// 8-16 characters check
			if(passwd1.Length<8 || passwd1.Length > 16)
			{
				// password is not empty
				if(passwd1.Length!=0)
				{
					// notify the user of the error
					MessageBox.Show("Passwords sould be 8 to 16 characters long or empty.","PPM - Change Password",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
					dlg.Dispose();	
					return;
				}
			}
			// execute the change password
			if(! currentDatabase.ChangePassword(passwd1))
			{
				// notify the user of the error
				MessageBox.Show("Unknown error while changing password:\n"+dataEngine.LastError,"PPM - Change Password",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				dlg.Dispose();		
				return;
			}


			// notify the user that the password has been changed
			MessageBox.Show("Password has been successfully changed","PPM - Change Password",MessageBoxButtons.OK,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
			dlg.Dispose();				
		}

		private void miToolsPurgeDatabase_Click(object sender, System.EventArgs e)
		{
			// confirm deletion with the user
			if(MessageBox.Show("ATTENTION!\nYou are about to delete all records in the database. You will not be able to recover the deleted records.\n\nAre you sure?","PPM - Purge Database",MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2)==DialogResult.Yes)
			{
				// The database is checked only after the user confirms, so declining never
				// triggers a password prompt.
				if(currentDatabase==null) return;

				// execute the purge database method
				if(!currentDatabase.PurgeDatabase())
				{
					// notify the user of the error
					MessageBox.Show("Unknown error while purging the database:\n"+currentDatabase.LastError,"PPM - Purge Database",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
					return;
				}
				
				// show wait cursor
				Cursor.Current=Cursors.WaitCursor;

				// refresh the treeview
				RefreshTreeView();
			
				// hide wait cursor
				Cursor.Current=Cursors.Default;

				// notify the user
				MessageBox.Show("All records have been deleted from the database","PPM - Purge Database",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
			}
		}

		private void miToolsCreateBackup_Click(object sender, System.EventArgs e)
		{
			// check database validity
			if(currentDatabase==null)
				return;

			// ask the user to specify backup file
			dlgSaveFile.Filter="Backup files (*.bak)|*.bak|All files|*.*";
			// dlgSaveFile is shared with the export, which switches its filter to CSV, so the
			// backup filter is set again first. The default name ends in today's date as yyyyMMdd.
			dlgSaveFile.FileName=@"SR3PPM-" + DateTime.Today.ToString("yyyyMMdd");
			if(dlgSaveFile.ShowDialog()==DialogResult.OK)
			{
				// execute the backup
				if(!currentDatabase.CreateBackup(dlgSaveFile.FileName))
				{
					// notify the user
					MessageBox.Show("Unknown error while creating the backup:\n"+currentDatabase.LastError,"PPM - Backup Database",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
					return;
				}

				// success
				// notify the user
				MessageBox.Show("Database backup has been successfully created at\n" + dlgSaveFile.FileName ,"PPM - Backup Database",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
			}

		}

		private void miToolsRestoreFromBackup_Click(object sender, System.EventArgs e)
		{
			bool v1Flag=false;

			// check database validity
			if(currentDatabase==null)
				return;

			// ask the user to specify backup file
			if(dlgOpenFile.ShowDialog()==DialogResult.OK)
			{
				// execute the restore from backup
				if(!currentDatabase.RestoreFromBackup(dlgOpenFile.FileName))
				{
					// find out if backup file is corrupted or for earlier database version
					if(currentDatabase.LastError=="Backup file is corrupted or of different database version.")
					{
						// attempt to restore from an old backup file
						v1Flag=true; // set the flag so we can notify the user
						// The old-format restore is tried only when the first restore failed with
						// this exact message. Any other error ends the restore.
						if(!currentDatabase.RestoreFromOldBackup(dlgOpenFile.FileName))
						{
							// notify the user with an error message
							MessageBox.Show("Unknown error while restoring from a version 1 backup:\n"+currentDatabase.LastError,"PPM - Restore from Backup",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
							return;
						}
					}
					else
					{
						// notify the user
						MessageBox.Show("Unknown error while restoring from a backup:\n"+currentDatabase.LastError,"PPM - Restore from Backup",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
						return;
					}
				}

				// show wait cursor
				Cursor.Current=Cursors.WaitCursor;

				// refresh the treeview
				RefreshTreeView();
			
				// hide wait cursor
				Cursor.Current=Cursors.Default;

				// success
				// notify the user
				if(!v1Flag)
					MessageBox.Show("Database has been successfully restored from a backup.","PPM - Restore from Backup",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				else
					MessageBox.Show("Database has been successfully restored from a version 1 backup.","PPM - Restore from Backup",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
			}
		}

		private void miToolsResetDatabase_Click(object sender, System.EventArgs e)
		{
			// confirm deletion with the user
			if(MessageBox.Show("You are about to create new database with empty password.\n\nALL DATA IN THE EXISTING DATABASE WILL BE LOST.\n\nAre you sure?","PPM - Reset Password",MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2)==DialogResult.Yes)
			{
				// get the current dir for our application
				string startPath=Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

				// create new database
				dataEngine=new DataEngine();
				// The old engine object is replaced and a new database is created with an empty
				// password. The following refresh reloads every folder from it.
				dataEngine.CreateEnvironment(startPath,true,"");

				// show wait cursor
				Cursor.Current = Cursors.WaitCursor;

				// refresh the treeview
				RefreshTreeView();
			
				// hide wait cursor
				Cursor.Current = Cursors.Default;

				// notify the user
				MessageBox.Show("New database with empty password has been successfully created.","PPM - Reset Database",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
			}

		}
		
		
		private void miNewProject_Click(object sender, System.EventArgs e)
		{
			// The new project's status is preselected from the selected folder, or from the parent
			// folder of a selected project. With no selection, "" preselects nothing.
			if(treeMain.SelectedNode!=null)
			{
				// check the SelectNode property
				if(treeMain.SelectedNode.Parent != null)
				{
					// use parent node's name
					AddProject(treeMain.SelectedNode.Parent.Text);
				}
				else
				{
					// use this node's name
					AddProject(treeMain.SelectedNode.Text);
				}
			}
			else
			{
				// no node selected
				AddProject("");
			}
		}

		private void treeMain_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// update the allProjects array if not updated yet
			if(allProjects==null && currentDatabase!=null)
			{
				// show wait cursor
				Cursor.Current=Cursors.WaitCursor;
				// The first selection loads every folder at once. After that allProjects is not
				// null and this does nothing.
				RefreshTreeView();
			
				// hide wait cursor
				Cursor.Current=Cursors.Default;
			}
		}


		private void treeMain_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// update the allProjects array if not updated yet
			if(allProjects==null)
			{
				// Without a database the expansion is cancelled, so the "..." placeholder is never
				// shown.
				if(currentDatabase!=null)
				{
					// show wait cursor
					Cursor.Current=Cursors.WaitCursor;
					RefreshTreeView();
			
					// hide wait cursor
					Cursor.Current=Cursors.Default;
				}
				else
					e.Cancel=true;
			}
		}

		private void cmenuAddEditDeleteProject_Popup(object sender, System.EventArgs e)
		{
			// Indexes 1, 2 and 4 are Edit, Delete and Export Project because of the order items are added to the
			// context menu in InitializeComponent. Reordering that menu breaks this.
			if(treeMain.SelectedNode==null || treeMain.SelectedNode.Parent==null)
			{
				// folder node (or no node) is selected
				// disable edit, delete & export menu items
				cmenuAddEditDeleteProject.MenuItems[1].Enabled=false;
				cmenuAddEditDeleteProject.MenuItems[2].Enabled=false;
				cmenuAddEditDeleteProject.MenuItems[4].Enabled=false;
			}
			else
			{
				// project node is selected
				// enable edit, delete & export menu items
				cmenuAddEditDeleteProject.MenuItems[1].Enabled=true;
				cmenuAddEditDeleteProject.MenuItems[2].Enabled=true;
				cmenuAddEditDeleteProject.MenuItems[4].Enabled=true;
			}
		}

		private void miAddProject_Click(object sender, System.EventArgs e)
		{
			// This uses the same status choice as the New menu item.
			if(treeMain.SelectedNode==null)
				this.AddProject("");
			else if(treeMain.SelectedNode.Parent!=null)
				this.AddProject(treeMain.SelectedNode.Parent.Text);
			else
				this.AddProject(treeMain.SelectedNode.Text);
		}

		private void miEditProject_Click(object sender, System.EventArgs e)
		{
			this.EditProject();
		}

		private void miDeleteProject_Click(object sender, System.EventArgs e)
		{
			this.DeleteProject();
		}

		private void miExportProject_Click(object sender, System.EventArgs e)
		{
			ExportProject();
		}

		#endregion


		#region Utility Methods
		private void AddProject(string initProjectStatus)
		{
			// make sure there is valid database
			if(currentDatabase==null)
				return;

			// show wait cursor
			Cursor.Current=Cursors.WaitCursor;

			frmNewProject dlg= new frmNewProject();
			// set the initial date to today
			dlg.dtpProjectDue.Value=DateTime.Today;
			// initialize the project status combo
			for(int i=0;i<projectStatuses.Length;i++)
			{
				dlg.cboProjectStatus.Items.Add(projectStatuses[i]);
				// An empty or unknown status matches nothing, so no status is preselected and the
				// check below makes the user pick one.
				if(projectStatuses[i]==initProjectStatus)
					dlg.cboProjectStatus.SelectedIndex=i;
			}
			
			// hide the wait cursor
			Cursor.Current=Cursors.Default;

			// loop for valid data on the form
			bool isValid;
			// The same dialog object is shown again after a failed check, so the text already
			// entered is kept.
			do 
			{
				// display the dialog
				this.Text="";
				if(dlg.ShowDialog()==DialogResult.OK)
				{
					// restore the title of the window
					this.Text=APP_NAME;
					isValid=true;
					// validate form
					// project name must not be empty
					if(isValid && dlg.txtProjectName.Text=="")
					{
						MessageBox.Show("Please specify project name","New Project",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
						isValid=false;
					}

					// project description must not be empty
					if(isValid && dlg.txtProjectDescription.Text=="")
					{
						MessageBox.Show("Please specify project description","New Project",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
						isValid=false;
					}

					// project plan must not be empty
					if(isValid && dlg.txtProjectPlanDescription.Text=="")
					{
						MessageBox.Show("Please specify project plan","New Project",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
						isValid=false;
					}

					// project status must be selected
					if(isValid && dlg.cboProjectStatus.Text=="")
					{
						MessageBox.Show("Please specify project status","New Project",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
						isValid=false;
					}
				}
				else
				{
					// cancelled, close the dialog
					// restore the title of the window
					this.Text=APP_NAME;
					dlg.Dispose();
					
					// set focus back to treeview, else backspace wont work on the tree
					treeMain.Focus();

					// exit the sub
					return;
				}
			} while(!isValid);
			
			// show wait cursor
			Cursor.Current=Cursors.WaitCursor;

			// save data
			// the project and its first plan are stored as separate objects
			ProjectManager pmanager=new ProjectManager(currentDatabase);
			Project oProject=new Project();
			oProject.ProjectName=dlg.txtProjectName.Text;
			oProject.ProjectStatus=dlg.cboProjectStatus.Text;
			// The start date is always today and is not taken from the dialog.
			oProject.ProjectStarted=DateTime.Today;
			oProject.ProjectDue=dlg.dtpProjectDue.Value;
			oProject.ProjectDescription=dlg.txtProjectDescription.Text;

			// insert project. Project.ProjectID is filled-out by AddNew()
			oProject=pmanager.AddNew(oProject);

			// this time, add a new project plan
			ProjectPlanManager ppmanager = new ProjectPlanManager(currentDatabase);
			ProjectPlan oPlan=new ProjectPlan();
			oPlan.ProjectID=oProject.ProjectID;
			oPlan.ProjectPlanDate=DateTime.Today;
			oPlan.ProjectPlanDescription=dlg.txtProjectPlanDescription.Text;

			// insert project plan
			oPlan=ppmanager.AddNew(oPlan);

			// refresh the project list
			RefreshTreeView(oProject.ProjectStatus);

			// select the new item
			SelectProject(oProject.ProjectStatus,oProject.ProjectID);

			// close the dialog
			dlg.Dispose();
			
			// set focus back to treeview, else backspace wont work on the tree
			treeMain.Focus();

			// hide wait cursor
			Cursor.Current=Cursors.Default;
		}

		private void EditProject()
		{
			// make sure there is valid database
			if(currentDatabase==null)
				return;

			// find out the project id
			int intCurrentProject=GetSelectedProject();

			// show wait cursor
			Cursor.Current=Cursors.WaitCursor;

			// create the new form
			frmEditProject dlg=new frmEditProject(currentDatabase,intCurrentProject);
			for(int i=0;i<projectStatuses.Length;i++)
			{
				dlg.cboProjectStatus.Items.Add(projectStatuses[i]);
			}

			// fill the data fields
			Project oProject;
			ProjectManager pmanager = new ProjectManager(currentDatabase);
			// This reads the project fresh from the database, not from allProjects.
			oProject=pmanager.Load(intCurrentProject);
			dlg.txtProjectName.Text=oProject.ProjectName;
			dlg.cboProjectStatus.Text=oProject.ProjectStatus;
			dlg.dtpProjectDue.Value=oProject.ProjectDue;
			dlg.txtProjectDescription.Text=oProject.ProjectDescription;

			// hide the wait cursor
			Cursor.Current=Cursors.Default;

			// loop for valid data on the form
			bool isValid;
			do 
			{
				// display the dialog
				this.Text="";
				if(dlg.ShowDialog()==DialogResult.OK)
				{
					// restore the title of the window
					this.Text=APP_NAME;
					isValid=true;
					// validate form
					// project name must not be empty
					if(isValid && dlg.txtProjectName.Text=="")
					{
						MessageBox.Show("Project name cannot be empty","Edit Project",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
						isValid=false;
					}

					// project description must not be empty
					if(isValid && dlg.txtProjectDescription.Text=="")
					{
						MessageBox.Show("Project description cannot be empty","Edit Project",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
						isValid=false;
					}
				}
				else
				{
					// cancelled, close the dialog
					// restore the title of the window
					this.Text=APP_NAME;
					dlg.Dispose();

					// set focus back to treeview, else backspace wont work on the tree
					treeMain.Focus();
					
					// exit the sub
					return;
				}
			} while(!isValid);
			
			// show wait cursor
			Cursor.Current=Cursors.WaitCursor;

			// determine old and new project status and old project name (to check name change!)
			string strOldProjectStatus=oProject.ProjectStatus;
			string strNewProjectStatus=dlg.cboProjectStatus.Text;
			string strOldProjectName=oProject.ProjectName;
			string strNewProjectName=dlg.txtProjectName.Text;

			// save data
			oProject.ProjectName=dlg.txtProjectName.Text;
			oProject.ProjectStatus=dlg.cboProjectStatus.Text;
			oProject.ProjectDue=dlg.dtpProjectDue.Value;
			oProject.ProjectDescription=dlg.txtProjectDescription.Text;
			pmanager.Update(oProject);
			
			// update the allProjects array and the treeview
			// determine if the edit changed the project status...
			if(strOldProjectStatus!=strNewProjectStatus)
			{
				// by changing the status, the project moves to another folder.
				// we need to refresh both the folders
				RefreshTreeView(strOldProjectStatus);

				// refresh the new project only if the new status differs than old status
				if(strOldProjectStatus!=strNewProjectStatus)
					RefreshTreeView(strNewProjectStatus);

				// select the new item
				// the project node has moved, so we need to reselect the project
				SelectProject(oProject.ProjectStatus,oProject.ProjectID);

				// expand the parent node
				if(!treeMain.SelectedNode.Parent.IsExpanded)
					treeMain.SelectedNode.Parent.Expand();
			}
			else
			{
				// the status has not changed. however, the project name might have been changed.
				if(strOldProjectName!=strNewProjectName)
				{
					// This uses the same truncation rule as RefreshTreeView(int), so a renamed
					// node looks the same as one loaded fresh.
					treeMain.SelectedNode.Text=strNewProjectName.Length < PartialProjectNameLength ? strNewProjectName : strNewProjectName.Substring(0,PartialProjectNameLength) + "...";
				}
			}

			// close the dialog
			dlg.Dispose();

			// set focus back to treeview, else backspace wont work on the tree
			treeMain.Focus();
			
			// hide wait cursor
			Cursor.Current=Cursors.Default;

		}

		private void DeleteProject()
		{
			// make sure there is valid database
			if(currentDatabase==null)
				return;

			// ask confirmation for the command
			if(MessageBox.Show("ATTENTION!\nAll information related to this project will be unrecoverably deleted!\nAre you sure?","Delete Project",MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				// show wait cursor
				Cursor.Current=Cursors.WaitCursor;

				// figure out which project is selected
				int intCurrentProject=GetSelectedProject();

				// create the project manager
				ProjectManager pmanager=new ProjectManager(currentDatabase);

				// delete the selected project
				pmanager.Delete(intCurrentProject);

				// refresh the treeview
				// since the current project node is deleted, we have to modify
				// the current node
				// get parent node
				treeMain.SelectedNode=treeMain.SelectedNode.Parent;

				// now reload the array and all that
				this.RefreshTreeView(treeMain.SelectedNode.Text);

				// set focus back to treeview, else backspace wont work on the tree
				treeMain.Focus();

				// hide wait cursor
				Cursor.Current=Cursors.Default;
			}
		}

		private void ExportProject()
		{
			// find out which project is selected
			int intCurrentProject=GetSelectedProject();

			// create the export preference dialog
			frmExport dlg=new frmExport();
			this.Text="";
			// The title stays blank through both the options and file dialogs and is restored only
			// at the end.
			if(dlg.ShowDialog()==DialogResult.OK)
			{
				// attempt to create the export file
				dlgSaveFile.Filter="CSV Files|*.csv";
				dlgSaveFile.FileName=@"SR3PPMDATA-" + DateTime.Today.ToString("yyyyMMdd");
				if(dlgSaveFile.ShowDialog()==DialogResult.OK)
				{
					// create a file and open it
					FileStream aStream = new FileStream(dlgSaveFile.FileName,FileMode.Create);
					// With ASCII encoding, characters outside ASCII are written as '?'.
					StreamWriter sw = new StreamWriter(aStream,System.Text.Encoding.ASCII);

					// export project header?
					if(dlg.chkProjectHeader.Checked)
						ExportProjectHeader(intCurrentProject,sw);

					// export project plans?
					if(dlg.chkProjectPlans.Checked)
						if(dlg.chkAllDates.Checked)
							ExportProjectPlans(intCurrentProject,sw,DateTime.MinValue,DateTime.MaxValue);
						else
							ExportProjectPlans(intCurrentProject,sw,dlg.dtpStartDate.Value,dlg.dtpEndDate.Value);

					// export project statuses?
					if(dlg.chkProjectStatus.Checked)
						if(dlg.chkAllDates.Checked)
							ExportProjectStatuses(intCurrentProject,sw,DateTime.MinValue,DateTime.MaxValue);
						else
							ExportProjectStatuses(intCurrentProject,sw,dlg.dtpStartDate.Value,dlg.dtpEndDate.Value);

					// export project time?
					if(dlg.chkProjectTime.Checked)
						if(dlg.chkAllDates.Checked)
							ExportProjectTime(intCurrentProject,sw,DateTime.MinValue,DateTime.MaxValue);
						else
							ExportProjectTime(intCurrentProject,sw,dlg.dtpStartDate.Value,dlg.dtpEndDate.Value);

					// export revenues?
					if(dlg.chkProjectRevenueExpense.Checked)
						if(dlg.chkAllDates.Checked)
							ExportProjectRevenueExpenses(intCurrentProject,sw,DateTime.MinValue,DateTime.MaxValue);
						else
							ExportProjectRevenueExpenses(intCurrentProject,sw,dlg.dtpStartDate.Value,dlg.dtpEndDate.Value);

					// close the file
					sw.Close();
					aStream.Close();
				}
			}

			// close the dialog
			dlg.Dispose();
			this.Text=APP_NAME;
		}

		/// <summary>
		/// Returns the ID of project selected in treeview
		/// </summary>
		/// <returns>ID of project selected in treeview</returns>
		private int GetSelectedProject()
		{
			// determine index of project
			return allProjects[treeMain.SelectedNode.Parent.Index][treeMain.SelectedNode.Index].ProjectID;
		}

		/// <summary>
		/// Writes project header information
		/// </summary>
		/// <param name="currentProjectID">ID of the current project</param>
		private void ExportProjectHeader(int currentProjectID,StreamWriter w)
		{
			// read the project data from data source
			ProjectManager pm=new ProjectManager(currentDatabase);
			Project o=pm.Load(currentProjectID);

			// write the header
			w.Write("\"Project Name:\",\"" + o.ProjectName.Replace("\"","'") + "\"\n");
			w.Write("\"Description:\",\"" + o.ProjectDescription.Replace("\"","'").Replace("\r","") + "\"\n");
			// The "d" format writes the short date of the current culture.
			w.Write("\"Start Date:\",\"" + o.ProjectStarted.ToString("d") + "\"\n");
			w.Write("\"Due Date:\",\"" + o.ProjectDue.ToString("d") + "\"\n");
			w.Write("\"Current Status:\",\"" + o.ProjectStatus + "\"\n");
			// Two empty quoted lines separate this section from the next.
			w.Write("\"\"\n");
			w.Write("\"\"\n");
		}

		/// <summary>
		/// Writes project plan information
		/// </summary>
		/// <param name="currentProjectID">ID of the current project</param>
		private void ExportProjectPlans(int currentProjectID,StreamWriter w,DateTime dtStartDate,DateTime dtEndDate)
		{
			// read the project data from data source
			ProjectPlanManager pm=new ProjectPlanManager(currentDatabase);
			ProjectPlan[] arrProjectPlans=pm.GetAllProjectPlans(currentProjectID);

			w.Write("\"Project Plans:\"\n");
			w.Write("\"\"\n");
			for(int i=0;i<arrProjectPlans.Length;i++)
			{
				// Both bounds are exclusive, so a plan dated exactly on the start or end date is
				// left out. The other export sections use the same comparison.
				if(arrProjectPlans[i].ProjectPlanDate>dtStartDate && arrProjectPlans[i].ProjectPlanDate<dtEndDate)
				{
					w.Write("\"Date:\",\"" + arrProjectPlans[i].ProjectPlanDate.ToString("d") + "\"\n");
					w.Write("\"Desciption:\",\"" + arrProjectPlans[i].ProjectPlanDescription.Replace("\"","'").Replace("\r","") + "\"\n");
					w.Write("\"\"\n");
				}
			}
			w.Write("\"\"\n");
			w.Write("\"\"\n");
		}

		/// <summary>
		/// Writes project status information
		/// </summary>
		/// <param name="currentProjectID">ID of the current project</param>
		private void ExportProjectStatuses(int currentProjectID,StreamWriter w,DateTime dtStartDate,DateTime dtEndDate)
		{

			// read the project data from data source
			ProjectStatusRecordManager pm=new ProjectStatusRecordManager(currentDatabase);
			ProjectStatusRecord[] arrProjectStatusRecord=pm.GetAllProjectStatusRecords(currentProjectID);

			w.Write("\"Project Status Changes:\"\n");
			w.Write("\"\"\n");
			for(int i=0;i<arrProjectStatusRecord.Length;i++)
			{
				if(arrProjectStatusRecord[i].ProjectStatusRecordDate>dtStartDate && arrProjectStatusRecord[i].ProjectStatusRecordDate<dtEndDate)
				{
					w.Write("\"Date:\",\"" + arrProjectStatusRecord[i].ProjectStatusRecordDate.ToString("d") + "\"\n");
					w.Write("\"Desciption:\",\"" + arrProjectStatusRecord[i].ProjectStatusRecordDescription.Replace("\"","'").Replace("\r","") + "\"\n");
					w.Write("\"\"\n");
				}
			}
			w.Write("\"\"\n");
			w.Write("\"\"\n");

		}

		/// <summary>
		/// Writes project time information
		/// </summary>
		/// <param name="currentProjectID">ID of the current project</param>
		private void ExportProjectTime(int currentProjectID,StreamWriter w,DateTime dtStartDate,DateTime dtEndDate)
		{

			// read the project data from data source
			ProjectWorkingTimeManager pm=new ProjectWorkingTimeManager(currentDatabase);
			ProjectWorkingTime[] arrProjectTime=pm.GetAllProjectWorkingTimes(currentProjectID);

			w.Write("\"Project Working Time:\"\n");
			w.Write("\"\"\n");
			for(int i=0;i<arrProjectTime.Length;i++)
			{
				if(arrProjectTime[i].ProjectWorkingTimeDate>dtStartDate && arrProjectTime[i].ProjectWorkingTimeDate<dtEndDate)
				{
					w.Write("\"Date:\",\"" + arrProjectTime[i].ProjectWorkingTimeDate.ToString("d") + "\"\n");
					// Hours are written with an "h" suffix, for example "3h".
					w.Write("\"Time:\",\"" + arrProjectTime[i].ProjectWorkingTimeHours.ToString() + "h\"\n");
					w.Write("\"Desciption:\",\"" + arrProjectTime[i].ProjectWorkingTimeDescription.Replace("\"","'").Replace("\r","") + "\"\n");
					w.Write("\"\"\n");
				}
			}
			w.Write("\"\"\n");
			w.Write("\"\"\n");
		}

		/// <summary>
		/// Writes project revenue and expense information
		/// </summary>
		/// <param name="currentProjectID">ID of the current project</param>
		private void ExportProjectRevenueExpenses(int currentProjectID,StreamWriter w,DateTime dtStartDate,DateTime dtEndDate)
		{

			// read the project data from data source
			ProjectRevenueExpenseManager pm=new ProjectRevenueExpenseManager(currentDatabase);
			ProjectRevenueExpense[] arrProjectRevenueExpense=pm.GetAllProjectRevenueExpenses(currentProjectID);

			w.Write("\"Project Revenue/Expenses:\"\n");	
			w.Write("\"\"\n");
			for(int i=0;i<arrProjectRevenueExpense.Length;i++)
			{
				if(arrProjectRevenueExpense[i].ProjectRevenueExpenseDate>dtStartDate && arrProjectRevenueExpense[i].ProjectRevenueExpenseDate<dtEndDate)
				{
					w.Write("\"Date:\",\"" + arrProjectRevenueExpense[i].ProjectRevenueExpenseDate.ToString("d") + "\"\n");
					// The sign of the value decides the label and Abs drops it from the number.
					// For example, -25 is written as "Expense $25" and 40 as "Revenue $40". Zero
					// counts as Expense.
					w.Write("\"Amount:\",\"" + (arrProjectRevenueExpense[i].ProjectRevenueExpenseValue > 0 ? "Revenue" : "Expense") + " $" + System.Math.Abs(arrProjectRevenueExpense[i].ProjectRevenueExpenseValue).ToString() + "\"\n");
					w.Write("\"Desciption:\",\"" + arrProjectRevenueExpense[i].ProjectRevenueExpenseDescription.Replace("\"","'").Replace("\r","") + "\"\n");
					w.Write("\"\"\n");
				}
			}

			w.Write("\"\"\n");
			w.Write("\"\"\n");
		}

		private void RefreshTreeView()
		{
			// The jagged array is sized once with one slot per status. Each slot is filled by
			// RefreshTreeView(int).
			if(allProjects==null)
				allProjects=new Project[projectStatuses.Length][];

			for(int i=0;i<projectStatuses.Length;i++)
			{
				RefreshTreeView(i);
			}
		}
		private void RefreshTreeView(string statusType)
		{
			// locate teh element in the project status array
			for(int i=0;i<projectStatuses.Length;i++)
			{
				// A status text that matches no entry refreshes nothing.
				if(projectStatuses[i]==statusType)
				{
					// update the treeview and exit
					RefreshTreeView(i);
					return;
				}
			}
		}

		/// <summary>
		/// The status index is used directly as a root node index, which relies on Form1_Load
		/// adding one root node per status in projectStatuses order.
		/// </summary>
		private void RefreshTreeView(int statusTypeID)
		{
			// check for validity of the data engine object
			if(currentDatabase == null) return;
			
			// first, size the object
			if(allProjects==null)
				allProjects=new Project[projectStatuses.Length][];
            
			// remove all treeview nodes
			treeMain.Nodes[statusTypeID].Nodes.Clear();

			// populate the tree
			TreeNode node;
			ProjectManager pmanager=new ProjectManager(currentDatabase);
			// retrieve the projects
			allProjects[statusTypeID]=
				pmanager.GetAllProjects(ProjectManager.enumProjectSort.NameAsc,projectStatuses[statusTypeID]);
			
			// populate the treeview
			for(int x=0;x<allProjects[statusTypeID].Length;x++)
			{
				// Names shorter than PartialProjectNameLength are shown whole. Anything of 40
				// characters or more is cut to its first 40 and gets "..." added, so a
				// 45-character name shows as 43 characters.
				node=new TreeNode(allProjects[statusTypeID][x].ProjectName.Length < PartialProjectNameLength ? allProjects[statusTypeID][x].ProjectName : allProjects[statusTypeID][x].ProjectName.Substring(0,PartialProjectNameLength) + "...");
				node.ImageIndex=2;
				node.SelectedImageIndex=2;
				treeMain.Nodes[statusTypeID].Nodes.Add(node);
			}

		}

		/// <summary>
		/// Selects the specified project node in the treeview
		/// </summary>
		/// <param name="projectStatus">Status of the project (ie, point to which subnode we need to drill)</param>
		/// <param name="projectID">ID of the project the method is looking for</param>
		private void SelectProject(string projectStatus, int projectID)
		{
			// first, find the appropriate project status node
			for(int i=0;i<projectStatuses.Length;i++)
			{
				// if status doesnt match, skip to the next entry
				if(projectStatuses[i]!=projectStatus)
					continue;

				// match found, now we need to find out which project matches the 
				// specified ID
				
				// expand the node
				treeMain.Nodes[i].Expand();

				// Find the matching project (which should always exist)
				for(int j=0;j<allProjects[i].Length;j++)
				{
					// If no project matches, the selection is left unchanged.
					if(allProjects[i][j].ProjectID==projectID)
					{
						// found it
						treeMain.SelectedNode=treeMain.Nodes[i].Nodes[j];

						// set focus back to treeview, else backspace wont work on the tree
						treeMain.Focus();
						return;
					}
				}
			}
		}
		#endregion

		private void inputPanel_EnabledChanged(object sender, System.EventArgs e)
		{
			if (this.inputPanel.Enabled)
			{
				// 272 is the tree's designer height. The 80 pixels taken off leave room for the
				// input panel.
				this.treeMain.Height=192;
			}
			else
			{
				this.treeMain.Height=272;
			}
		}

		
	}
}
