/*
 * Holds one revenue or expense entry: its own ID, the owning ProjectID, a date, a decimal amount
 * and a description, all as plain get/set properties. The constructor sets both IDs to -1, the
 * date to DateTime.MinValue, the amount to 0 and the description to empty.
 * ProjectRevenueExpenseManager writes a MinValue date as an empty field and reads an empty field
 * back as MinValue.
 */
using System;

namespace PPMAdv.Data
{
	public class ProjectRevenueExpense
	{
		private int projectRevenueExpenseID;				//primary key
		private int projectID;
		private DateTime projectRevenueExpenseDate;
		private decimal projectRevenueExpenseValue;
		private String projectRevenueExpenseDescription;

		public int ProjectRevenueExpenseID
		{
   			get { return projectRevenueExpenseID; }
			set { projectRevenueExpenseID=value; }
		}
		public int ProjectID
		{
   			get { return projectID; }
			set { projectID=value; }
		}
		public DateTime ProjectRevenueExpenseDate
		{
   			get { return projectRevenueExpenseDate; }
			set { projectRevenueExpenseDate=value; }
		}
		public decimal ProjectRevenueExpenseValue
		{
   			get { return projectRevenueExpenseValue; }
			set { projectRevenueExpenseValue=value; }
		}
		public String ProjectRevenueExpenseDescription
		{
   			get { return projectRevenueExpenseDescription; }
			set { projectRevenueExpenseDescription=value; }
		}

		public ProjectRevenueExpense()
		{
			projectRevenueExpenseID=-1;
			projectID=-1;
			projectRevenueExpenseDate=DateTime.MinValue;
			projectRevenueExpenseValue=0;
			projectRevenueExpenseDescription="";
		}
	}
}
