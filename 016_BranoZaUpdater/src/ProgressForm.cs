/*
 * Shows a progress bar fixed to the range 0 to 100 with a percentage label; callers push values
 * through SetProgress and can replace the caption with a language-specific string through
 * Localize.
 */
using System;
using System.Windows.Forms;

namespace BranoZa_Updater
{
    public partial class ProgressForm : Form
    {
        public ProgressForm()
        {
            InitializeComponent();
            this.progressBar.Maximum = 100;
            this.progressBar.Minimum = 0;

            this.percentLabel.Text = String.Empty;
        }

        public void SetProgress(int percentage)
        {
            this.percentLabel.Text = percentage.ToString() + "%";
            // A value below 0 or above 100 makes the ProgressBar setter throw
            // ArgumentOutOfRangeException after the label text has already changed.
            this.progressBar.Value = percentage;

            // Update repaints right away, so the new value appears even while the calling thread
            // is busy and not pumping messages.
            this.Update();
        }

        public void Localize(string twoLetterISOLanguageName)
        {
            MultiLanguageResourceManager mresource = MultiLanguageResourceManager.GetInstance(twoLetterISOLanguageName);

            this.progressingLabel.Text = mresource[MultiLanguageResourceManager.StringTag.Label_Progressing];
        }
    }
}
