/*
 * A tooltip window whose content is a single link label filling the window, with the inherited
 * caption and title labels hidden. Text reads and writes the link's text. A click on the link
 * hides the window and then passes the click on to subscribers, and focus that lands on the link
 * is handed to the attached control.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using BranoZa;
using BranoZa.Components.CommonUI;

namespace BranoZa.Components.EventMail
{
	public class LinkLabelToolTipWindow : ToolTipWindow
	{
		private System.ComponentModel.IContainer components;

		private LinkLabel linkLabel;
		public LinkLabelToolTipWindow():base()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			linkLabel.LinkClicked +=new LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);
			// Focus is handed to AttachedControl, when one is set, so the tooltip does not keep
			// keyboard focus.
			linkLabel.GotFocus+=new System.EventHandler(linkLabel_GotFocus);
		}
		public override string Text{
			get{
				return linkLabel.Text;
			}
			set{
				linkLabel.Text=value;
			}
		}

		private void linkLabel_GotFocus(object sender, System.EventArgs e)
		{
			if(this.AttachedControl!=null)this.AttachedControl.Focus ();
		}
		private void linkLabel_LinkClicked(object sender,LinkLabelLinkClickedEventArgs e)
		{
			// Hiding comes first, so subscribers run after the tooltip has closed.
			this.Hide ();
			// The sender passed on is the inner LinkLabel, not this window.
			if(this.LinkClicked!=null)	this.LinkClicked (sender,e);		
		}
		public event LinkLabelLinkClickedEventHandler LinkClicked ;
		/// <summary>
		/// 清理正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null) components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码
		/// 编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.linkLabel = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// captionLabel
			// 
			this.captionLabel.Enabled = false;
			this.captionLabel.Location = new System.Drawing.Point(3, 3);
			this.captionLabel.Size = new System.Drawing.Size(0, 12);
			this.captionLabel.Text = "";
			this.captionLabel.Visible = false;
			// 
			// titleLabel
			// 
			this.titleLabel.Enabled = false;
			this.titleLabel.Location = new System.Drawing.Point(6, 6);
			this.titleLabel.Visible = false;
			// 
			// linkLabel
			// 
			this.linkLabel.ActiveLinkColor = System.Drawing.Color.Black;
			this.linkLabel.AutoSize = true;
			this.linkLabel.BackColor = System.Drawing.Color.Transparent;
			this.linkLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.linkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkLabel.LinkColor = System.Drawing.Color.Black;
			this.linkLabel.Location = new System.Drawing.Point(4, 4);
			this.linkLabel.Margin = new System.Windows.Forms.Padding(0);
			this.linkLabel.Name = "linkLabel";
			this.linkLabel.Size = new System.Drawing.Size(77, 24);
			this.linkLabel.TabIndex = 1;
			this.linkLabel.TabStop = true;
			this.linkLabel.Text = "linkLabel\r\nlinklinklinklink";
			// 
			// LinkLabelToolTipWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Caption = "";
			this.Controls.Add(this.linkLabel);
			this.Name = "LinkLabelToolTipWindow";
			this.Size = new System.Drawing.Size(85, 32);
			this.Controls.SetChildIndex(this.titleLabel, 0);
			this.Controls.SetChildIndex(this.captionLabel, 0);
			this.Controls.SetChildIndex(this.linkLabel, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
