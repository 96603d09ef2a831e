using System;
using System.Runtime.InteropServices;

namespace PPMAdv.Utils
{
	/// <summary>
	/// Starts another program on the Pocket PC through coredll's CreateProcess.
	/// </summary>
	public class Process
	{
		/// <summary>
		/// Laid out as PROCESS_INFORMATION, which CreateProcess fills with the new process's and
		/// thread's handles and IDs.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class ProcessInfo
		{
			public IntPtr hProcess;
			public IntPtr hThread;
			public int dwProcessId;
			public int dwThreadId;
		}

		[DllImport("Coredll.dll", CharSet=CharSet.Unicode)]
		private static extern bool CreateProcess(string imageName, string cmdLine, IntPtr lpProcessAttributes, IntPtr lpThreadAttributes, bool fInheritHandles, int dwCreationFlags, IntPtr lpEnvironment, IntPtr lpCurrentDirectory, IntPtr lpStartupInfo, [In, Out] ProcessInfo lpProcessInformation);

		// Returns whether the process was started.
		public static bool CreateProcess(string exeName, string cmdLine, ProcessInfo processInfo)
		{
			return CreateProcess(exeName, cmdLine, IntPtr.Zero, IntPtr.Zero, false, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, processInfo);
		}
	}
}
