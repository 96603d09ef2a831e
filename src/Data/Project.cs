/*
 * Holds one project's ID, start and due dates, name, description and status as plain get/set
 * properties with no checks. ProjectManager turns it into a projects-file record and back, writing
 * a DateTime.MinValue date as an empty field.
 */
using System;

namespace PPMAdv.Data
{
	public class Project
	{
		private int projectID;				//primary key
		private DateTime projectStarted;
		private DateTime projectDue;
		private String projectName;
		private String projectDescription;
		private String projectStatus;

		public int ProjectID
		{
   			get { return projectID; }
			set { projectID=value; }
		}
		public DateTime ProjectStarted
		{
   			get { return projectStarted; }
			set { projectStarted=value; }
		}
		public DateTime ProjectDue
		{
   			get { return projectDue; }
			set { projectDue=value; }
		}
		public String ProjectName
		{
   			get { return projectName; }
			set { projectName=value; }
		}
		public String ProjectDescription
		{
   			get { return projectDescription; }
			set { projectDescription=value; }
		}
		public String ProjectStatus
		{
   			get { return projectStatus; }
			set { projectStatus=value; }
		}

		public Project()
		{
			// ID -1 stays until ProjectManager.AddNew copies in the ID from the inserted record;
			// empty strings keep the name and status CompareTo calls in sorting off null.
			projectID=-1;

			projectStarted=DateTime.MinValue;
			projectDue=DateTime.MinValue;
			projectName="";
			projectDescription="";
			projectStatus="";
		}
	}
}
