/*
 * Shows a borderless 300 by 200 panel with a localized exiting message and no taskbar entry. A
 * caller can place it over another form with MoveToCenter before showing it. On load the label
 * text is replaced from ResourceService and only then centered, because the auto-sized label's
 * width follows its new text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.EndUser
{
	/// <summary>
	/// 終了メッセージフォーム
	/// </summary>
	public  class ClosingMessageForm : Form
	{
		#region デザイナで生成された変数

		/// <summary>
		/// デザイナーの変数
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Label messageLabel;
		#endregion デザイナで生成された変数

		public ClosingMessageForm()
		{
			InitializeComponent();
		}

		#region イベントの処理
		/// <summary>
		/// Loadイベントの処理
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// 終了メッセージを設定
			messageLabel.Text = ResourceService.GetString("ApplicationExiting");

			// メッセージをフォームの中央に配置
			UpdateLayout();
		}
		#endregion イベントの処理

		#region 参照系メソッド

		/// <summary>
		/// 指定したフォームの中央に移動
		/// </summary>
		/// <param name="targetForm"></param>
		public void MoveToCenter(Form targetForm)
		{
			Form p_Form = targetForm;

			// 最小化の場合は、画面の中央に表示する
			if (p_Form.WindowState == FormWindowState.Minimized) {
				StartPosition = FormStartPosition.CenterScreen;
				return;
			}

			// 表示位置を手動で指定する
			this.StartPosition = FormStartPosition.Manual;
			
			// フォーム中央の位置を計算する
			Point p_Location = new Point();
			// Integer division floors. For example, a target at Left 100 and Width 800 gives X =
			// 100 + (800 - 300) / 2 = 350. A target narrower than this form gives a negative
			// offset.
			p_Location.X = p_Form.Left + (p_Form.Width - this.Width) / 2;
			p_Location.Y = p_Form.Top + (p_Form.Height - this.Height) / 2;
			this.Location = p_Location;
		}

		#endregion 参照系メソッド

		#region 内部メソッド

		private void UpdateLayout()
		{
			Point p_MessagePoint = new Point();
			// With the 300 by 200 size and a 172 by 12 label, this gives (64, 94), using the
			// label's size after the text change.
			p_MessagePoint.X = (this.Width - messageLabel.Width) / 2;
			p_MessagePoint.Y = (this.Height - messageLabel.Height) / 2;
			messageLabel.Location = p_MessagePoint;
		}

		#endregion 内部メソッド

		#region デザイナで生成されたメソッド
		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		/// <param name="disposing">マネージ リソースが Dispose される場合 true、破棄される場合は false です。</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.messageLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// messageLabel
			// 
			this.messageLabel.AutoSize = true;
			this.messageLabel.ForeColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(51)))), ((System.Int32)(((System.Byte)(51)))), ((System.Int32)(((System.Byte)(51)))));
			this.messageLabel.Location = new System.Drawing.Point(59, 91);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(172, 12);
			this.messageLabel.TabIndex = 0;
			this.messageLabel.Text = "アプリケーションを終了しています・・・";
			// 
			// ClosingMessageForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(242)))), ((System.Int32)(((System.Byte)(242)))), ((System.Int32)(((System.Byte)(242)))));
			this.ClientSize = new System.Drawing.Size(300, 200);
			this.Controls.Add(this.messageLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ClosingMessageForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "ClosingMessageForm";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Windows フォーム デザイナで生成されたコード

		#endregion デザイナで生成されたメソッド
	}
}
