/*
 * Once an instance is constructed, traces unhandled exceptions from any thread and unhandled
 * Windows Forms UI-thread exceptions, then asks the application to exit.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace BranoZaInit
{
	public class UnexpectedErrorTrace
	{
		public UnexpectedErrorTrace()
		{
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
			Application.ThreadException += Application_ThreadException;
		}

		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			var exception = (Exception)e.ExceptionObject;
			AbnormalExit("##### CurrentDomain_UnhandledException #####", exception);
		}

		private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			AbnormalExit("##### Application_ThreadException #####", e.Exception);
		}

		private void AbnormalExit(string brief, Exception e)
		{
			// Failures while tracing are ignored so that Application.Exit is still reached.
			try
			{
				Trace.WriteLine(brief);
				Trace.WriteLine(e.Message);
				Trace.WriteLine(e.Source);
				Trace.WriteLine(e.StackTrace);

			}
			catch (Exception)
			{
				// 何もしない
			}

			Application.Exit();
		}
	}
}
