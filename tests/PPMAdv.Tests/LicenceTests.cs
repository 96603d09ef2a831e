/*
 * Writes trial stamp, owner name and key values through RegistrySnapshot, then checks what SK, the
 * About form and App.Main make of them. Dialogs stands in for the user: it runs a callback on each
 * shown form and answers message boxes, recording their texts.
 */
using System;
using System.Text;
using System.Windows.Forms;
using PPMAdv.Utils;
using Xunit;

namespace PPMAdv.Tests
{
	/// <summary>
	/// The trial, expiry and registration checks through SK and the forms, on the registry values
	/// the device keeps; RegistrySnapshot puts back whatever a test changed.
	/// </summary>
	public class LicenceTests
	{
		// The device keeps the owner's name as binary UTF-16 text padded with NULs.
		static readonly byte[] ownerName = Encoding.Unicode.GetBytes("Jane Owner\0\0\0\0");

		/// <summary>
		/// Stamps are tick counts of a midnight, so DaysAgo(16) gives today's date minus 16 days,
		/// in ticks, as a decimal string.
		/// </summary>
		static string DaysAgo(int days)
		{
			return DateTime.Today.AddDays(-days).Ticks.ToString();
		}

		[Fact]
		public void TrialExpiryAndOwnerNameGiveTheRegistrationState()
		{
			using (new RegistrySnapshot())
			{
				// With no stamp, the first check is expected to write today's ticks as the stamp
				// and leave the full 15 days.
				RegistrySnapshot.Set(RegistrySnapshot.Stamp, null);
				RegistrySnapshot.Set(RegistrySnapshot.Owner, null);
				RegistrySnapshot.Set(RegistrySnapshot.Key, null);
				Assert.Equal(0, SK.CheckRegState());
				Assert.Equal(15, SK.DaysLeft());
				string stamp = "";
				Assert.Equal(0, Registry.GetStringValue(@"\Software\Microsoft\Windows\Gapro777", "ISPN", ref stamp));
				Assert.Equal(DateTime.Today.Ticks.ToString(), stamp);

				// Day 15 is still inside the trial and gives state 0. Day 16 is the first to give
				// state 2.
				RegistrySnapshot.Set(RegistrySnapshot.Stamp, DaysAgo(15));
				Assert.Equal(0, SK.CheckRegState());
				RegistrySnapshot.Set(RegistrySnapshot.Stamp, DaysAgo(16));
				Assert.Equal(2, SK.CheckRegState());
				// The owner name must come back without its NUL padding, and once it is set, state
				// 2 becomes 1.
				RegistrySnapshot.Set(RegistrySnapshot.Owner, ownerName);
				Assert.Equal("Jane Owner", SK.OwnerName());
				Assert.Equal(1, SK.CheckRegState());
				RegistrySnapshot.Set(RegistrySnapshot.Key, "00000");
				Assert.Equal(1, SK.CheckRegState());
			}
		}

		[Fact]
		public void AboutShowsTheTrialAndRefusesAWrongKey()
		{
			using (new RegistrySnapshot())
			using (Form1 form = App.Start())
			{
				// Three days into the trial, the label should offer 15 - 3 = 12 more days.
				RegistrySnapshot.Set(RegistrySnapshot.Stamp, DaysAgo(3));
				RegistrySnapshot.Set(RegistrySnapshot.Owner, ownerName);
				string status = null, owner = null;
				Dialogs dialogs = new Dialogs(
					f =>
					{
						status = Priv.Get<Label>(f, "lblRegistsred").Text;
						owner = Priv.Get<Label>(f, "lblOwnerID").Text;
						Priv.Get<TextBox>(f, "txtRegKey").Text = "ABCDE";
						Priv.Get<Button>(f, "cmdApplyKey").PerformClick();
						f.Close();
					},
					Dialogs.Reply(DialogResult.OK));
				using (dialogs) Priv.Click(form, "miHelpAbout_Click");

				Assert.Equal("This is a shareware copy of the program. You can use it for free for another 12 day(s).", status);
				Assert.Equal("Jane Owner", owner);
				Assert.Equal(new[] { "Invalid registration key" }, dialogs.Messages);
				// The refused key is still stored, but it does not register the owner.
				Assert.Equal("ABCDE", SK.RegKey());
				Assert.False(SK.IsRegistered(SK.OwnerName()));
			}
		}

		[Fact]
		public void ExpiredTrialClosesTheProgram()
		{
			using (new RegistrySnapshot())
			{
				// Twenty days is past the trial. With no owner name, the first message asks for
				// one.
				RegistrySnapshot.Set(RegistrySnapshot.Stamp, DaysAgo(20));
				RegistrySnapshot.Set(RegistrySnapshot.Owner, null);
				Dialogs dialogs = new Dialogs(Dialogs.Reply(DialogResult.OK));
				using (dialogs) App.Main();
				Assert.StartsWith("Please set owner's name for this device", dialogs.Messages[0]);

				// With an owner name the About form offers registration first.
				RegistrySnapshot.Set(RegistrySnapshot.Owner, ownerName);
				RegistrySnapshot.Set(RegistrySnapshot.Key, null);
				string status = null;
				// The callback reads the expiry text and closes About. A message then asks the
				// user to contact the developer.
				dialogs = new Dialogs(f => { status = Priv.Get<Label>(f, "lblRegistsred").Text; f.Close(); }, Dialogs.Reply(DialogResult.OK));
				using (dialogs) App.Main();
				Assert.Equal("The trial period for this program has expired. Please register the program.", status);
				Assert.StartsWith("Please contact the developer", dialogs.Messages[0]);
			}
		}
	}
}
