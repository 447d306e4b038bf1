namespace BranoZa.Components.CommonUI
{
	/// <summary>
	/// Button of the product's dialogs and panels.
	/// </summary>
	public class Button : System.Windows.Forms.Button
	{
	}
}
