using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using BranoZa.Components.Core;
using BranoZa.EndUser.Properties;

namespace BranoZa.EndUser.About
{
	/// <summary>
	/// バージョン表示用のフォームです。
	/// </summary>
	internal class AboutBox : Form
	{
		/// <summary>
		/// InitializeComponent never assigns this container, so Dispose skips it while it is null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Button okButton;
		private LinkLabel linkLabel_BranoZa;
		private LinkLabel linkLabel_LicenceAgreement;

		#region Mix-In
        const int inc = 7;
        /// <summary>
        /// Unscaled client size in design units. The constructor scales it, and the result replaces
        /// the 494x144 size set by InitializeComponent.
        /// </summary>
        readonly Size SIZE = new Size ( 494, 173 );
		static Font textFont = new Font ( "Courier New", 8 );

        /// <summary>
        /// Wraps an assembly and exposes its simple name through ToString. CompareTo orders
        /// instances by that name with string.CompareTo, which is culture-sensitive, so a sorted
        /// list comes out alphabetical by name.
        /// </summary>
        class AssmeblyInfo : IComparable<AssmeblyInfo>
        {
            #region フィールド
            Assembly assembly;
            string text = string.Empty;
            #endregion

            public AssmeblyInfo(Assembly assembly)
            {
                this.assembly = assembly;

                AssemblyName name = assembly.GetName();
                text = name.Name;
            }

            public override string ToString()
            {
                return text;
            }

            public int CompareTo(AssmeblyInfo other)
            {
                // The other instance must not be null, because its text is read directly.
                return text.CompareTo(other.text);
            }

            public Assembly Assembly
            {
                get { return assembly; }
            }
        }

        public AboutBox ()
		{
			// Must run first: the link labels have to exist before their Text is set below, and
			// the designer's ClientSize has to be set before the scaled one overwrites it.
			InitializeComponent ();

            //Gui スケーリングを映すように各コンポーネントのサイズ調整
			ClientSize = GuiScalingHelper.ScalingSize ( SIZE, this );

            //ダブルバッファリングを有効化
            DoubleBuffered = true;

            //フォームタイトルの設定
            string caption = ResourceService.GetString("AboutBox_Title");
            // The resource string is a format pattern whose {0} receives the assembly title. For
            // example, a pattern "About {0}" with the title "App" gives "About App".
            this.Text = string.Format(caption, this.AssemblyTitle);
            
            //コントロールテキストの設定
            this.linkLabel_BranoZa.Text
                = BranoZa.Components.Core.ResourceService.GetString("About_WelsalioWebAddress");
            // The designer gives both AutoSize labels a width of 0, so they grow to fit the texts
            // assigned here.
            this.linkLabel_LicenceAgreement.Text
                = BranoZa.Components.Core.ResourceService.GetString("About_LicenceAgreement");
		}


		/// <summary>
		/// フォーム上への描画を処理します。
		/// </summary>
		/// <param name="e">
		/// 一緒に発生したイベントデータを格納している System.Windows.Forms.PaintEventArgs。
		/// </param>
		protected override void OnPaint ( PaintEventArgs e )
		{
            // The base call raises the Paint event first, so anything drawn below lands on top of
            // what Paint handlers drew.
            base.OnPaint(e);

			e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

            var p1 = GuiScalingHelper.ScalingPoint ( new Point ( 176, 30 ), this );
            var p2 = GuiScalingHelper.ScalingPoint ( new Point ( 176, 55 ), this );
            var p3 = GuiScalingHelper.ScalingPoint ( new Point ( 176, 85 ), this );

            // The bitmap is resampled to 128x128 at (24,24) to fill the left column, and the text
            // logo is stretched to 256x24.
            var sz2 = GuiScalingHelper.ScalingSize ( new Size ( 128, 128 ), this );
            var ps2 = GuiScalingHelper.ScalingPoint ( new Point ( 24, 24 ), this );
            var sz3 = GuiScalingHelper.ScalingSize ( new Size ( 256, 24 ), this );

			e.Graphics.DrawImage ( new Bitmap ( Resources.BranoZaBitmap, sz2 ), ps2 ); 
            e.Graphics.DrawImage(new Bitmap(Resources.AboutBox_Text_Logo, sz3), p1);
			// Draws with the form's own Font, for example "Version 1.4.2".
			e.Graphics.DrawString ( string.Format ( "Version {0}", AssemblyVersion ), Font, SystemBrushes.ControlText, p2 );
			e.Graphics.DrawString ( AssemblyCopyright, Font, SystemBrushes.ControlText, p3 );
		}


		protected override void OnPaintBackground( PaintEventArgs e )
		{
			base.OnPaintBackground( e );

			// A vertical gradient from near-white at the top to a light blue-gray at the bottom,
			// covering the whole client rectangle. The using block disposes the brush after
			// filling.
			using ( Brush brush = new LinearGradientBrush ( ClientRectangle, Color.FromArgb ( 254, 254, 254 ),
			               Color.FromArgb ( 203, 203, 226 ), LinearGradientMode.Vertical ) )
			e.Graphics.FillRectangle ( brush, ClientRectangle );
		}


		void linkLabel1_LinkClicked ( object sender, LinkLabelLinkClickedEventArgs e )
		{
			// Finds the clicked link's position in the label's collection and marks that entry as
			// visited, so it redraws in the visited color.
			linkLabel_BranoZa.Links [linkLabel_BranoZa.Links.IndexOf ( e.Link )].Visited = true;
			// Opens the same resource string that the constructor shows as the label text, so the
			// visible text and the target match.
			LaunchLink ( ResourceService.GetString ( "About_WelsalioWebAddress" ) );
		}


		void linkLabel_URL_LinkClicked ( object sender, LinkLabelLinkClickedEventArgs e )
		{
			linkLabel_LicenceAgreement.Links [linkLabel_LicenceAgreement.Links.IndexOf ( e.Link )].Visited = true;
			// Unlike the other label, the shown text comes from About_LicenceAgreement while the
			// target comes from the separate About_LicenceAgreementURL key.
			LaunchLink ( ResourceService.GetString ( "About_LicenceAgreementURL" ) );
		}


		static void LaunchLink ( string Target )
		{
			try
			{
				// Hands the string to the shell, which opens it with the registered handler. Any
				// exception is caught and ignored, so a failed launch leaves the dialog open with
				// no message.
				System.Diagnostics.Process.Start ( Target );
			}
			catch ( Exception )
			{
				;
			}
		}
		#endregion

		#region Propertyプロパティ
        /// <summary>
        /// このアセンブリのタイトル(未設定の場合は拡張子を除いたファイル名)
        /// </summary>
        public string AssemblyTitle
		{
            // GetExecutingAssembly returns the assembly that holds this code, so every property
            // describes that assembly rather than whichever executable started the process.
            get { return GetAssemblyTitle(Assembly.GetExecutingAssembly()); }
        }
        private string GetAssemblyTitle(Assembly asm)
        {
            object[] objArr = asm.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            // A missing attribute and an empty title both fall through to the file name. For
            // example, a CodeBase ending in "/App.exe" yields "App".
            if (objArr.Length > 0)
            {
                AssemblyTitleAttribute titleAttr = ((AssemblyTitleAttribute)objArr[0]);
                if (titleAttr.Title != "")
                {
                    return titleAttr.Title;
                }
            }
            return Path.GetFileNameWithoutExtension(asm.CodeBase);
		}

		public string AssemblyVersion
		{
            get { return GetAssemblyVersion(Assembly.GetExecutingAssembly()); }
        }
        private string GetAssemblyVersion(Assembly asm)
        {
            Version version = asm.GetName().Version;
            return string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
		}


		public string AssemblyDescription
		{
			get { return GetAssemblyDescription ( Assembly.GetExecutingAssembly() ); }
        }
        private string GetAssemblyDescription(Assembly asm)
        {
            var attributes = asm.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
            if (attributes.Length == 0)
            {
                // A missing attribute yields an empty string, so a caller such as OnPaint draws
                // nothing instead of failing.
                return "";
            }
            return ((AssemblyDescriptionAttribute)attributes[0]).Description;
		}


		public string AssemblyProduct
		{
			get { return GetAssemblyProduct ( Assembly.GetExecutingAssembly() ); }
		}
        private string GetAssemblyProduct(Assembly asm)
        {
            var attributes = asm.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            if (attributes.Length == 0)
            {
                return "";
            }
            return ((AssemblyProductAttribute)attributes[0]).Product;
		}


		public string AssemblyCopyright
		{
			get { return GetAssemblyCopyright ( Assembly.GetExecutingAssembly() ); }
		}
        private string GetAssemblyCopyright(Assembly asm)
        {
            var attributes = asm.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            if (attributes.Length == 0)
            {
                return "";
            }
            return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
		}

		public string AssemblyCompany
		{
			get { return GetAssemblyCompany ( Assembly.GetExecutingAssembly() ); }
		}
        private string GetAssemblyCompany(Assembly asm)
        {
            var attributes = asm.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            if (attributes.Length == 0)
            {
                return "";
            }
            return ((AssemblyCompanyAttribute)attributes[0]).Company;
		}

        /// <summary>
        /// Location throws NotSupportedException for dynamic assemblies, which this reports as the
        /// literal "Dynamic Loaded". Any other exception yields an empty string.
        /// </summary>
        private string GetAssemblyPath(Assembly asm)
        {
            string path = string.Empty;
            try
            {
                path = asm.Location;
            }
            catch (NotSupportedException)
            {
                path = "Dynamic Loaded";
            }
            catch (Exception)
            {
                path = string.Empty;
            }

            return path;
        }
        #endregion


		protected override void Dispose ( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose ();
			}
			base.Dispose ( disposing );
		}


		private void InitializeComponent ()
		{
			this.okButton = new Button ();
			this.linkLabel_BranoZa = new LinkLabel ();
			this.linkLabel_LicenceAgreement = new LinkLabel ();
			this.SuspendLayout ();
			// 
			// okButton
			// 
			this.okButton.DialogResult = DialogResult.OK;
			// With DialogResult.OK, a click closes the modal dialog with that result without
			// needing a Click handler.
			this.okButton.Location = new Point ( 398, 137 );
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size ( 75, 23 );
			this.okButton.TabIndex = 4;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// linkLabel_BranoZa
			// 
			this.linkLabel_BranoZa.AutoSize = true;
			this.linkLabel_BranoZa.BackColor = Color.Transparent;
			this.linkLabel_BranoZa.Font = new Font ( "MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 128 ) ) );
			this.linkLabel_BranoZa.LinkColor = Color.FromArgb ( 36, 97, 160 );
			this.linkLabel_BranoZa.Location = new Point ( 176, 102 );
			this.linkLabel_BranoZa.Name = "linkLabel_BranoZa";
			// A width of 0 is only a starting value: AutoSize resizes the label to the text set in
			// the constructor.
			this.linkLabel_BranoZa.Size = new Size ( 0, 12 );
			this.linkLabel_BranoZa.TabIndex = 8;
			this.linkLabel_BranoZa.LinkClicked += new LinkLabelLinkClickedEventHandler ( this.linkLabel1_LinkClicked );
			// 
			// linkLabel_LicenceAgreement
			// 
			this.linkLabel_LicenceAgreement.AutoSize = true;
			this.linkLabel_LicenceAgreement.BackColor = Color.Transparent;
			this.linkLabel_LicenceAgreement.LinkColor = Color.FromArgb ( 36, 97, 160 );
			this.linkLabel_LicenceAgreement.Location = new Point ( 176, 121 );
			this.linkLabel_LicenceAgreement.Name = "linkLabel_LicenceAgreement";
			this.linkLabel_LicenceAgreement.Size = new Size ( 0, 12 );
			this.linkLabel_LicenceAgreement.TabIndex = 9;
			this.linkLabel_LicenceAgreement.LinkClicked += new LinkLabelLinkClickedEventHandler ( this.linkLabel_URL_LinkClicked );
			// 
			// AboutBox
			// 
			this.AutoScaleDimensions = new SizeF ( 96F, 96F );
			// Dpi scaling against the 96-DPI base enlarges the designer's pixel positions on
			// higher-DPI screens.
			this.AutoScaleMode = AutoScaleMode.Dpi;
			// The constructor later replaces this with the scaled SIZE, which is 29 units taller.
			this.ClientSize = new Size ( 494, 144 );
			this.Controls.Add ( this.linkLabel_LicenceAgreement );
			this.Controls.Add ( this.linkLabel_BranoZa );
			this.Controls.Add ( this.okButton );
			// A fixed border with no minimize or maximize box keeps the painted layout at its set
			// size.
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutBox";
			this.Padding = new Padding ( 9, 8, 9, 8 );
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "AboutBox";
			this.ResumeLayout ( false );
			this.PerformLayout ();
		}
	}
}
