/*
 * Shows a modal multi-select list of the cultures handed in through AddCultureInfo and reports the
 * ones the user picks. Cultures must be added before the form loads, because the Load handler
 * copies cultureInfos into the list box once. Double-clicking the list or pressing OK copies the
 * selected items into SelectedCultureInfos and closes with DialogResult.OK, while the Cancel
 * button closes with DialogResult.Cancel.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System;



namespace BranoZa.Components.Core {
	public class AddLanguageForm : Form {
		/// <summary>
		/// Filled only by okClicked; callers read it after the dialog returns OK.
		/// </summary>
		private List<CultureInfo> selectedCultureInfos = new List<CultureInfo>();
		/// <summary>
		/// Source list for the list box. Changes made after the form has loaded do not reach the
		/// list box.
		/// </summary>
		private List<CultureInfo> cultureInfos = new List<CultureInfo>();
		private System.ComponentModel.Container components = null;
		private Button button_Ok;
		private Button button_Cancel;
		private ListBox listBox_Languages;
		private Label label_Language;

		public List<CultureInfo> SelectedCultureInfos 
		{
			get { return selectedCultureInfos; }
		}
		

		public AddLanguageForm() {
			//
			// Windows Form Designer support
			//
			InitializeComponent();
			Initialize();
			Localize();
		}

		/// <summary>
		/// Localize Window
		/// </summary>
		private void Localize() {
			this.label_Language.Text = ResourceService.GetString("AddLanguageForm_Language");
			this.button_Ok.Text = ResourceService.GetString("AddLanguageForm_OkButton");
			this.button_Cancel.Text = ResourceService.GetString("AddLanguageForm_CancelButton");
        }

		private void Initialize() {
			listBox_Languages.MouseDoubleClick += new MouseEventHandler(listBox_Languages_MouseDoubleClick);
		}

		public void AddCultureInfo(CultureInfo cultureinfo){
			cultureInfos.Add(cultureinfo);
		}

		public void RemoveCultureInfo(CultureInfo cultureinfo) {
			cultureInfos.Remove(cultureinfo);
		}

		private void listBox_Languages_MouseDoubleClick(object sender, MouseEventArgs e) {
			okClicked();
		}

		private void button_Ok_Click(object sender, System.EventArgs e) {
			okClicked();
		}

		/// <summary>
		/// Reads every selected CultureInfoItem back to its CultureInfo. With nothing selected it
		/// still returns OK with an empty list. Setting DialogResult closes a modal dialog.
		/// </summary>
		public void okClicked() {
			foreach(CultureInfoItem cii in listBox_Languages.SelectedItems) {
				selectedCultureInfos.Add(cii.CultureInfo);
			}
			DialogResult = DialogResult.OK;
		}

		private void AddLanguageForm_Load(object sender, System.EventArgs e) {
			// Each culture is wrapped in a CultureInfoItem, so okClicked can cast every list box
			// item back to that type.
			for( int i=0;i<cultureInfos.Count;i++  ) {
				CultureInfoItem cii = new CultureInfoItem(cultureInfos[i]);
				listBox_Languages.Items.Add(cii);
			}

		}

		#region Dispose
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null )	{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region ???????????????? Windows Form ????????
		private void InitializeComponent() {
            this.button_Ok = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.listBox_Languages = new System.Windows.Forms.ListBox();
            this.label_Language = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button_Ok
            // 
            this.button_Ok.Location = new System.Drawing.Point(195, 208);
            this.button_Ok.Name = "button_Ok";
            this.button_Ok.Size = new System.Drawing.Size(75, 23);
            this.button_Ok.TabIndex = 0;
            this.button_Ok.Text = "Ok";
            this.button_Ok.UseVisualStyleBackColor = true;
            this.button_Ok.Click += new System.EventHandler(this.button_Ok_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(276, 208);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 1;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // listBox_Languages
            // 
            this.listBox_Languages.FormattingEnabled = true;
            this.listBox_Languages.HorizontalScrollbar = true;
            this.listBox_Languages.ItemHeight = 12;
            this.listBox_Languages.Location = new System.Drawing.Point(12, 30);
            this.listBox_Languages.Name = "listBox_Languages";
            this.listBox_Languages.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBox_Languages.Size = new System.Drawing.Size(340, 172);
            this.listBox_Languages.TabIndex = 2;
            // 
            // label_Language
            // 
            this.label_Language.AutoSize = true;
            this.label_Language.Location = new System.Drawing.Point(13, 12);
            this.label_Language.Name = "label_Language";
            this.label_Language.Size = new System.Drawing.Size(69, 12);
            this.label_Language.TabIndex = 3;
            this.label_Language.Text = "Language(&L):";
            // 
            // AddLanguageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(364, 238);
            this.Controls.Add(this.label_Language);
            this.Controls.Add(this.listBox_Languages);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_Ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddLanguageForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "AddLanguageForm";
            this.Load += new System.EventHandler(this.AddLanguageForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}
