/*
 * Stores dated plan entries that belong to a project by ProjectID, through the engine's plans
 * file. Each entry becomes '\0'-terminated UTF-8 text holding ProjectID, short date and
 * description. GetAllProjectPlans scans the whole file, keeps one project's plans and returns them
 * earliest first. ProjectManager.Delete uses it to find and remove a deleted project's plans.
 */
using System;
using System.Text;
using System.Collections;

using PPMAdv.Data.Basic;

namespace PPMAdv.Data
{
	public class ProjectPlanManager
	{
		private DataEngine dataEngine;
		public ProjectPlanManager(DataEngine activeDataEngine)
		{
			dataEngine = activeDataEngine;
		}
		
		//methods that map at the abstract data level
		public ProjectPlan AddNew(ProjectPlan oneProjectPlan)
		{
			// The incoming ProjectPlanID is passed to InsertRecord unchanged; the ID on the
			// returned record is written into the caller's object, which is then returned.
			DataFileRecord newDataFileRecord;

			//convert from abstract to physical level
			newDataFileRecord=GetPhysicalLevelRepresentation(oneProjectPlan);

			//add to data store
			newDataFileRecord=dataEngine.InsertRecord(DataEngine.enumDataFileType.ProjectsPlansFile,newDataFileRecord);

			//set any autonumber fields
			oneProjectPlan.ProjectPlanID=newDataFileRecord.intRecordID;
			
			//return project plan
			return oneProjectPlan;
		}

		public ProjectPlan Load(int oneProjectPlanID)
		{
			DataFileRecord existingDataFileRecord;
			ProjectPlan loadedProjectPlan;

			//load data record from store
			existingDataFileRecord=dataEngine.LoadRecord(DataEngine.enumDataFileType.ProjectsPlansFile,oneProjectPlanID);
			// A null record from the engine comes back as null, not as an empty plan.
			if(existingDataFileRecord == null) return null;

			//convert from physical to abstract level
			loadedProjectPlan=GetAbstractLevelRepresentation(existingDataFileRecord);
			
			//return project plan
			return loadedProjectPlan;
		}

		/// <summary>
		/// The record ID comes from ProjectPlanID, so the plan should carry the ID set by AddNew or
		/// Load.
		/// </summary>
		public void Update(ProjectPlan oneProjectPlan)
		{
			DataFileRecord existingDataFileRecord;

			//convert from abstract to physical level
			existingDataFileRecord=GetPhysicalLevelRepresentation(oneProjectPlan);

			//update in data store
			dataEngine.UpdateRecord(DataEngine.enumDataFileType.ProjectsPlansFile,existingDataFileRecord);		
		}

		/// <summary>
		/// Removes only this plan record; no other record is touched.
		/// </summary>
		public void Delete(int oneProjectPlanID)
		{
			//remove from data store
			dataEngine.DeleteRecord(DataEngine.enumDataFileType.ProjectsPlansFile,oneProjectPlanID);
		}

		/// <summary>
		/// Parses every record in the plans file to compare its ProjectID; no match gives an empty
		/// array.
		/// </summary>
		public ProjectPlan[] GetAllProjectPlans(int oneProjectID)
		{
			ArrayList allProjectPlansArrayList=new ArrayList();
			ProjectPlan oneProjectPlan;

			DataFileRecord[] allDataFileRecords=dataEngine.GetAllRecords(DataEngine.enumDataFileType.ProjectsPlansFile);
			for(int i=0;i<allDataFileRecords.Length;i++)
			{
				oneProjectPlan=GetAbstractLevelRepresentation(allDataFileRecords[i]);
				if(oneProjectPlan.ProjectID==oneProjectID) allProjectPlansArrayList.Add(oneProjectPlan);
			}

			ProjectPlan[] allProjectPlans=new ProjectPlan[allProjectPlansArrayList.Count];
			allProjectPlansArrayList.CopyTo(allProjectPlans);

			return SortProjectPlans(allProjectPlans);
		}

		/// <summary>
		/// Same in-place exchange sort as ProjectManager.SortProjects, earliest ProjectPlanDate
		/// first; undated plans, read back as MinValue, come first.
		/// </summary>
		private ProjectPlan[] SortProjectPlans(ProjectPlan[] allProjectPlans)
		{
			ProjectPlan tmpProjectPlan;

			for(int i=0;i<allProjectPlans.Length;i++)
			{
				for(int j=(i+1);j<allProjectPlans.Length;j++)
				{
					if(allProjectPlans[j].ProjectPlanDate < allProjectPlans[i].ProjectPlanDate) 
					{
						tmpProjectPlan=allProjectPlans[j];
						allProjectPlans[j]=allProjectPlans[i];
						allProjectPlans[i]=tmpProjectPlan;
					}
				}
			}

			return allProjectPlans;
		}

		//methods that map between physical and abstract levels

		public DataFileRecord GetPhysicalLevelRepresentation(ProjectPlan oneProjectPlan)
		{
			string projectID=oneProjectPlan.ProjectID.ToString();
			string projectPlanDate=(oneProjectPlan.ProjectPlanDate==DateTime.MinValue?"":oneProjectPlan.ProjectPlanDate.ToString("d"));
			// A null description makes this ToString call throw; an empty description is written
			// as an empty field.
			string projectPlanDescription=oneProjectPlan.ProjectPlanDescription.ToString();

			// For ProjectID 7, no date and description "x", the text is "7\0\0x\0".
			string dataFileRecord=string.Format("{0}\0{1}\0{2}\0",projectID,projectPlanDate,projectPlanDescription);

			DataFileRecord newDataFileRecord=new DataFileRecord();
			newDataFileRecord.byteDeletedFlag=0x00;
			newDataFileRecord.intRecordID=oneProjectPlan.ProjectPlanID;
			newDataFileRecord.byteRecord=Encoding.UTF8.GetBytes(dataFileRecord);
			// The encrypted record must stay below 65536 bytes to fit the 16-bit length.
			newDataFileRecord.intRecordLength=(short)newDataFileRecord.byteRecord.Length;
				
			return newDataFileRecord;
		}

		public ProjectPlan GetAbstractLevelRepresentation(DataFileRecord dataFileRecord)
		{
			string recordText=Encoding.UTF8.GetString(dataFileRecord.byteRecord,0,dataFileRecord.byteRecord.Length);
			string[] tokens=recordText.Split('\0');

			ProjectPlan oneProjectPlan=new ProjectPlan();
			
			oneProjectPlan.ProjectPlanID=dataFileRecord.intRecordID;
			// int.Parse throws FormatException if the first field is not an integer.
			oneProjectPlan.ProjectID=int.Parse(tokens[0]);
			if(tokens[1]!="") oneProjectPlan.ProjectPlanDate=DateTime.Parse(tokens[1]);
			oneProjectPlan.ProjectPlanDescription=tokens[2];
				
			return oneProjectPlan;
		}
	}

	/// <summary>
	/// One dated plan entry tied to a project by ProjectID; the constructor sets both IDs to -1,
	/// the date to MinValue and the description to empty.
	/// </summary>
	public class ProjectPlan
	{
		private int projectPlanID;				//primary key
		private int projectID;
		private DateTime projectPlanDate;
		private String projectPlanDescription;

		public int ProjectPlanID
		{
   			get { return projectPlanID; }
			set { projectPlanID=value; }
		}
		public int ProjectID
		{
   			get { return projectID; }
			set { projectID=value; }
		}
		public DateTime ProjectPlanDate
		{
   			get { return projectPlanDate; }
			set { projectPlanDate=value; }
		}
		public String ProjectPlanDescription
		{
   			get { return projectPlanDescription; }
			set { projectPlanDescription=value; }
		}

		public ProjectPlan()
		{
			projectPlanID=-1;
			projectID=-1;
			projectPlanDate=DateTime.MinValue;
			projectPlanDescription="";
		}
	}
}
