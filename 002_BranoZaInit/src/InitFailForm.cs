using System.Windows.Forms;

namespace BranoZaInit
{
	/// <summary>
	/// Tells that the reset failed, with the message of the error that stopped it.
	/// </summary>
	public partial class InitFailForm : Form
	{
		public InitFailForm(string errorMessage)
		{
			InitializeComponent();

			this.Text = Application.ProductName;
			this.messageLabel.Text = ResourceManager.GetString("Message_InitializeFailed");
			this.errorLabel.Text = errorMessage;
		}
	}
}
