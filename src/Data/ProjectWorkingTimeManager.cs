/*
 * Converts project working-time entries to and from the data engine's ProjectsHours records, and
 * offers add, load, update, delete and per-project listing on top of that conversion. On every
 * write, the entry becomes text fields (project ID, short date, description, hours), each ended by
 * '\0', and the text is encoded as UTF-8. On every read, that text is split back apart and parsed.
 * Listing reads every record in the file, keeps those whose project ID matches, and orders them
 * oldest first.
 */
using System;


using System.Data;

using System.Text;

using System.Security.Cryptography;

using System.Collections;
using PPMAdv.Data.Basic;



namespace PPMAdv.Data

{
	public class ProjectWorkingTimeManager 

	{

		DataEngine dataEngine;



		public ProjectWorkingTimeManager(DataEngine activeDataEngine)

		{

			dataEngine = activeDataEngine;

		}



		public ProjectWorkingTime AddNew(ProjectWorkingTime oneProjectWorkingTime)

		{

			DataFileRecord oneDataFileRecord = GetPhysicalLevelRepresentation(oneProjectWorkingTime);

			oneDataFileRecord = dataEngine.InsertRecord(DataEngine.enumDataFileType.ProjectsHours, oneDataFileRecord);

			// The record returned by the engine carries the assigned ID. It is copied back into
			// the caller's object, which is also returned, so that object can later be passed to
			// Update or Delete.
			oneProjectWorkingTime.ProjectWorkingTimeID = oneDataFileRecord.intRecordID;			

			return oneProjectWorkingTime;
		}

		public ProjectWorkingTime Load(int oneProjectWorkingTimeID)

		{

			DataFileRecord oneDataFileRecord = dataEngine.LoadRecord(DataEngine.enumDataFileType.ProjectsHours, oneProjectWorkingTimeID);

			// A missing record gives null rather than an exception.
			if (oneDataFileRecord == null) { return null; }

			ProjectWorkingTime oneProjectWorkingTime = GetAbstractLevelRepresentation(oneDataFileRecord);
			
			return oneProjectWorkingTime;
		}

		public void Update(ProjectWorkingTime oneProjectWorkingTime)

		{

			// The record to overwrite is found by the entry's ProjectWorkingTimeID, which
			// GetPhysicalLevelRepresentation copies into intRecordID.
			DataFileRecord oneDataFileRecord = GetPhysicalLevelRepresentation(oneProjectWorkingTime);			
			dataEngine.UpdateRecord(DataEngine.enumDataFileType.ProjectsHours, oneDataFileRecord);
		}

		public void Delete(int oneProjectWorkingTimeID)

		{
			dataEngine.DeleteRecord(DataEngine.enumDataFileType.ProjectsHours, oneProjectWorkingTimeID);
		}

		public ProjectWorkingTime[] GetAllProjectWorkingTimes(int oneProjectID)

		{

			ArrayList listProjectWorkingTimes = new ArrayList();

			

			ProjectWorkingTime oneProjectWorkingTime;

			

			//Get all records for the data file

			DataFileRecord[] allDataFileRecords = dataEngine.GetAllRecords(DataEngine.enumDataFileType.ProjectsHours);			

			// Every record of every project is decoded before filtering. Cost therefore grows with
			// the whole file, and a record that fails to parse makes the entire listing throw.
			for(int i=0; i<allDataFileRecords.Length; i++)

			{

				oneProjectWorkingTime = GetAbstractLevelRepresentation(allDataFileRecords[i]);

				if (oneProjectWorkingTime.ProjectID == oneProjectID)

				{

					listProjectWorkingTimes.Add(oneProjectWorkingTime);

				}

			}

			//Convert the ArrayList to a ProjectWorkingTime[] Array

			ProjectWorkingTime[] allProjectWorkingTimes = new ProjectWorkingTime[listProjectWorkingTimes.Count];

			listProjectWorkingTimes.CopyTo(allProjectWorkingTimes); 

			//Sort project working times by date so that the latest ones appear at the end of the array

			return SortProjectWorkingTimes(allProjectWorkingTimes);
		}

		private ProjectWorkingTime[] SortProjectWorkingTimes(ProjectWorkingTime[] allProjectWorkingTimes)

		{

			//Sort using the "bubble sort" algorithm

			ProjectWorkingTime temporaryProjectWorkingTime;

			// After pass i, position i holds the earliest date among positions i to the end. For
			// dates 3,1,2: pass 0 swaps to 1,3,2, and pass 1 swaps to 1,2,3. Entries with equal
			// dates may not keep their original order.
			for (int i=0; i < allProjectWorkingTimes.Length; i++)

			{

				for (int j=i+1; j < allProjectWorkingTimes.Length; j++)

				{

					//If the entry is older than the one in position i then swap the entries

					if (allProjectWorkingTimes[j].ProjectWorkingTimeDate < allProjectWorkingTimes[i].ProjectWorkingTimeDate)

					{

						temporaryProjectWorkingTime = allProjectWorkingTimes[j];

						allProjectWorkingTimes[j] = allProjectWorkingTimes[i];

						allProjectWorkingTimes[i] = temporaryProjectWorkingTime;

					}

				}

			}

			// The array is sorted in place, and that same array is returned.
			return allProjectWorkingTimes;

		}

		public DataFileRecord GetPhysicalLevelRepresentation(ProjectWorkingTime oneProjectWorkingTime)

		{

			string strProjectID = oneProjectWorkingTime.ProjectID.ToString();

			// An unset date (DateTime.MinValue) is written as an empty field, and the read side
			// then leaves the date unset. The "d" format depends on the current culture, so
			// reading must happen under the same culture for DateTime.Parse to succeed.
			string strProjectWorkingTimeDate = (oneProjectWorkingTime.ProjectWorkingTimeDate != DateTime.MinValue)? oneProjectWorkingTime.ProjectWorkingTimeDate.ToString("d") : "";

			string strProjectWorkingTimeDescription = oneProjectWorkingTime.ProjectWorkingTimeDescription;

			string strProjectWorkingTimeHours = oneProjectWorkingTime.ProjectWorkingTimeHours.ToString();

			// Splitting the text on '\0' yields five parts, the last one empty. A description
			// containing '\0' would shift the hours into the wrong position on read.
			string strProjectWorkingTimeRecord = string.Format("{0}\0{1}\0{2}\0{3}\0", strProjectID, strProjectWorkingTimeDate, strProjectWorkingTimeDescription, strProjectWorkingTimeHours);

			DataFileRecord oneDataFileRecord = new DataFileRecord();

			oneDataFileRecord.byteDeletedFlag = 0;						

			oneDataFileRecord.intRecordID = oneProjectWorkingTime.ProjectWorkingTimeID;

			// UTF-8 keeps characters outside ASCII through the round trip.
			oneDataFileRecord.byteRecord = Encoding.UTF8.GetBytes(strProjectWorkingTimeRecord);

			// The length is stored in 16 bits, so an encrypted record over 65535 bytes does not fit.
			oneDataFileRecord.intRecordLength = (short) oneDataFileRecord.byteRecord.Length;

			return oneDataFileRecord;

		}

		

		public ProjectWorkingTime GetAbstractLevelRepresentation(DataFileRecord dataFileRecord)

		{			

			string strProjectWorkingTimeRecord = Encoding.UTF8.GetString(dataFileRecord.byteRecord, 0, dataFileRecord.byteRecord.Length);

			string[] arrProjectWorkingTimeDetails = strProjectWorkingTimeRecord.Split('\0');

			ProjectWorkingTime oneProjectWorkingTime = new ProjectWorkingTime();

			oneProjectWorkingTime.ProjectWorkingTimeID = dataFileRecord.intRecordID;

			// Fields are read by position 0 to 3, in the same order they are written. The hours
			// are parsed under the current culture, matching the ToString used when writing.
			oneProjectWorkingTime.ProjectID = int.Parse(arrProjectWorkingTimeDetails[0]);

			if (arrProjectWorkingTimeDetails[1] != ""){oneProjectWorkingTime.ProjectWorkingTimeDate = DateTime.Parse(arrProjectWorkingTimeDetails[1]);}			

			oneProjectWorkingTime.ProjectWorkingTimeDescription = arrProjectWorkingTimeDetails[2];			

			oneProjectWorkingTime.ProjectWorkingTimeHours = decimal.Parse(arrProjectWorkingTimeDetails[3]);			

			return oneProjectWorkingTime;

		}		

	}

}
