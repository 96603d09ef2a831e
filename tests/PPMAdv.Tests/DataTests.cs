/*
 * Exercises the encrypted file database end to end. Each test builds a fresh DataEngine in its own
 * temporary folder, drives it through the record managers and often reopens it with a second
 * engine to check what reached the files. The constructor creates the folder and Dispose deletes
 * it with everything inside, so tests share no state. Create and Open wrap environment setup and
 * fail with the engine's LastError, while AddProject and ProjectNames are the common ways in and
 * out of the projects file. Later tests cover password change, both backup formats, purge, pack
 * and the Crypto helpers directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using PPMAdv.Data;
using PPMAdv.Data.Basic;
using Xunit;

namespace PPMAdv.Tests
{
	/// <summary>
	/// The database in D0-D5 through DataEngine and the managers, as Form1 and the forms call them.
	/// </summary>
	public class DataTests : IDisposable
	{
		/// <summary>
		/// A random hex name under the temp path gives each test instance its own folder; xUnit
		/// builds a new instance for every test.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "ppm" + Guid.NewGuid().ToString("N"));

		public DataTests()
		{
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			// The recursive delete also removes backup files that tests write into the same
			// folder.
			Directory.Delete(dir, true);
		}

		DataEngine Create(string password)
		{
			DataEngine engine = new DataEngine();
			// Passing true forces creation even over an existing database; LastError becomes the
			// assertion message when creation fails.
			Assert.True(engine.CreateEnvironment(dir, true, password), engine.LastError);
			return engine;
		}

		DataEngine Open(string password)
		{
			DataEngine engine = new DataEngine();
			Assert.True(engine.OpenEnvironment(dir, password), engine.LastError);
			return engine;
		}

		static Project AddProject(DataEngine engine, string name, string description = "Description")
		{
			Project project = new Project();
			project.ProjectName = name;
			project.ProjectStatus = "Active";
			project.ProjectStarted = DateTime.Today;
			project.ProjectDescription = description;
			// AddNew returns the project carrying its assigned ID, which the tests later load,
			// update and delete by.
			return new ProjectManager(engine).AddNew(project);
		}

		static string[] ProjectNames(DataEngine engine)
		{
			// Names come back in NameAsc order, so comparing with an array checks both content and
			// order.
			return new ProjectManager(engine).GetAllProjects(ProjectManager.enumProjectSort.NameAsc).Select(p => p.ProjectName).ToArray();
		}

		[Fact]
		public void CreateThenOpenChecksThePassword()
		{
			Create("secret123");
			// Creation lays down six files, D0 through D5.
			for (int i = 0; i < 6; i++) Assert.True(File.Exists(Path.Combine(dir, "D" + i)));

			DataEngine engine = new DataEngine();
			Assert.False(engine.OpenEnvironment(dir, ""));
			Assert.Equal("Wrong password", engine.LastError);
			Assert.False(engine.OpenEnvironment(dir, "secret124"));
			Assert.Equal("Wrong password", engine.LastError);
			// The same engine opens once the right password is given, after two refused tries.
			Assert.True(engine.OpenEnvironment(dir, "secret123"), engine.LastError);
			// A failed reopen leaves the open session's password in use.
			Assert.False(engine.OpenEnvironment(dir, "secret124"));
			// Adding through this engine after the refused reopen shows it still writes with the
			// session it already had; a separate engine then reads the project under the first
			// password.
			AddProject(engine, "Kept");
			Assert.Equal(new[] { "Kept" }, ProjectNames(Open("secret123")));

			// Creation never overwrites a database unless forced.
			Assert.False(new DataEngine().CreateEnvironment(dir, false, ""));
		}

		[Fact]
		public void RecordsAreAddedLoadedUpdatedAndDeletedWithStoreIDs()
		{
			DataEngine engine = Create("");
			Project first = AddProject(engine, "First");
			Project second = AddProject(engine, "Second");
			// IDs start at zero and count up in adding order.
			Assert.Equal(new[] { 0, 1 }, new[] { first.ProjectID, second.ProjectID });

			ProjectManager projects = new ProjectManager(engine);
			second.ProjectName = "Renamed";
			second.ProjectDue = new DateTime(2030, 1, 31);
			// Update writes the changed object back under its existing ID, and Load by that ID
			// returns the new name and due date.
			projects.Update(second);
			Project loaded = projects.Load(second.ProjectID);
			Assert.Equal("Renamed", loaded.ProjectName);
			Assert.Equal(new DateTime(2030, 1, 31), loaded.ProjectDue);
			Assert.Equal(new[] { "First", "Renamed" }, ProjectNames(engine));

			ProjectPlanManager plans = new ProjectPlanManager(engine);
			ProjectPlan plan = new ProjectPlan();
			plan.ProjectID = first.ProjectID;
			plan.ProjectPlanDescription = "Plan";
			plans.AddNew(plan);
			plan.ProjectPlanDescription = "Plan B";
			plans.Update(plan);
			Assert.Equal("Plan B", plans.Load(plan.ProjectPlanID).ProjectPlanDescription);
			// A record of more than 32767 bytes is read back whole.
			plan.ProjectPlanDescription = new string('p', 40000);
			plans.Update(plan);
			// Comparing the length is enough to show that no part of the long record was cut off
			// on the way back.
			Assert.Equal(40000, plans.Load(plan.ProjectPlanID).ProjectPlanDescription.Length);

			ProjectStatusRecordManager statuses = new ProjectStatusRecordManager(engine);
			ProjectStatusRecord status = new ProjectStatusRecord();
			status.ProjectID = first.ProjectID;
			status.ProjectStatusRecordDescription = "Started";
			statuses.AddNew(status);

			ProjectWorkingTimeManager times = new ProjectWorkingTimeManager(engine);
			ProjectWorkingTime time = new ProjectWorkingTime();
			time.ProjectID = first.ProjectID;
			time.ProjectWorkingTimeHours = 1.5m;
			times.AddNew(time);
			time.ProjectWorkingTimeHours = 2.25m;
			times.Update(time);
			Assert.Equal(2.25m, times.Load(time.ProjectWorkingTimeID).ProjectWorkingTimeHours);
			// After Delete the project's working-time list is empty, so the record is gone from
			// that lookup as well.
			times.Delete(time.ProjectWorkingTimeID);
			Assert.Empty(times.GetAllProjectWorkingTimes(first.ProjectID));

			ProjectRevenueExpenseManager costs = new ProjectRevenueExpenseManager(engine);
			ProjectRevenueExpense cost = new ProjectRevenueExpense();
			cost.ProjectID = first.ProjectID;
			// A negative amount stands for an expense, and its sign and decimals survive the round
			// trip.
			cost.ProjectRevenueExpenseValue = -12.5m;
			costs.AddNew(cost);
			Assert.Equal(-12.5m, costs.GetAllProjectRevenueExpenses(first.ProjectID).Single().ProjectRevenueExpenseValue);
			costs.Delete(cost.ProjectRevenueExpenseID);
			// Loading a deleted ID gives null rather than throwing.
			Assert.Null(costs.Load(cost.ProjectRevenueExpenseID));

			// Deleting a project takes its plans and status records with it.
			projects.Delete(first.ProjectID);
			// The project, its plans and its status records are all gone, while the renamed second
			// project remains.
			Assert.Null(projects.Load(first.ProjectID));
			Assert.Empty(plans.GetAllProjectPlans(first.ProjectID));
			Assert.Empty(statuses.GetAllProjectStatusRecords(first.ProjectID));
			Assert.Equal(new[] { "Renamed" }, ProjectNames(engine));
		}

		[Fact]
		public void ChangePasswordReencryptsTheData()
		{
			DataEngine engine = Create("");
			AddProject(engine, "Kept");
			// The open engine stays usable after the change, as the read that follows shows.
			Assert.True(engine.ChangePassword("newpassword"), engine.LastError);
			Assert.Equal(new[] { "Kept" }, ProjectNames(engine));

			// The old empty password is refused afterwards, so the files themselves were rewritten
			// under the new one.
			Assert.False(new DataEngine().OpenEnvironment(dir, ""));
			Assert.Equal(new[] { "Kept" }, ProjectNames(Open("newpassword")));
		}

		[Fact]
		public void BackupIsRestored()
		{
			DataEngine engine = Create("password1");
			AddProject(engine, "Before");
			string backup = Path.Combine(dir, "backup.bak");
			// The backup holds one project; the second is added only afterwards, so the restore
			// can be seen rolling it back.
			Assert.True(engine.CreateBackup(backup), engine.LastError);
			AddProject(engine, "After");

			Assert.True(engine.RestoreFromBackup(backup), engine.LastError);
			// A new engine reads the restored files, so the restore reached the disk, not just
			// this engine's view.
			Assert.Equal(new[] { "Before" }, ProjectNames(Open("password1")));

			// A backup made under another password is refused.
			engine = Create("otherpassword");
			// The folder was recreated under another password, so the backup's password no longer
			// matches and the restore reports Wrong password.
			Assert.False(engine.RestoreFromBackup(backup));
			Assert.Equal("Wrong password", engine.LastError);
		}

		[Fact]
		public void VersionOneBackupIsRestoredThroughTheFallback()
		{
			DataEngine engine = Create("");
			Project project = AddProject(engine, "Old");
			ProjectPlan plan = new ProjectPlan();
			plan.ProjectID = project.ProjectID;
			plan.ProjectPlanDescription = "Old plan";
			new ProjectPlanManager(engine).AddNew(plan);

			// Version 1: its own signature, the password hash, then D1-D3 each closed by a 255 byte.
			string backup = Path.Combine(dir, "v1.bak");
			// The file is built by hand: the signature bytes, then BinaryWriter's four-byte length
			// prefix and the ASCII hash, then the raw bytes of D1 to D3, each followed by a single
			// 255 byte.
			using (BinaryWriter writer = new BinaryWriter(File.Create(backup)))
			{
				writer.Write(Encoding.ASCII.GetBytes("Sunrise3PPM001"));
				string hash = Crypto.GenerateHash("");
				writer.Write(hash.Length);
				writer.Write(Encoding.ASCII.GetBytes(hash));
				for (int i = 1; i <= 3; i++)
				{
					writer.Write(File.ReadAllBytes(Path.Combine(dir, "D" + i)));
					writer.Write((byte)255);
				}
			}
			// Recreating the database empties it, so anything read back afterwards came from the
			// backup.
			engine = Create("");

			// The current-format restore rejects this layout with the corrupted-or-version
			// message, and only RestoreFromOldBackup reads it.
			Assert.False(engine.RestoreFromBackup(backup));
			Assert.Equal("Backup file is corrupted or of different database version.", engine.LastError);
			Assert.True(engine.RestoreFromOldBackup(backup), engine.LastError);
			engine = Open("");
			Assert.Equal(new[] { "Old" }, ProjectNames(engine));
			Assert.Equal("Old plan", new ProjectPlanManager(engine).GetAllProjectPlans(project.ProjectID).Single().ProjectPlanDescription);
			// The old layout carries only D1 to D3, so D4 is left empty after the restore.
			Assert.Equal(0, new FileInfo(Path.Combine(dir, "D4")).Length);
		}

		[Fact]
		public void PurgeEmptiesEveryFile()
		{
			DataEngine engine = Create("password1");
			AddProject(engine, "Gone");
			// Only D1 to D5 are checked for zero length; afterwards the database still opens with
			// its old password and holds no projects.
			Assert.True(engine.PurgeDatabase(), engine.LastError);
			for (int i = 1; i < 6; i++) Assert.Equal(0, new FileInfo(Path.Combine(dir, "D" + i)).Length);
			Assert.Empty(ProjectNames(Open("password1")));
		}

		[Fact]
		public void PackDropsDeletedRecordsAndKeepsIDs()
		{
			DataEngine engine = Create("");
			// 600-character descriptions make each record large enough that two deleted ones
			// together pass one kilobyte.
			string longText = new string('x', 600);
			Project a = AddProject(engine, "A", longText);
			Project b = AddProject(engine, "B", longText);
			Project c = AddProject(engine, "C", longText);
			ProjectManager projects = new ProjectManager(engine);
			projects.Delete(a.ProjectID);
			// One deleted record of some 650 bytes reports zero, so unused space is counted in
			// whole kilobytes rounded down.
			Assert.Equal(0, engine.CalculateUnusedSpace(DataEngine.enumDataFileType.ProjectsFile));
			projects.Delete(b.ProjectID);
			// Two deleted records of some 650 bytes each: one whole kilobyte.
			Assert.Equal(1, engine.CalculateUnusedSpace(DataEngine.enumDataFileType.ProjectsFile));

			long before = new FileInfo(Path.Combine(dir, "D1")).Length;
			Assert.True(engine.PackDatabase(), engine.LastError);
			// Two of three large records are dropped, so the file ends up below half its old size.
			Assert.True(new FileInfo(Path.Combine(dir, "D1")).Length < before / 2);
			Assert.Equal(0, engine.CalculateUnusedSpace(DataEngine.enumDataFileType.ProjectsFile));
			Assert.Equal(longText, projects.Load(c.ProjectID).ProjectDescription);
			// The next project gets the ID after C's, so packing neither renumbers nor reuses IDs.
			Assert.Equal(c.ProjectID + 1, AddProject(engine, "D").ProjectID);
		}

		[Fact]
		public void CryptoRoundTripsAndDependsOnThePassword()
		{
			byte[] data = Encoding.ASCII.GetBytes("0\0\0Plan\0");
			foreach (string password in new[] { "", "password1" })
			{
				byte[] encrypted = Crypto.Encrypt(password, data);
				// Only the first data.Length bytes are compared, since the ciphertext may be
				// longer than the input.
				Assert.NotEqual(data, encrypted.Take(data.Length).ToArray());
				Assert.Equal(data, Crypto.Decrypt(password, encrypted));
				// The same length in gives the same length out, so a record is rewritten in place.
				Assert.Equal(encrypted.Length, Crypto.Encrypt(password, Encoding.ASCII.GetBytes("1\0\0Plan\0")).Length);
			}
			// GenerateHash is deterministic for one password and differs between the empty
			// password and a real one.
			Assert.Equal(Crypto.GenerateHash("password1"), Crypto.GenerateHash("password1"));
			Assert.NotEqual(Crypto.GenerateHash(""), Crypto.GenerateHash("password1"));
			byte[] other = null;
			// A wrong password either throws CryptographicException, leaving other null, or yields
			// different bytes; both cases pass the check below.
			try { other = Crypto.Decrypt("password2", Crypto.Encrypt("password1", data)); }
			catch (System.Security.Cryptography.CryptographicException) { }
			Assert.NotEqual(data, other);
		}
	}
}
