/*
 * Stores status records, each tied to a project by ProjectID, in the engine's status records file.
 * Each record becomes '\0'-terminated UTF-8 text of ProjectID, short date and description.
 * GetAllProjectStatusRecords parses the whole file, keeps one project's records and returns them
 * earliest first. ProjectManager.Delete uses it to remove a deleted project's status records one
 * by one.
 */
using System;
using System.Text;
using System.Collections;

using PPMAdv.Data.Basic;

namespace PPMAdv.Data
{
	public class ProjectStatusRecordManager
	{
		private DataEngine dataEngine;
		public ProjectStatusRecordManager(DataEngine activeDataEngine)
		{
			dataEngine = activeDataEngine;
		}
		
		//methods that map at the abstract data level
		public ProjectStatusRecord AddNew(ProjectStatusRecord oneProjectStatusRecord)
		{
			// The incoming ID goes to InsertRecord unchanged; the returned record's ID is copied
			// into the caller's object, which is returned.
			DataFileRecord newDataFileRecord;

			//convert from abstract to physical level
			newDataFileRecord=GetPhysicalLevelRepresentation(oneProjectStatusRecord);

			//add to data store
			newDataFileRecord=dataEngine.InsertRecord(DataEngine.enumDataFileType.ProjectsStatusRecordsFile,newDataFileRecord);

			//set any autonumber fields
			oneProjectStatusRecord.ProjectStatusRecordID=newDataFileRecord.intRecordID;
			
			return oneProjectStatusRecord;
		}

		public ProjectStatusRecord Load(int oneProjectStatusRecordID)
		{
			DataFileRecord existingDataFileRecord;
			ProjectStatusRecord loadedProjectStatusRecord;

			//load data record from store
			existingDataFileRecord=dataEngine.LoadRecord(DataEngine.enumDataFileType.ProjectsStatusRecordsFile,oneProjectStatusRecordID);
			// A null record from the engine comes back as null, so callers must check.
			if(existingDataFileRecord == null) return null;

			//convert from physical to abstract level
			loadedProjectStatusRecord=GetAbstractLevelRepresentation(existingDataFileRecord);
			
			return loadedProjectStatusRecord;
		}

		/// <summary>
		/// The record ID comes from ProjectStatusRecordID, so the object should carry the ID set by
		/// AddNew or Load.
		/// </summary>
		public void Update(ProjectStatusRecord oneProjectStatusRecord)
		{
			DataFileRecord existingDataFileRecord;

			//convert from abstract to physical level
			existingDataFileRecord=GetPhysicalLevelRepresentation(oneProjectStatusRecord);

			//update in data store
			dataEngine.UpdateRecord(DataEngine.enumDataFileType.ProjectsStatusRecordsFile,existingDataFileRecord);		
		}

		public void Delete(int oneProjectStatusRecordID)
		{
			//remove from data store
			dataEngine.DeleteRecord(DataEngine.enumDataFileType.ProjectsStatusRecordsFile,oneProjectStatusRecordID);
		}

		/// <summary>
		/// Parses every status record to compare its ProjectID; no match gives an empty array.
		/// </summary>
		public ProjectStatusRecord[] GetAllProjectStatusRecords(int oneProjectID)
		{
			ArrayList allProjectStatusRecordsArrayList=new ArrayList();
			ProjectStatusRecord oneProjectStatusRecord;

			DataFileRecord[] allDataFileRecords=dataEngine.GetAllRecords(DataEngine.enumDataFileType.ProjectsStatusRecordsFile);
			for(int i=0;i<allDataFileRecords.Length;i++)
			{
				oneProjectStatusRecord=GetAbstractLevelRepresentation(allDataFileRecords[i]);
				if(oneProjectStatusRecord.ProjectID==oneProjectID) allProjectStatusRecordsArrayList.Add(oneProjectStatusRecord);
			}

			ProjectStatusRecord[] allProjectStatusRecords=new ProjectStatusRecord[allProjectStatusRecordsArrayList.Count];
			allProjectStatusRecordsArrayList.CopyTo(allProjectStatusRecords);

			return SortProjectStatusRecords(allProjectStatusRecords);
		}

		/// <summary>
		/// In-place exchange sort by ProjectStatusRecordDate, earliest first; with dates 5,2,9, i=0
		/// swaps in 2 giving 2,5,9, and no further swaps follow.
		/// </summary>
		private ProjectStatusRecord[] SortProjectStatusRecords(ProjectStatusRecord[] allProjectStatusRecords)
		{
			ProjectStatusRecord tmpProjectStatusRecord;

			for(int i=0;i<allProjectStatusRecords.Length;i++)
			{
				for(int j=(i+1);j<allProjectStatusRecords.Length;j++)
				{
					if(allProjectStatusRecords[j].ProjectStatusRecordDate < allProjectStatusRecords[i].ProjectStatusRecordDate) 
					{
						tmpProjectStatusRecord=allProjectStatusRecords[j];
						allProjectStatusRecords[j]=allProjectStatusRecords[i];
						allProjectStatusRecords[i]=tmpProjectStatusRecord;
					}
				}
			}

			return allProjectStatusRecords;
		}

		//methods that map between physical and abstract levels

		public DataFileRecord GetPhysicalLevelRepresentation(ProjectStatusRecord oneProjectStatusRecord)
		{
			string projectID=oneProjectStatusRecord.ProjectID.ToString();
			string projectStatusRecordDate=(oneProjectStatusRecord.ProjectStatusRecordDate==DateTime.MinValue?"":oneProjectStatusRecord.ProjectStatusRecordDate.ToString("d"));
			// A null description makes this ToString call throw; an empty one is written as an
			// empty field.
			string projectStatusRecordDescription=oneProjectStatusRecord.ProjectStatusRecordDescription.ToString();

			// ProjectID 4, no date and description "ok" give "4\0\0ok\0"; a description containing
			// '\0' would shift the fields read back.
			string dataFileRecord=string.Format("{0}\0{1}\0{2}\0",projectID,projectStatusRecordDate,projectStatusRecordDescription);

			DataFileRecord newDataFileRecord=new DataFileRecord();
			newDataFileRecord.byteDeletedFlag=0x00;
			newDataFileRecord.intRecordID=oneProjectStatusRecord.ProjectStatusRecordID;
			newDataFileRecord.byteRecord=Encoding.UTF8.GetBytes(dataFileRecord);
			// The encrypted record must stay below 65536 bytes to fit the 16-bit length.
			newDataFileRecord.intRecordLength=(short)newDataFileRecord.byteRecord.Length;
				
			return newDataFileRecord;
		}

		public ProjectStatusRecord GetAbstractLevelRepresentation(DataFileRecord dataFileRecord)
		{
			string recordText=Encoding.UTF8.GetString(dataFileRecord.byteRecord,0,dataFileRecord.byteRecord.Length);
			string[] tokens=recordText.Split('\0');

			ProjectStatusRecord oneProjectStatusRecord=new ProjectStatusRecord();
			
			oneProjectStatusRecord.ProjectStatusRecordID=dataFileRecord.intRecordID;
			// int.Parse throws FormatException if the first field is not an integer; an empty date
			// field leaves MinValue in place.
			oneProjectStatusRecord.ProjectID=int.Parse(tokens[0]);
			if(tokens[1]!="") oneProjectStatusRecord.ProjectStatusRecordDate=DateTime.Parse(tokens[1]);
			oneProjectStatusRecord.ProjectStatusRecordDescription=tokens[2];
				
			return oneProjectStatusRecord;
		}
	}
}
