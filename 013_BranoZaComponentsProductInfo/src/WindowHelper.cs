/*
 * Brings another process's main window to the foreground through two user32 calls.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BranoZa.Components.ProductInfo
{

    public static class WindowHelper
    {
		[DllImport("user32.dll", SetLastError = true)]
		private static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);
		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool BringWindowToTop(IntPtr hWnd);

		public static void BringToFront(int pid)
        {
			// Any failure, such as no running process with that id, is swallowed, so the call then
			// does nothing.
			try {
				BringToFront(Process.GetProcessById(pid));
			} catch (Exception ) {
			}
		}

		public static void BringToFront(Process process)
		{
			IntPtr handle = process.MainWindowHandle;
			// The true flag asks for Alt+Tab style switching.
			SwitchToThisWindow(handle, true);
			BringWindowToTop(handle);
		}
	}
}
