using System;
using System.Runtime.InteropServices;

namespace BranoZa.Components.CommonUI
{
	/// <summary>
	/// Win32 functions used by the controls of this assembly.
	/// </summary>
	internal static class Win32API
	{
		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
	}
}
