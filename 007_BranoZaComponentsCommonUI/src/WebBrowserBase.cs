namespace BranoZa.Components.CommonUI
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using BranoZa.Components.Core;

	/// <summary>
	/// WebBrowser that turns mhtml: links into ordinary navigations and reports every cancelled
	/// navigation.
	/// </summary>
	public class WebBrowserBase : WebBrowser
	{
		public const string AboutBlankUrl = "about:blank";

		public WebBrowserBase()
			: base()
		{
			// Do nothing
		}

		public string HomeUrl { get; set; }

		/// <summary>
		/// Occurs when navigate is canceled.
		/// </summary>
		[Browsable(false)]
		public event EventHandler NavigateCanceled;

		/// <summary>
		/// Used to handle MHTML format.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnNavigating(WebBrowserNavigatingEventArgs e)
		{
			// A failure while rewriting is swallowed and the navigation proceeds as requested.
			if (!e.Cancel)
			{
				try
				{
					string urlString = e.Url.ToString();

					// MHTML形式かどうかを判定する
					// 最初がmhtml:で始まっていることが条件
					if (urlString.StartsWith("mhtml:"))
					{
						// mhtml:をはずしたら普通のURLになる
						urlString = urlString.Replace("mhtml:", "");
						// The stripped URL starts a new navigation; this one is cancelled below,
						// so NavigateCanceled also fires for a redirected mhtml: link.
						this.Navigate(urlString);

						// もともとのNavigateはキャンセルする
						e.Cancel = true;
					}
				}
				catch (Exception)
				{
					// Do nothing
				}
			}

			// Navigation
			if (!e.Cancel)
			{
				base.OnNavigating(e);
			}

			// For Cancel
			if (e.Cancel)
			{
				if (this.NavigateCanceled != null)
				{
					this.NavigateCanceled(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Go to HomeUrl.
		/// </summary>
		public void GoHome()
		{
			if (!string.IsNullOrEmpty(this.HomeUrl))
			{
				this.Navigate(HomeUrl);
			}
			else
			{
				// With no home URL the "no content" page is shown instead of navigating.
				this.SetNoContentsDocument();
			}
		}
	}
}
