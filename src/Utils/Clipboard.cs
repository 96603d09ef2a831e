using System;



namespace PPMAdv.Utils

{

	/// <summary>

	/// For copy/paste between different apps in the Pocket PC

	/// </summary>

	public class Clipboard

	{

		// Imports for accessing the Clipboard

		[System.Runtime.InteropServices.DllImport("Coredll.dll")]

		private static extern bool OpenClipboard(IntPtr hWndNewOwner); // Opens the clipboard 

		[System.Runtime.InteropServices.DllImport("Coredll.dll")]

		private static extern bool CloseClipboard(); // Closes the clipboard 

		[System.Runtime.InteropServices.DllImport("Coredll.dll")]

		private static extern bool EmptyClipboard();// Empties the clipboard

		[System.Runtime.InteropServices.DllImport("Coredll.dll")]

		private static extern bool IsClipboardFormatAvailable(uint uFormat); // Checks for other Clipboard Formats 

		[System.Runtime.InteropServices.DllImport("Coredll.dll")]

		private static extern IntPtr GetClipboardData(uint uFormat); // Gets the clipboard data

		[System.Runtime.InteropServices.DllImport("Coredll.dll")]

		private static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem); // Sets the clipboard data



		//Allocates memory for data

		[System.Runtime.InteropServices.DllImport("coredll", EntryPoint="LocalAlloc", SetLastError=true)] 

		private static extern IntPtr LocalAllocCE(int uFlags, int uBytes);



		private static IntPtr LocalAlloc(MemoryAllocFlags uFlags, int uBytes)

		{

			return LocalAllocCE((int)uFlags,uBytes);

		}



		//Converts a string to a pointer

		private static IntPtr StringToPointer(string val) 

		{

			if (val == null) {return IntPtr.Zero;} 

			// Two bytes per UTF-16 character plus a terminator. For example, "abc" takes 8 bytes,
			// and ZeroInit leaves the last two bytes zero.
			IntPtr hLocal = LocalAlloc(MemoryAllocFlags.ZeroInit, (val.Length + 1) * 2);

			if (hLocal == IntPtr.Zero) {throw new OutOfMemoryException();}

			// Copies only the characters. The terminator comes from the zeroed allocation.
			System.Runtime.InteropServices.Marshal.Copy(val.ToCharArray(), 0, hLocal, val.Length);

			return hLocal;

		}



		//Sets clipboard text

		public static void SetClipboardText(string text) 

		{

			IntPtr hLocal = IntPtr.Zero;

			IntPtr hWnd = IntPtr.Zero;

			OpenClipboard(hWnd);

			hLocal = StringToPointer(text);

			EmptyClipboard();

			// Format 13 matches the format read in GetClipboardText and tested in
			// IsClipboardTextAvailable. Once set, the memory belongs to the clipboard, so hLocal
			// is not freed here.
			SetClipboardData(13, hLocal);		

			CloseClipboard();

		}



		//Gets clipboard text

		public static String GetClipboardText() 

		{

			IntPtr hWnd = IntPtr.Zero; 

			OpenClipboard(hWnd);

			IntPtr hGlob = GetClipboardData(13); // 13 = CF_UNICODETEXT

			string str = System.Runtime.InteropServices.Marshal.PtrToStringUni(hGlob);

			CloseClipboard(); 

			return str;

		}



		//Checks if text is present in the clipboard

		public static bool IsClipboardTextAvailable()

		{

			return IsClipboardFormatAvailable(13);

		}



		//To be called on a context menu's popup event to properly enable/disable cut, copy, paste, delete options

		public static void OnMenuPopup(System.Windows.Forms.ContextMenu contextMenu, System.Windows.Forms.TextBox textBox)

		{

			// Relies on fixed menu positions: 0 Cut, 1 Copy, 2 Paste, 4 Delete. Index 3 is never
			// changed.
			if (textBox.Text != "")

			{

				contextMenu.MenuItems[0].Enabled = true; //Cut

				contextMenu.MenuItems[1].Enabled = true; //Copy

			}

			else

			{

				contextMenu.MenuItems[0].Enabled = false; //Cut

				contextMenu.MenuItems[1].Enabled = false; //Copy

			}



			// The read-only checks come after the others so they override the earlier enabling.
			if (textBox.ReadOnly == true)

			{

				contextMenu.MenuItems[0].Enabled = false; //Cut

			}



			if (IsClipboardTextAvailable() == true)

			{

				contextMenu.MenuItems[2].Enabled = true; //Paste

			}

			else

			{

				contextMenu.MenuItems[2].Enabled = false; //Paste

			}



			if (textBox.ReadOnly == true)

			{

				contextMenu.MenuItems[2].Enabled = false; //Paste

			}



			if (textBox.ReadOnly == true)

			{

				contextMenu.MenuItems[4].Enabled = false; //Delete

			}

			else

			{

				contextMenu.MenuItems[4].Enabled = true; //Delete

			}



		}



		//To be called on a context menu's Cut event on a textbox

		public static void EditMenuCut(System.Windows.Forms.TextBox textBox)

		{

			if (textBox.SelectionLength > 0)

			{

				// Setting Text resets the caret, so the start is saved first and restored at the
				// point of the cut.
				int selectionStart = textBox.SelectionStart;

				SetClipboardText(textBox.SelectedText);

				textBox.Text = textBox.Text.Substring(0,textBox.SelectionStart) + textBox.Text.Substring(textBox.SelectionStart + textBox.SelectionLength);

				textBox.SelectionStart = selectionStart;

			}

			else

			{

				// With nothing selected, the whole text is cut.
				textBox.SelectionStart = 0;

				textBox.SelectionLength = textBox.Text.Length;

				SetClipboardText(textBox.Text);

				textBox.Text = "";

			}

		}



		//To be called on a context menu's Copy event on a textbox

		public static void EditMenuCopy(System.Windows.Forms.TextBox textBox)

		{

			if (textBox.SelectionLength > 0)

			{

				SetClipboardText(textBox.SelectedText);

			}

			else

			{

				// With nothing selected, the whole text is copied and left selected.
				textBox.SelectionStart = 0;

				textBox.SelectionLength = textBox.Text.Length;

				SetClipboardText(textBox.SelectedText);

			}


		}	



		//To be called on a context menu's Paste event on a textbox

		public static void EditMenuPaste(System.Windows.Forms.TextBox textBox)

		{

			int selectionStart = textBox.SelectionStart;

			// The pasted text replaces the selection. The caret returns to where the paste began,
			// not after it.
			textBox.Text = textBox.Text.Substring(0,textBox.SelectionStart) + GetClipboardText() + textBox.Text.Substring(textBox.SelectionStart + textBox.SelectionLength);			

			textBox.SelectionStart = selectionStart;

		}

		

		//To be called on a context menu's Insert Date event on a textbox

		public static void EditMenuInsertDate(System.Windows.Forms.TextBox textBox)

		{

			int selectionStart = textBox.SelectionStart;

			textBox.Text = textBox.Text.Substring(0,textBox.SelectionStart) + System.DateTime.Today.ToString("d") + textBox.Text.Substring(textBox.SelectionStart + textBox.SelectionLength);			

			// The caret moves past the inserted date. For example, start 4 with a 10-character
			// date gives 14.
			textBox.SelectionStart = selectionStart + System.DateTime.Today.ToString("d").Length;

		}

		

	}

}
