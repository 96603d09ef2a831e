/*
 * Stores revenue and expense entries, each tied to a project by ProjectID, in the engine's
 * revenues/expenses file. Each entry becomes '\0'-terminated UTF-8 text of ProjectID, short date,
 * description and decimal amount, in that order. GetAllProjectRevenueExpenses parses the whole
 * file, keeps one project's entries and returns them earliest first. ProjectManager.Delete uses
 * that list to remove each entry of a deleted project by its own ID.
 */
using System;
using System.Text;
using System.Collections;

using PPMAdv.Data.Basic;

namespace PPMAdv.Data
{
	public class ProjectRevenueExpenseManager
	{
		private DataEngine dataEngine;
		public ProjectRevenueExpenseManager(DataEngine activeDataEngine)
		{
			dataEngine = activeDataEngine;
		}
		
		//methods that map at the abstract data level
		public ProjectRevenueExpense AddNew(ProjectRevenueExpense oneProjectRevenueExpense)
		{
			// The incoming ID goes to InsertRecord unchanged; the ID on the returned record is
			// written into the caller's object, which is then returned.
			DataFileRecord newDataFileRecord;

			//convert from abstract to physical level
			newDataFileRecord=GetPhysicalLevelRepresentation(oneProjectRevenueExpense);

			//add to data store
			newDataFileRecord=dataEngine.InsertRecord(DataEngine.enumDataFileType.ProjectsRevenuesExpenses,newDataFileRecord);

			//set any autonumber fields
			oneProjectRevenueExpense.ProjectRevenueExpenseID=newDataFileRecord.intRecordID;
			
			//return project revenue/expense
			return oneProjectRevenueExpense;
		}

		public ProjectRevenueExpense Load(int oneProjectRevenueExpenseID)
		{
			DataFileRecord existingDataFileRecord;
			ProjectRevenueExpense loadedProjectRevenueExpense;

			//load data record from store
			existingDataFileRecord=dataEngine.LoadRecord(DataEngine.enumDataFileType.ProjectsRevenuesExpenses,oneProjectRevenueExpenseID);
			// A null record from the engine is returned as null, not as a default entry.
			if(existingDataFileRecord == null) return null;

			//convert from physical to abstract level
			loadedProjectRevenueExpense=GetAbstractLevelRepresentation(existingDataFileRecord);
			
			//return project revenue/expense
			return loadedProjectRevenueExpense;
		}

		/// <summary>
		/// The record ID comes from ProjectRevenueExpenseID, so the entry should carry the ID set
		/// by AddNew or Load.
		/// </summary>
		public void Update(ProjectRevenueExpense oneProjectRevenueExpense)
		{
			DataFileRecord existingDataFileRecord;

			//convert from abstract to physical level
			existingDataFileRecord=GetPhysicalLevelRepresentation(oneProjectRevenueExpense);

			//update in data store
			dataEngine.UpdateRecord(DataEngine.enumDataFileType.ProjectsRevenuesExpenses,existingDataFileRecord);		
		}

		/// <summary>
		/// Removes this one entry only; other entries of the same project stay.
		/// </summary>
		public void Delete(int oneProjectRevenueExpenseID)
		{
			//remove from data store
			dataEngine.DeleteRecord(DataEngine.enumDataFileType.ProjectsRevenuesExpenses,oneProjectRevenueExpenseID);
		}

		/// <summary>
		/// Parses every record in the file to compare its ProjectID; no match gives an empty array.
		/// </summary>
		public ProjectRevenueExpense[] GetAllProjectRevenueExpenses(int oneProjectID)
		{
			ArrayList allProjectRevenueExpensesArrayList=new ArrayList();
			ProjectRevenueExpense oneProjectRevenueExpense;

			DataFileRecord[] allDataFileRecords=dataEngine.GetAllRecords(DataEngine.enumDataFileType.ProjectsRevenuesExpenses);
			for(int i=0;i<allDataFileRecords.Length;i++)
			{
				oneProjectRevenueExpense=GetAbstractLevelRepresentation(allDataFileRecords[i]);
				if(oneProjectRevenueExpense.ProjectID==oneProjectID) allProjectRevenueExpensesArrayList.Add(oneProjectRevenueExpense);
			}

			ProjectRevenueExpense[] allProjectRevenueExpenses=new ProjectRevenueExpense[allProjectRevenueExpensesArrayList.Count];
			allProjectRevenueExpensesArrayList.CopyTo(allProjectRevenueExpenses);

			return SortProjectRevenueExpenses(allProjectRevenueExpenses);
		}

		/// <summary>
		/// In-place exchange sort, earliest date first; swapping only on a strictly earlier date
		/// keeps equal dates in place relative to the current slot, though later swaps may still
		/// reorder them.
		/// </summary>
		private ProjectRevenueExpense[] SortProjectRevenueExpenses(ProjectRevenueExpense[] allProjectRevenueExpenses)
		{
			ProjectRevenueExpense tmpProjectRevenueExpense;

			for(int i=0;i<allProjectRevenueExpenses.Length;i++)
			{
				for(int j=(i+1);j<allProjectRevenueExpenses.Length;j++)
				{
					if(allProjectRevenueExpenses[j].ProjectRevenueExpenseDate < allProjectRevenueExpenses[i].ProjectRevenueExpenseDate) 
					{
						tmpProjectRevenueExpense=allProjectRevenueExpenses[j];
						allProjectRevenueExpenses[j]=allProjectRevenueExpenses[i];
						allProjectRevenueExpenses[i]=tmpProjectRevenueExpense;
					}
				}
			}

			return allProjectRevenueExpenses;
		}

		//methods that map between physical and abstract levels

		public DataFileRecord GetPhysicalLevelRepresentation(ProjectRevenueExpense oneProjectRevenueExpense)
		{
			string projectID=oneProjectRevenueExpense.ProjectID.ToString();
			// A MinValue date is written as an empty field; other dates keep only the current
			// culture's short date, without the time.
			string projectRevenueExpenseDate=(oneProjectRevenueExpense.ProjectRevenueExpenseDate==DateTime.MinValue?"":oneProjectRevenueExpense.ProjectRevenueExpenseDate.ToString("d"));
			string projectRevenueExpenseDescription=oneProjectRevenueExpense.ProjectRevenueExpenseDescription;
			// decimal.ToString() uses the current culture, so 12.5 may be written as "12,5", and
			// decimal.Parse reads it back under the culture current at that time.
			string projectRevenueExpenseValue=oneProjectRevenueExpense.ProjectRevenueExpenseValue.ToString();

			// ProjectID 3, no date, description "fee" and amount 12.5 give the fields 3, empty,
			// fee and 12.5, each followed by '\0'.
			string dataFileRecord=string.Format("{0}\0{1}\0{2}\0{3}\0",projectID,projectRevenueExpenseDate,projectRevenueExpenseDescription,projectRevenueExpenseValue);

			DataFileRecord newDataFileRecord=new DataFileRecord();
			newDataFileRecord.byteDeletedFlag=0x00;
			newDataFileRecord.intRecordID=oneProjectRevenueExpense.ProjectRevenueExpenseID;
			newDataFileRecord.byteRecord=Encoding.UTF8.GetBytes(dataFileRecord);
			// The encrypted record must stay below 65536 bytes to fit the 16-bit length.
			newDataFileRecord.intRecordLength=(short)newDataFileRecord.byteRecord.Length;
				
			return newDataFileRecord;
		}

		public ProjectRevenueExpense GetAbstractLevelRepresentation(DataFileRecord dataFileRecord)
		{
			string recordText=Encoding.UTF8.GetString(dataFileRecord.byteRecord,0,dataFileRecord.byteRecord.Length);
			string[] tokens=recordText.Split('\0');

			ProjectRevenueExpense oneProjectRevenueExpense=new ProjectRevenueExpense();
			
			oneProjectRevenueExpense.ProjectRevenueExpenseID=dataFileRecord.intRecordID;
			// Tokens follow the write order; int.Parse throws FormatException if the ProjectID
			// field is not an integer.
			oneProjectRevenueExpense.ProjectID=int.Parse(tokens[0]);
			if(tokens[1]!="") oneProjectRevenueExpense.ProjectRevenueExpenseDate=DateTime.Parse(tokens[1]);
			oneProjectRevenueExpense.ProjectRevenueExpenseDescription=tokens[2];
			// decimal.Parse throws FormatException on an empty or non-numeric amount field.
			oneProjectRevenueExpense.ProjectRevenueExpenseValue=decimal.Parse(tokens[3]);
				
			return oneProjectRevenueExpense;
		}
	}
}
