using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PPMAdv.Tests
{
	/// <summary>
	/// Reaches the forms' private controls and handlers, as the running program's events do.
	/// </summary>
	static class Priv
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		public static T Get<T>(object o, string name)
		{
			FieldInfo field = null;
			for (Type type = o.GetType(); field == null; type = type.BaseType) field = type.GetField(name, All);
			return (T)field.GetValue(o);
		}

		public static void Call(object o, string name, params object[] args)
		{
			try
			{
				o.GetType().GetMethods(All).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		/// <summary>Raises a click handler, such as miNewProject_Click.</summary>
		public static void Click(object o, string handler)
		{
			Call(o, handler, null, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Answers the modal dialogs and message boxes the program opens, one step each, in order,
	/// from a timer on the test's thread; it records the text of every message box.
	/// </summary>
	sealed class Dialogs : IDisposable
	{
		public readonly List<string> Messages = new List<string>();
		readonly Queue<Action<Form>> steps;
		readonly List<Form> handled = new List<Form>();
		readonly Timer timer = new Timer();
		Exception failure;

		public Dialogs(params Action<Form>[] steps)
		{
			this.steps = new Queue<Action<Form>>(steps);
			timer.Interval = 50;
			timer.Tick += Tick;
			timer.Start();
		}

		void Tick(object sender, EventArgs e)
		{
			foreach (Form f in Application.OpenForms)
			{
				if (!f.Modal || !f.Visible || handled.Contains(f)) continue;
				// A dialog shown again, as after a refused entry, is a new step.
				handled.Add(f);
				EventHandler hidden = null;
				hidden = delegate { if (!f.Visible) { handled.Remove(f); f.VisibleChanged -= hidden; } };
				f.VisibleChanged += hidden;
				FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (text != null) Messages.Add((string)text.GetValue(f));
				// Run outside the tick, so a step that opens another dialog leaves the timer free.
				Action<Form> step = steps.Count > 0 ? steps.Dequeue() : Reply(DialogResult.Cancel);
				f.BeginInvoke((MethodInvoker)delegate
				{
					try { step(f); }
					catch (Exception error) { failure = failure ?? error; f.Close(); }
				});
				return;
			}
		}

		/// <summary>Answers a message box.</summary>
		public static Action<Form> Reply(DialogResult result)
		{
			return f => f.DialogResult = result;
		}

		/// <summary>Fills a dialog of type T and confirms it with its close box, the device's (ok).</summary>
		public static Action<Form> Ok<T>(Action<T> fill) where T : Form
		{
			return f => { fill((T)f); f.Close(); };
		}

		public void Dispose()
		{
			timer.Dispose();
			if (failure != null) throw failure;
		}
	}

	/// <summary>
	/// The program's data folder, and a start of the program as Form1.Main makes it.
	/// </summary>
	static class App
	{
		public static readonly string DataFolder = Path.GetDirectoryName(typeof(Form1).Assembly.Location);

		public static void DeleteDatabase()
		{
			for (int i = 0; i < 6; i++) File.Delete(Path.Combine(DataFolder, "D" + i));
		}

		public static Form1 Start()
		{
			Form1 form = new Form1();
			form.Show();
			Application.DoEvents();
			return form;
		}

		/// <summary>Runs Form1.Main, which returns once the program closes.</summary>
		public static void Main()
		{
			typeof(Form1).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		}

		public static TreeView Tree(Form1 form)
		{
			return Priv.Get<TreeView>(form, "treeMain");
		}

		/// <summary>Saves a file dialog opened by the program under the given path.</summary>
		public static Action<Form> SaveAs(FileDialog dialog, string path)
		{
			return f =>
			{
				Priv.Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
				Priv.Get<Button>(dialog, "openSaveButton").PerformClick();
			};
		}
	}

	/// <summary>
	/// Keeps the licence values the tests change and puts them back afterwards, so the registry
	/// of the user who runs the tests is left as it was.
	/// </summary>
	sealed class RegistrySnapshot : IDisposable
	{
		public const int Stamp = 0, Owner = 1, Key = 2;
		static readonly string[,] values =
		{
			{ @"Software\Microsoft\Windows\Gapro777", "ISPN" },
			{ @"ControlPanel\Owner", "Owner" },
			{ @"Software\Rallenor\PPMAdv", "RegKey" },
		};
		readonly object[] saved = new object[3];

		public RegistrySnapshot()
		{
			for (int i = 0; i < 3; i++) saved[i] = Registry.GetValue(@"HKEY_CURRENT_USER\" + values[i, 0], values[i, 1], null);
		}

		/// <summary>Sets a value, or removes it when null.</summary>
		public static void Set(int which, object value)
		{
			if (value != null)
			{
				Registry.SetValue(@"HKEY_CURRENT_USER\" + values[which, 0], values[which, 1], value);
				return;
			}
			// Mono keeps a key's last value on disk after DeleteValue; each key holds one value.
			Registry.CurrentUser.DeleteSubKeyTree(values[which, 0], false);
		}

		public void Dispose()
		{
			for (int i = 0; i < 3; i++) Set(i, saved[i]);
		}
	}
}
