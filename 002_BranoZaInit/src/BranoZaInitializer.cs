using System.Windows.Forms;

namespace BranoZaInit
{
	internal class BranoZaInitializer : Initializer
	{
		const string text_ProductName = "Welsalio BranoZa";

		/// <summary>
		/// Sets both the AppData folder and the settings file name, "Welsalio BranoZa.settings".
		/// </summary>
		public override string ApplicationFolderName { get { return text_ProductName; } }

		protected override void DeleteFile(string file)
		{
			// Forwards unchanged to the base behaviour.
			base.DeleteFile(file);
		}
	}
}
