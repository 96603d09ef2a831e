/*
 * Converts Project objects to and from projects-file records through a DataEngine, and offers add,
 * load, update, cascading delete and sorted listing. GetPhysicalLevelRepresentation joins the
 * fields into '\0'-terminated UTF-8 text, and GetAbstractLevelRepresentation splits that text back
 * in the same order. The engine passed in at construction is the only state, and Delete shares it
 * with the plan, status, working time and revenue/expense managers it creates. The listing methods
 * read the whole file, convert each record, optionally keep one exact status, then sort in place
 * with SortProjects.
 */
using System;
using System.Text;
using System.Collections;

using PPMAdv.Data.Basic;

namespace PPMAdv.Data
{
	/// <summary>
	/// Maps Project objects to and from records in the projects data file. Deleting a project also
	/// deletes its plans, status records, working time records and revenue/expense entries.
	/// </summary>
	public class ProjectManager
	{
		/// <summary>
		/// Supplied by the caller; this manager and the dependent managers built in Delete all read
		/// and write through it.
		/// </summary>
		private DataEngine dataEngine;
		public ProjectManager(DataEngine activeDataEngine)
		{
			dataEngine = activeDataEngine;
		}
		
		//methods that map at the abstract data level
		public Project AddNew(Project oneProject)
		{
			// The ID is forced to -1 whatever ProjectID held; the record InsertRecord returns
			// supplies the new ProjectID, and the caller's own object is changed and returned
			// rather than a copy.
			DataFileRecord newDataFileRecord;

			//convert from abstract to physical level
			newDataFileRecord=GetPhysicalLevelRepresentation(oneProject);

			//add to data store
			newDataFileRecord.intRecordID=-1;
			newDataFileRecord=dataEngine.InsertRecord(DataEngine.enumDataFileType.ProjectsFile,newDataFileRecord);

			//set any autonumber fields
			oneProject.ProjectID=newDataFileRecord.intRecordID;
			
			//return project
			return oneProject;
		}

		public Project Load(int oneProjectID)
		{
			DataFileRecord existingDataFileRecord;
			Project loadedProject;

			//load data record from store
			existingDataFileRecord=dataEngine.LoadRecord(DataEngine.enumDataFileType.ProjectsFile,oneProjectID);
			// A null record from the engine is passed on as a null Project rather than a default
			// one, so callers must check the result.
			if(existingDataFileRecord == null) return null;

			//convert from physical to abstract level
			loadedProject=GetAbstractLevelRepresentation(existingDataFileRecord);
			
			//return project
			return loadedProject;
		}

		/// <summary>
		/// The record ID comes from ProjectID, so the object should carry the ID set by AddNew or
		/// Load.
		/// </summary>
		public void Update(Project oneProject)
		{
			DataFileRecord existingDataFileRecord;

			//convert from abstract to physical level
			existingDataFileRecord=GetPhysicalLevelRepresentation(oneProject);

			//update in data store
			dataEngine.UpdateRecord(DataEngine.enumDataFileType.ProjectsFile,existingDataFileRecord);		
		}

		/// <summary>
		/// Removes the project record first, then every plan, status record, working time record
		/// and revenue/expense entry whose ProjectID matches.
		/// </summary>
		public void Delete(int oneProjectID)
		{
			// The project record goes first and its dependents after, each type listed by
			// ProjectID and deleted one record at a time; if a later step throws, the project is
			// already gone while some dependents remain.
			ProjectPlanManager oneProjectPlanManager=new ProjectPlanManager(dataEngine);

			//remove from data store
			dataEngine.DeleteRecord(DataEngine.enumDataFileType.ProjectsFile,oneProjectID);

			//delete all project plans with this ProjectID
			ProjectPlan[] allProjectPlans=oneProjectPlanManager.GetAllProjectPlans(oneProjectID);
			foreach(ProjectPlan oneProjectPlan in allProjectPlans) oneProjectPlanManager.Delete(oneProjectPlan.ProjectPlanID);

			//delete all project status records with this ProjectID
			ProjectStatusRecordManager oneProjectStatusRecordManager=new ProjectStatusRecordManager(dataEngine);
			ProjectStatusRecord[] allProjectStatusRecords=oneProjectStatusRecordManager.GetAllProjectStatusRecords(oneProjectID);
			foreach(ProjectStatusRecord oneProjectStatusRecord in allProjectStatusRecords) oneProjectStatusRecordManager.Delete(oneProjectStatusRecord.ProjectStatusRecordID);

			//delete all project working times with this ProjectID
			ProjectWorkingTimeManager oneProjectWorkingTimeManager=new ProjectWorkingTimeManager(dataEngine);
			ProjectWorkingTime[] allProjectWorkingTimes=oneProjectWorkingTimeManager.GetAllProjectWorkingTimes(oneProjectID);
			foreach(ProjectWorkingTime oneProjectWorkingTime in allProjectWorkingTimes) oneProjectWorkingTimeManager.Delete(oneProjectWorkingTime.ProjectWorkingTimeID);

			//delete all project revenues/expenses with this ProjectID
			ProjectRevenueExpenseManager oneProjectRevenueExpenseManager=new ProjectRevenueExpenseManager(dataEngine);
			ProjectRevenueExpense[] allProjectRevenueExpenses=oneProjectRevenueExpenseManager.GetAllProjectRevenueExpenses(oneProjectID);
			foreach(ProjectRevenueExpense oneProjectRevenueExpense in allProjectRevenueExpenses) oneProjectRevenueExpenseManager.Delete(oneProjectRevenueExpense.ProjectRevenueExpenseID);
		}

		/// <summary>
		/// Converts each record in the order the engine returns them, then sorts by sortBy; an
		/// empty file gives an empty array.
		/// </summary>
		public Project[] GetAllProjects(enumProjectSort sortBy)
		{
			Project[] allProjects;
			
			DataFileRecord[] allDataFileRecords=dataEngine.GetAllRecords(DataEngine.enumDataFileType.ProjectsFile);
			allProjects=new Project[allDataFileRecords.Length];
			for(int i=0;i<allDataFileRecords.Length;i++)
				allProjects[i]=GetAbstractLevelRepresentation(allDataFileRecords[i]);

			return SortProjects(allProjects,sortBy);
		}	

		public Project[] GetAllProjects(enumProjectSort sortBy,String statusValue)
		{
			ArrayList allProjectsArrayList=new ArrayList();
			Project oneProject;

			DataFileRecord[] allDataFileRecords=dataEngine.GetAllRecords(DataEngine.enumDataFileType.ProjectsFile);
			for(int i=0;i<allDataFileRecords.Length;i++)
			{
				oneProject=GetAbstractLevelRepresentation(allDataFileRecords[i]);
				// == on strings is ordinal and case-sensitive, so "Open" and "open" differ, and a
				// statusValue of "" selects projects with no status.
				if(oneProject.ProjectStatus==statusValue) allProjectsArrayList.Add(oneProject);
			}

			Project[] allProjects=new Project[allProjectsArrayList.Count];
			allProjectsArrayList.CopyTo(allProjects);

			return SortProjects(allProjects,sortBy);
		}	

		/// <summary>
		/// Sorts in place and returns the same array: for each position i, any later element that
		/// belongs before it is swapped in. With StartedAsc and start days 3,1,2, i=0 swaps in 1
		/// giving 1,3,2, then i=1 swaps in 2 giving 1,2,3. It takes about n²/2 comparisons, and
		/// projects with equal keys may change their relative order.
		/// </summary>
		private Project[] SortProjects(Project[] allProjects,enumProjectSort sortBy)
		{
			Project tmpProject;

			//sort the array
			for(int i=0;i<allProjects.Length;i++)
			{
				for(int j=(i+1);j<allProjects.Length;j++)
				{
					// The switch sits inside both loops so one loop pair serves all eight orders;
					// a sortBy value outside the enum matches no case and leaves the array as
					// given.
					switch(sortBy)
					{
						case enumProjectSort.StartedAsc:
							// Empty date fields read back as DateTime.MinValue, so undated
							// projects come first in ascending and last in descending date order.
							if(allProjects[j].ProjectStarted < allProjects[i].ProjectStarted) 
							{
								tmpProject=allProjects[j];
								allProjects[j]=allProjects[i];
								allProjects[i]=tmpProject;
							}
							break;
						case enumProjectSort.StartedDesc:
							if(allProjects[j].ProjectStarted > allProjects[i].ProjectStarted) 
							{
								tmpProject=allProjects[j];
								allProjects[j]=allProjects[i];
								allProjects[i]=tmpProject;
							}
							break;
						
						case enumProjectSort.DueAsc:
							if(allProjects[j].ProjectDue < allProjects[i].ProjectDue) 
							{
								tmpProject=allProjects[j];
								allProjects[j]=allProjects[i];
								allProjects[i]=tmpProject;
							}
							break;
						case enumProjectSort.DueDesc:
							if(allProjects[j].ProjectDue > allProjects[i].ProjectDue) 
							{
								tmpProject=allProjects[j];
								allProjects[j]=allProjects[i];
								allProjects[i]=tmpProject;
							}
							break;
						
						case enumProjectSort.NameAsc:
							// String.CompareTo is culture-sensitive, so name and status order
							// follows the current culture's rules rather than raw character codes.
							if(allProjects[j].ProjectName.CompareTo(allProjects[i].ProjectName) < 0) 
							{
								tmpProject=allProjects[j];
								allProjects[j]=allProjects[i];
								allProjects[i]=tmpProject;
							}
							break;
						case enumProjectSort.NameDesc:
							if(allProjects[j].ProjectName.CompareTo(allProjects[i].ProjectName) > 0) 
							{
								tmpProject=allProjects[j];
								allProjects[j]=allProjects[i];
								allProjects[i]=tmpProject;
							}
							break;
						
						case enumProjectSort.StatusAsc:
							if(allProjects[j].ProjectStatus.CompareTo(allProjects[i].ProjectStatus) < 0) 
							{
								tmpProject=allProjects[j];
								allProjects[j]=allProjects[i];
								allProjects[i]=tmpProject;
							}
							break;
						case enumProjectSort.StatusDesc:
							if(allProjects[j].ProjectStatus.CompareTo(allProjects[i].ProjectStatus) > 0) 
							{
								tmpProject=allProjects[j];
								allProjects[j]=allProjects[i];
								allProjects[i]=tmpProject;
							}
							break;
					}
				}
			}

			return allProjects;
		}

		//methods that map between physical and abstract levels

		public DataFileRecord GetPhysicalLevelRepresentation(Project oneProject)
		{
			string projectStarted,projectDue,projectName,projectDescription,projectStatus;
			string dataFileRecord;
			DataFileRecord newDataFileRecord;

			// ToString("d") writes only the current culture's short date, so the time of day is
			// lost on a round trip, and DateTime.Parse later reads the text under whatever culture
			// is current then.
			projectStarted=(oneProject.ProjectStarted==DateTime.MinValue?"":oneProject.ProjectStarted.ToString("d"));
			projectDue=(oneProject.ProjectDue==DateTime.MinValue?"":oneProject.ProjectDue.ToString("d"));
			projectName=oneProject.ProjectName;
			projectDescription=oneProject.ProjectDescription;
			projectStatus=oneProject.ProjectStatus;

			// Every field is followed by '\0', so five fields give five separators; text fields
			// must not contain '\0', or the fields read back will shift.
			dataFileRecord=string.Format("{0}\0{1}\0{2}\0{3}\0{4}\0",
									projectStarted,
									projectDue,
									projectName,
									projectDescription,
									projectStatus);

			newDataFileRecord=new DataFileRecord();
			newDataFileRecord.byteDeletedFlag=0x00;
			newDataFileRecord.intRecordID=oneProject.ProjectID;
			// UTF-8 keeps characters above 127; plain ASCII text gives the same bytes as before.
			newDataFileRecord.byteRecord=Encoding.UTF8.GetBytes(dataFileRecord);
			// The length is held in 16 bits, so the encrypted record must stay below 65536 bytes.
			newDataFileRecord.intRecordLength=(short)newDataFileRecord.byteRecord.Length;
				
			return newDataFileRecord;
		}

		public Project GetAbstractLevelRepresentation(DataFileRecord dataFileRecord)
		{
			string recordText=Encoding.UTF8.GetString(dataFileRecord.byteRecord,0,dataFileRecord.byteRecord.Length);
			// The trailing '\0' makes Split return one extra empty token, so five fields give six
			// tokens; a record with fewer separators throws IndexOutOfRangeException below.
			string[] tokens=recordText.Split('\0');

			Project oneProject=new Project();
			
			oneProject.ProjectID=dataFileRecord.intRecordID;
			// An empty date field leaves the constructor's DateTime.MinValue in place, matching
			// how MinValue was written.
			if(tokens[0]!="") oneProject.ProjectStarted=DateTime.Parse(tokens[0]);
			if(tokens[1]!="") oneProject.ProjectDue=DateTime.Parse(tokens[1]);
			oneProject.ProjectName=tokens[2];
			oneProject.ProjectDescription=tokens[3];
			oneProject.ProjectStatus=tokens[4];

			return oneProject;
		}

		/// <summary>
		/// Chooses the key and direction for SortProjects, one ascending and one descending member
		/// per field.
		/// </summary>
		public enum enumProjectSort
		{
			NameAsc,
			NameDesc,
			StatusAsc,
			StatusDesc,
			StartedAsc,
			StartedDesc,
			DueAsc,
			DueDesc,
		}
	}
}
