/*
 * Builds a list of document links grouped by series inside a user control, with the list taken
 * from a DocumentLibrary.Tab. CreateDocuments disposes the previous rows and picks the series:
 * every series, or only device series that match a registered model plus all application series
 * when SavedOnly is set. For each series it places an optional bitmap, then one row per document
 * with a link, a revision label and an optional new mark, then a one-pixel separator. The
 * registered models come from the CurrentCombinedDeviceInfoList setter, which does not rebuild the
 * list itself; setting SavedOnly to a new value or calling Localize does. Clicking a link raises
 * LinkClicked and then clears that translation's new flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BranoZa.Components.Core;
using BranoZa.Components.CommonUI;
using BranoZa.Components.DeviceSetting;
using Label = System.Windows.Forms.Label;

namespace BranoZa.Components.ProductInfo
{
	public class DocumentPage : UserControl
	{
        // 「最新情報」の最大幅
        private int DocumentTitleLength=154;
        
        /// <summary>
        /// 機器シリーズのディレクトリ
        /// </summary>
        public DeviceSeriesDirectory DeviceSeriesDirectory { get; set; }

        /// <summary>
        /// アプリケーションシリーズのディレクトリ
        /// </summary>
        public ApplicationSeriesDirectory ApplicationSeriesDirectory { get; set; }

        /// <summary>
        /// ドキュメント表示用のタブ
        /// </summary>
        public DocumentLibrary.Tab DocumentTab
        {
            get { return documentTab; }
            set { documentTab = value; }
        }
        DocumentLibrary.Tab documentTab = null;

        /// <summary>
        /// このTabページのタイトル文字列を返す
        /// </summary>
        public string Title
        {
            // DocumentTab must be assigned before this is read, or the getter throws a
            // NullReferenceException.
            get { return DocumentTab.CurrentLocaleTabName; }
        }

        /// <summary>
        /// このページに新規記事があるか？
        /// </summary>
        public bool HasNewFeatures
        {
            get{ return this.DocumentTab.HasNewDocument; }
        }

        /// <summary>
        /// ドキュメントページを コンストラクト。
        /// </summary>
        public DocumentPage()
        {
            InitializeComponent();

            // 常に迷惑なためｽｸﾛｰﾙﾊﾞｰは無しに
            documentInfoPanel.AutoScroll = false;
            librarybasePanel.Paint += new PaintEventHandler(librarybasePanel_Paint);
            documentInfoPanel.Click += new EventHandler(documentInfoPanel_Click);

            // Measures a fixed sample revision string in the version font so the new mark sits 4
            // pixels right of it; a measured width of 60 gives 420 + 60 + 4 = 484.
            using (Graphics g = CreateGraphics())
            {
                SizeF versionSize = g.MeasureString("R1-100212", VersionLabelFont);
                NewMarkPosition = VersionPosition + (int)versionSize.Width + 4;
            }
            // The message label is created once and kept across rebuilds; ClearDocumentControls
            // removes it from the panel but never disposes it.
            noDocumentMessageLabel = CreateNoItemMessageLabel();
            documentInfoPanel.Controls.Add(noDocumentMessageLabel);
            noDocumentMessageLabel.Visible = false;
        }

        /// <summary>
        /// ドキュメントページを コンストラクト
        /// </summary>
        /// <param name="container"></param>
        public DocumentPage(System.ComponentModel.IContainer container)
            : this()
        {
            //
            // Windows Form デザイナ サポートに必要です。
            //
            container.Add(this);
        }


        /// <summary>
        /// 各リソースをそれぞれの Locale のものに差し替える。
        /// </summary>
        public void Localize()
        {
            // ドキュメント要素以外の部分は差し替えないで、
            // ドキュメント生成で再度生成し直す。
            labelPrinterName.Text = ResourceService.GetString("Document_Panel_PrinterName");
            labelDocumentName.Text = ResourceService.GetString("Document_Panel_Document");
            labelVersion.Text = ResourceService.GetString("Document_Panel_Version");

            noDocumentMessageLabel.Text = ResourceService.GetString("Document_Panel_NoDocumentMessage");

            CreateDocuments();
        }

        /// <summary>
        /// サイズ変更時に区分線の幅とメッセージの位置を合わせる。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Separators are only as wide as the panel when they were created, so each one is
            // resized to the new panel width minus the 24 pixels of margins.
            base.OnSizeChanged(e);
            int separatorWidth = SeparatorWidth;
            foreach (Control separatorControl in separatorControlList)
            {
                separatorControl.Width = separatorWidth;
            }
            // Does nothing until the label has been added to a parent, which happens only when a
            // rebuild finds no series.
            MoveToCenter(noDocumentMessageLabel);
        }

        /// <summary>
        /// 「ドキュメント表示」タブページを、
        /// 製品情報ライブラリのドキュメント数に合わせて養成する。
        /// </summary>
        public void CreateDocuments()
        {
            // 前回の情報を削除する
            ClearDocumentControls();
            // Emptied after the old separators are disposed so OnSizeChanged no longer resizes
            // disposed controls.
            separatorControlList.Clear();  // 区分線情報を削除
            noDocumentMessageLabel.Visible = false;

            List<DocumentLibrary.Series> seriesList;

            // In saved-only mode device series come first and application series after them, so
            // the order can differ from documentTab.SeriesList.
            if (savedOnly)
            {
                seriesList = new List<DocumentLibrary.Series>();
                // 取得したシリーズの中から登録機器に一致するシリーズのみを取り出す
                foreach (DocumentLibrary.DeviceSeries deviceSeries in documentTab.DeviceSeriesList)
                {
                    if (IsDeviceRegistered(deviceSeries))
                    {
                        seriesList.Add(deviceSeries);
                    }
                }
                // アプリケーションシリーズは抽出しない
                foreach (DocumentLibrary.ApplicationSeries applicationSeries in documentTab.ApplicationSeriesList)
                {
                    seriesList.Add(applicationSeries);
                }
            }
            else
            {
                seriesList = documentTab.SeriesList;
            }

            // With no series, the message is shown centered and the method returns before any
            // layout suspension, so nothing needs resuming.
            if (seriesList.Count == 0)
            {
                noDocumentMessageLabel.Visible = true;
                documentInfoPanel.Controls.Add(noDocumentMessageLabel);
                MoveToCenter(noDocumentMessageLabel);
                return;
            }

            const int upper_margin = 8;
            int yPos = upper_margin;
            // Layout is suspended and the control hidden while many child controls are added, then
            // restored after the loop.
            documentInfoPanel.SuspendLayout();
            SuspendLayout();
            this.Visible = false;

            foreach (DocumentLibrary.Series series in seriesList)
            {
                // Y position of the next document row in this series; it starts at the series top
                // and grows by 20 per document.
                int minimumHeight = yPos;

                PictureBox pictureBox = new PictureBox();

                Point sepBegin = new Point(0, yPos);
                Point sepEnd = new Point(documentInfoPanel.Size.Width, yPos);

                string seriesDirectory = FindSeriesDirectory(series);
                string bmpPath = Path.Combine(seriesDirectory, series.BitmapFileName);
                // The height used when no bitmap is loaded; SetDeviceImage replaces it with the
                // image's height.
                int height = 98;
                if (SetDeviceImage(pictureBox, bmpPath, ref height))
                {
                    pictureBox.Location = new Point(18 - 10, yPos);
                    documentInfoPanel.Controls.Add(pictureBox);
                }
                // The separator must at least clear the image plus 4 pixels; from yPos 8 with a
                // 98-pixel image that is 110.
                sepBegin.Y += height;
                sepBegin.Y += SeparatorLeftMargin;
                sepEnd.Y += height;
                sepEnd.Y += SeparatorLeftMargin;

                // Each row puts the title at x 196, the revision at x 420 and the new mark at
                // NewMarkPosition, all at the same y.
                foreach (DocumentLibrary.Document document in series.DocumentList)
                {
                    DocumentLibrary.Translation translation = document.CurrentLocaleTranslation;

                    LinkLabel linkLabel = CreateDocumentLinkLabel(translation, minimumHeight);
                    documentInfoPanel.Controls.Add(linkLabel);

                    Label versionLabel = CreateVersionLabel(translation, minimumHeight);
                    documentInfoPanel.Controls.Add(versionLabel);

                    if (translation.IsNew)
                    {
                        PictureBox newMarkPictureBox = CreateNewMark(minimumHeight);
                        documentInfoPanel.Controls.Add(newMarkPictureBox);
                    }

                    // 最大文字列を将来用に保存する
                    if (linkLabel.Size.Width > this.DocumentTitleLength)
                    {
                        this.DocumentTitleLength = linkLabel.Size.Width;
                    }

                    // 次のラベル位置を合わせる
                    minimumHeight += SeparatorRightMargin;
                }

                // The separator goes below whichever is lower, the image or the rows; six
                // documents from y 8 end at 128, which beats 110, so the separator is drawn at
                // 128.
                if (minimumHeight > sepBegin.Y)
                {
                    sepBegin.Y = minimumHeight;
                    sepEnd.Y = minimumHeight;
                }

                sepBegin.X += SeparatorLeftMargin;
                sepEnd.X -= SeparatorRightMargin;

                Control separatorControl = CreateSeparator(sepBegin.Y);

                documentInfoPanel.Controls.Add(separatorControl);
                separatorControlList.Add(separatorControl);

                // The next series begins 8 pixels below this separator.
                yPos = sepBegin.Y + upper_margin;
            }
            documentInfoPanel.ResumeLayout(false);
            documentInfoPanel.PerformLayout();
            ResumeLayout();
            Visible = true;

            // Shrinking the panel by one pixel and restoring it raises its size-change handling
            // twice, so layout that depends on size runs again with the new contents.
            Size s = documentInfoPanel.Size;
            documentInfoPanel.Size = new Size(s.Width, s.Height - 1);
            documentInfoPanel.Size = s;

        }

        /// <summary>
        /// パネルの内容を取り除き、メッセージラベル以外のコントロールと読み込んだ画像を破棄する。
        /// </summary>
        private void ClearDocumentControls()
        {
            // Controls are collected first because disposing a control removes it from the
            // collection being enumerated.
            List<Control> oldControls = new List<Control>();
            foreach (Control control in documentInfoPanel.Controls)
            {
                if (control != noDocumentMessageLabel) { oldControls.Add(control); }
            }
            documentInfoPanel.Controls.Clear();
            foreach (Control control in oldControls)
            {
                PictureBox pictureBox = control as PictureBox;
                if (pictureBox != null && pictureBox.Image != null)
                {
                    Image image = pictureBox.Image;
                    pictureBox.Image = null;
                    // The new mark image is shared by every new mark picture box and reused across
                    // rebuilds, so only the images loaded from files are disposed.
                    if (image != newMark) { image.Dispose(); }
                }
                control.Dispose();
            }
        }

        /// <summary>
        /// Device series fall back to creating their directory when none is found; application
        /// series only look up an existing one. Other series get an empty string, so the bitmap
        /// path is just the file name.
        /// </summary>
        private string FindSeriesDirectory(DocumentLibrary.Series series)
        {
            string seriesDirectory;
            if (series is DocumentLibrary.DeviceSeries)
            {
                seriesDirectory = DeviceSeriesDirectory.FindSeriesDirectory(series.SeriesName);
                if (seriesDirectory == string.Empty)
                {
                    seriesDirectory = DeviceSeriesDirectory.CreateSeriesDirectoryIfNotExists(series);
                }
            }
            else if (series is DocumentLibrary.ApplicationSeries)
            {
                seriesDirectory = ApplicationSeriesDirectory.FindSeriesDirectory(series.SeriesName);
            }
            else
            {
                seriesDirectory = string.Empty;
            }

            return seriesDirectory;
        }


        /// <summary>
        /// 現在の機器情報から機種名リストを作り直す
        /// </summary>
        public CombinedDeviceInfoList CurrentCombinedDeviceInfoList
        {
            // Keeps the model name of each device whose firmware model list contains that same
            // name, with no duplicates, and skips devices without firmware info. Setting this does
            // not rebuild the list, so a later SavedOnly change or Localize call is needed to
            // apply it.
            set
            {
                currentDeviceMibModelNameList.Clear();
                foreach (CombinedDeviceInfo combinedDeviceInfo in value)
                {
                    if (combinedDeviceInfo.FirmwareInfo != null)
                    {
                        string deviceMibModelName = combinedDeviceInfo.ModelInfo.MibModelName;
                        foreach (Jaltavel.Device.ModelInfo modelInfo
                            in combinedDeviceInfo.FirmwareInfo.ModelInfoList)
                        {
                            if ((modelInfo.MibModelName == deviceMibModelName)
                                && (!currentDeviceMibModelNameList.Contains(deviceMibModelName)))
                            {
                                currentDeviceMibModelNameList.Add(deviceMibModelName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 登録機器に一致するドキュメントのみを表示するか
        /// </summary>
        public bool SavedOnly
        {
            get
            {
                return savedOnly;
            }
            set
            {
                // A rebuild happens only when the value actually changes.
                if (savedOnly == value) { return; }
                savedOnly = value;
                CreateDocuments();
            }
        }


        void librarybasePanel_Paint(object sender, PaintEventArgs e)
        {
            using (Pen borderLinePen = new Pen(ColorPalette.BorderLine))
            {
                Rectangle rect = this.librarybasePanel.ClientRectangle;
                // DrawRectangle covers one pixel beyond its width and height, so both are reduced
                // to keep the border inside the panel.
                --rect.Width;
                --rect.Height;
                e.Graphics.DrawRectangle(borderLinePen, rect);
            }
        }

        /// <summary>
        /// Clicking empty panel space gives the panel focus so the mouse wheel can scroll it.
        /// </summary>
        void documentInfoPanel_Click(object sender, EventArgs e)
        {
            // ホイールでの移動を可能にするためにフォーカスを移す
            documentInfoPanel.Focus();
        }

        /// <summary>
        /// Returns false when no models are registered, so saved-only mode then shows only
        /// application series.
        /// </summary>
        private bool IsDeviceRegistered(DocumentLibrary.DeviceSeries deviceSeries)
        {
            foreach (string deviceMibModelName in currentDeviceMibModelNameList)
            {
                if (TargetDeviceMatch.Match(deviceSeries.TargetDeviceList, deviceMibModelName))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// documentInfoPanelにイメージを挿入する。
        /// </summary>
        /// <param name="pictureBox"></param>
        /// <param name="bmpFilePath"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        private bool SetDeviceImage(PictureBox pictureBox, string bmpFilePath, ref int height)
        {
            bool have = false;

            try
            {
                // AutoSize lets the picture box take the image's size, and WaitOnLoad makes Load
                // synchronous so Image.Height can be read on the next line.
                pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
                pictureBox.WaitOnLoad = true;

                // A missing file or a failed load returns false and leaves height unchanged, so
                // the default of 98 still reserves space for the series.
                if (System.IO.File.Exists(bmpFilePath))
                {
                    pictureBox.Load(bmpFilePath);
                    height = pictureBox.Image.Height;
                    have = true;
                }
            }
            catch (Exception)
            {
            }

            return have;
        }


        /// <summary>
        /// 真ん中に文章を挿入するラベルを作成する。
        /// 現在は「情報はありません」の表示に使われる。
        /// </summary>
        /// <returns></returns>
        private Label CreateNoItemMessageLabel()
        {
            // The Japanese default text is replaced with the localized message when Localize runs.
            return new Label
            {
                BackColor = Color.Transparent
                ,
                ForeColor = Color.Silver
                ,
                Font = NoMessageFont
                ,
                AutoSize = true
                ,
                Text = "表示する内容はありません。"
                ,
                Location = new Point(0, 0)
            };
        }

        private void MoveToCenter(Label label)
        {
            if (label == null) { return; }
            if (label.Parent == null) { return; }

            Point location = new Point();
            // Centers inside the parent; a 221-pixel label in a 621-pixel panel gets x = 200. A
            // label larger than its parent gets a negative coordinate.
            location.X = (label.Parent.Size.Width - label.Size.Width) / 2;
            location.Y = (label.Parent.Size.Height - label.Size.Height) / 2;

            label.Location = location;
        }


        /// <summary>
        /// ドキュメントリンクラベルの作り方。
        /// </summary>
        /// <param name="translation">Documentの翻訳情報</param>
        /// <param name="yPosition">生成するノードのY座標</param>
        /// <returns></returns>
        private LinkLabel CreateDocumentLinkLabel(
            DocumentLibrary.Translation translation,
            int yPosition)
        {
            LinkLabel linkLabel = new LinkLabel
            {
                Location = new Point(this.TitlePosition, yPosition),
                Size = new Size(100, 15),
                AutoSize = true,
                LinkBehavior = LinkBehavior.HoverUnderline,
                LinkColor = ColorPalette.LinkColor,
                ActiveLinkColor = ColorPalette.LinkColor,
                VisitedLinkColor = ColorPalette.LinkColor
            };
            // Every link shares this handler; the translation stored in the link tells the handler
            // which document was clicked.
            linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.tempLinkLabel_LinkClicked);
            linkLabel.Text = translation.Title;
            // Mnemonics are off so an ampersand in a title is shown literally.
            linkLabel.UseMnemonic = false;
            // Links[0] is the single link that spans the whole label text; its LinkData carries
            // the translation to the click handler.
            linkLabel.Links[0].Name = translation.GetType().Name;

            linkLabel.Links[0].LinkData = translation;

            return linkLabel;
        }

        /// <summary>
        /// ドキュメントバージョンLabelを作る。
        /// </summary>
        /// <param name="translation"></param>
        /// <param name="yPosition"></param>
        /// <returns></returns>
        private Label CreateVersionLabel(DocumentLibrary.Translation translation, int yPosition)
        {
            // Uses the same x coordinate and font as the version header column so revisions line
            // up under it.
            return new Label
            {
                Visible = true,
                AutoSize = true,
                BackColor = Color.Transparent,
                Font = VersionLabelFont,
                ForeColor = ColorPalette.ThemeGray,
                Location = new Point(VersionPosition, yPosition),
                Size = new Size(100, 15),
                Text = translation.Revision
            };
        }

        /// <summary>
        /// 新規のマークを作る。
        /// </summary>
        /// <returns></returns>
        private PictureBox CreateNewMark(int yPosition)
        {
            // Every mark shares the newMark image instance, which is why ClearDocumentControls
            // does not dispose it.
            return new PictureBox
            {
                Location = new Point(NewMarkPosition, yPosition),
                SizeMode = PictureBoxSizeMode.AutoSize,
                Image = newMark
            };
        }

        /// <summary>
        /// セパレータを作る。
        /// </summary>
        /// <param name="yPosition"></param>
        /// <returns></returns>
        private Control CreateSeparator(int yPosition)
        {
            Control separatorControl = new Control
            {
                AutoSize = false,
                Height = 1,
                Location = new Point(SeparatorLeftMargin, yPosition),
                Width = this.SeparatorWidth
            };
            // The separator has no content of its own; its visible line is the clipped area filled
            // with the shared static brush.
            separatorControl.Paint += (object sender, PaintEventArgs e) =>
            {
                e.Graphics.FillRectangle(separatorBrush, e.ClipRectangle);
            };
            return separatorControl;
        }


        /// <summary>
        /// リンククリック時
        /// イベントを通知し、新規フラグを解除する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tempLinkLabel_LinkClicked(
            object sender,
            LinkLabelLinkClickedEventArgs e)
        {
            // Subscribers are notified before the new flag is cleared, and the mark stays visible
            // until the next rebuild.
            if (LinkClicked != null)
            {
                LinkClicked(sender, e);
            }
            (e.Link.LinkData as DocumentLibrary.Translation).IsNew = false;
        }

        public event LinkLabelLinkClickedEventHandler LinkClicked;

        /// <summary>
        /// Set once in the constructor from the measured sample revision width.
        /// </summary>
        private int NewMarkPosition;

        // バージョン情報のフォント
        private static readonly Font VersionLabelFont
            = new Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));

        private const int SeparatorLeftMargin = 4;
        /// <summary>
        /// Also serves as the vertical step between document rows within a series.
        /// </summary>
        private const int SeparatorRightMargin = 20;
        
        // 新規のマークの画像
        private Image newMark = ResourceService.GetBitmap("NewMark");

        // バージョン情報のx座標
        private const int VersionPosition = 420;

        /// <summary>
        /// 表示する項目がない時にメッセージを表示する為の
        /// ラベル
        /// </summary>
        private Label noDocumentMessageLabel;

        private static readonly Font NoMessageFont
            = new Font(FontFamily.GenericSansSerif, 14f);

        private List<Control> separatorControlList
            = new List<Control>();

        // タイトルのX座標
        int TitlePosition = 196;

        private static readonly Brush separatorBrush
            = new SolidBrush(ColorPalette.Separator);

        private int SeparatorWidth
        {
            get
            {

                // The 4 and 20 match SeparatorLeftMargin and SeparatorRightMargin; a 621-pixel
                // panel gives separators 597 pixels wide.
                const int documentRight = 20;
                const int separatorLeft = 4;
                return documentInfoPanel.Size.Width - separatorLeft - documentRight;
            }
        }

        /// <summary>
        /// 現在の機器で見つからないドキュメントを非表示にするフラグ
        /// </summary>
        private bool savedOnly;

        /// <summary>
        /// 現在の機器の機種名リスト
        /// </summary>
        private List<string> currentDeviceMibModelNameList = new List<string>();

        #region UI Designer

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel librarybasePanel;
        private CommonUI.Panel documentInfoPanel;
        private System.Windows.Forms.Panel labelContainer;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelDocumentName;
        private System.Windows.Forms.Label labelPrinterName;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are disposed here; the document row controls are disposed
            // by ClearDocumentControls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.librarybasePanel = new System.Windows.Forms.Panel();
            this.documentInfoPanel = new BranoZa.Components.CommonUI.Panel();
            this.labelContainer = new System.Windows.Forms.Panel();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelDocumentName = new System.Windows.Forms.Label();
            this.labelPrinterName = new System.Windows.Forms.Label();
            this.librarybasePanel.SuspendLayout();
            this.labelContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // librarybasePanel
            // 
            this.librarybasePanel.Controls.Add(this.documentInfoPanel);
            this.librarybasePanel.Controls.Add(this.labelContainer);
            this.librarybasePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.librarybasePanel.ForeColor = System.Drawing.Color.White;
            this.librarybasePanel.Location = new System.Drawing.Point(16, 16);
            this.librarybasePanel.Name = "librarybasePanel";
            this.librarybasePanel.Padding = new System.Windows.Forms.Padding(1, 1, 0, 1);
            this.librarybasePanel.Size = new System.Drawing.Size(623, 380);
            this.librarybasePanel.TabIndex = 0;
            // 
            // documentInfoPanel
            // 
            this.documentInfoPanel.AutoScroll = true;
            this.documentInfoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.documentInfoPanel.Location = new System.Drawing.Point(1, 23);
            this.documentInfoPanel.Name = "documentInfoPanel";
            this.documentInfoPanel.Size = new System.Drawing.Size(621, 356);
            this.documentInfoPanel.TabIndex = 1;
            this.documentInfoPanel.VScrollBarInflateSize = new System.Drawing.Size(0, 0);
            this.documentInfoPanel.VScrollBarLocationOffset = new System.Drawing.Point(0, 0);
            // 
            // labelContainer
            // 
            this.labelContainer.BackgroundImage = global::BranoZa.Components.ProductInfo.Properties.Resources.TabImage_Background;
            this.labelContainer.Controls.Add(this.labelVersion);
            this.labelContainer.Controls.Add(this.labelDocumentName);
            this.labelContainer.Controls.Add(this.labelPrinterName);
            this.labelContainer.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelContainer.Location = new System.Drawing.Point(1, 1);
            this.labelContainer.Name = "labelContainer";
            this.labelContainer.Size = new System.Drawing.Size(621, 22);
            this.labelContainer.TabIndex = 0;
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelVersion.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.labelVersion.Location = new System.Drawing.Point(420, 6);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(0, 12);
            this.labelVersion.TabIndex = 2;
            // 
            // labelDocumentName
            // 
            this.labelDocumentName.AutoSize = true;
            this.labelDocumentName.BackColor = System.Drawing.Color.Transparent;
            this.labelDocumentName.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelDocumentName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.labelDocumentName.Location = new System.Drawing.Point(195, 6);
            this.labelDocumentName.Name = "labelDocumentName";
            this.labelDocumentName.Size = new System.Drawing.Size(0, 12);
            this.labelDocumentName.TabIndex = 1;
            // 
            // labelPrinterName
            // 
            this.labelPrinterName.AutoSize = true;
            this.labelPrinterName.BackColor = System.Drawing.Color.Transparent;
            this.labelPrinterName.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelPrinterName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.labelPrinterName.Location = new System.Drawing.Point(8, 6);
            this.labelPrinterName.Name = "labelPrinterName";
            this.labelPrinterName.Size = new System.Drawing.Size(0, 12);
            this.labelPrinterName.TabIndex = 0;
            // 
            // DocumentPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.librarybasePanel);
            this.DoubleBuffered = true;
            this.Name = "DocumentPage";
            this.Padding = new System.Windows.Forms.Padding(16);
            this.Size = new System.Drawing.Size(655, 412);
            this.librarybasePanel.ResumeLayout(false);
            this.labelContainer.ResumeLayout(false);
            this.labelContainer.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
