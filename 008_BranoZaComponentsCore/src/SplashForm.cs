using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// The window shown while the program starts; it closes when the main window is first shown.
    /// </summary>
    public class SplashForm : Form
    {
        private static SplashForm instance;

        private SplashForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.White;
            ClientSize = new Size(400, 240);
            Text = Application.ProductName;
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(Font.FontFamily, 16f),
                Text = Application.ProductName + "\n" + Application.ProductVersion,
            });
        }

        public static SplashForm GetInstance()
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new SplashForm();
            }
            return instance;
        }

        /// <summary>
        /// Closes the splash if it was shown.
        /// </summary>
        public static void CloseInstance()
        {
            if (instance != null && !instance.IsDisposed)
            {
                instance.Close();
            }
            instance = null;
        }
    }
}
