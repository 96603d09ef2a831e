using System;
using System.Text;

namespace PPMAdv.Utils
{
	/// <summary>
	/// The device registry calls SK uses, over HKEY_CURRENT_USER. Key paths are given in the
	/// device's form, starting with '\'. Each call returns 0 on success and 1 on failure.
	/// </summary>
	public class Registry
	{
		public static int GetStringValue(string key, string valueName, ref string value)
		{
			try
			{
				Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key.TrimStart('\\'));
				if (regKey == null) return 1;
				object data = regKey.GetValue(valueName);
				regKey.Close();
				if (data == null) return 1;
				// The device keeps some strings, such as the owner's name, as binary UTF-16 text.
				byte[] bytes = data as byte[];
				value = (bytes != null) ? Encoding.Unicode.GetString(bytes) : data.ToString();
				return 0;
			}
			catch (Exception)
			{
				return 1;
			}
		}

		public static int CreateKey(string key)
		{
			try
			{
				Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key.TrimStart('\\')).Close();
				return 0;
			}
			catch (Exception)
			{
				return 1;
			}
		}

		public static int CreateValueString(string key, string valueName, string value)
		{
			try
			{
				Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key.TrimStart('\\'), true);
				if (regKey == null) return 1;
				regKey.SetValue(valueName, value);
				regKey.Close();
				return 0;
			}
			catch (Exception)
			{
				return 1;
			}
		}
	}
}
