/*
 * Sets the UI culture first, since even the refusal message is localized. It then runs the
 * initializer only when the named mutex can be taken without waiting; otherwise it shows a message
 * and exits.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace BranoZaInit
{
	static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			var init = new BranoZaInitializer();

			init.SetupCulture();

			var mutex = new Mutex(false, "Welsalio BranoZa Mutex");
			bool acquired;
			try
			{
				acquired = mutex.WaitOne(0, false);
			}
			catch (AbandonedMutexException)
			{
				// An abandoned mutex is still owned by this thread after the exception.
				acquired = true;
			}
			if (acquired == false)
			{
				MessageBox.Show(ResourceManager.GetString("Message_CannotStart"), "BranoZaInit");
				return;
			}

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			init.Run();

			mutex.ReleaseMutex();
		}
	}
}
