/*
 * Holds one working time entry: its own ID, the owning ProjectID, a date, a decimal number of
 * hours and a description, as plain get/set properties. The constructor sets both IDs to -1, the
 * date to DateTime.MinValue, the hours to 0 and the description to empty. ProjectManager.Delete
 * lists entries by ProjectID and removes each by ProjectWorkingTimeID.
 */
using System;

namespace PPMAdv.Data
{
	public class ProjectWorkingTime
	{
		private int projectWorkingTimeID;				//primary key
		private int projectID;
		private DateTime projectWorkingTimeDate;
		private decimal projectWorkingTimeHours;
		private String projectWorkingTimeDescription;

		public int ProjectWorkingTimeID
		{
   			get { return projectWorkingTimeID; }
			set { projectWorkingTimeID=value; }
		}
		public int ProjectID
		{
   			get { return projectID; }
			set { projectID=value; }
		}
		public DateTime ProjectWorkingTimeDate
		{
   			get { return projectWorkingTimeDate; }
			set { projectWorkingTimeDate=value; }
		}
		public decimal ProjectWorkingTimeHours
		{
   			get { return projectWorkingTimeHours; }
			set { projectWorkingTimeHours=value; }
		}
		public String ProjectWorkingTimeDescription
		{
   			get { return projectWorkingTimeDescription; }
			set { projectWorkingTimeDescription=value; }
		}

		public ProjectWorkingTime()
		{
			projectWorkingTimeID=-1;
			projectID=-1;
			projectWorkingTimeDate=DateTime.MinValue;
			projectWorkingTimeHours=0;
			projectWorkingTimeDescription="";
		}
	}
}
