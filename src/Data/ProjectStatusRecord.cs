/*
 * Holds one dated status note tied to a project by ProjectID, with its own ID and a description.
 * The constructor sets both IDs to -1, the date to DateTime.MinValue and the description to empty.
 */
using System;

namespace PPMAdv.Data
{
	public class ProjectStatusRecord
	{
		private int projectStatusRecordID;				//primary key
		private int projectID;
		private DateTime projectStatusRecordDate;
		private String projectStatusRecordDescription;

		public int ProjectStatusRecordID
		{
   			get { return projectStatusRecordID; }
			set { projectStatusRecordID=value; }
		}
		public int ProjectID
		{
   			get { return projectID; }
			set { projectID=value; }
		}
		public DateTime ProjectStatusRecordDate
		{
   			get { return projectStatusRecordDate; }
			set { projectStatusRecordDate=value; }
		}
		public String ProjectStatusRecordDescription
		{
   			get { return projectStatusRecordDescription; }
			set { projectStatusRecordDescription=value; }
		}

		public ProjectStatusRecord()
		{
			projectStatusRecordID=-1;
			projectID=-1;
			projectStatusRecordDate=DateTime.MinValue;
			projectStatusRecordDescription="";
		}
	}
}
