using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BranoZa.Components.ProductInfo
{
	public class WebBrowserNavigator2
	{
		#region Declarations
		public const string AboutBlank = "about:blank";
		private WebBrowser _webBrowser;
		/// <summary>
		/// Set by GoHome and consumed by the next Navigated event, so history is cleared only after
		/// arriving home.
		/// </summary>
		private bool _isResetHistory;
		#endregion

		#region Constructors
		public WebBrowserNavigator2(WebBrowser browser)
		{
			HomeUrl = AboutBlank;

			_webBrowser = browser;
			_webBrowser.Navigated += WebBrowser_Navigated;
			_webBrowser.NewWindow += WebBrowser_NewWindow;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Get or set url of the home page
		/// </summary>
		public string HomeUrl
		{
			get;
			set;
		}

		/// <summary>
		/// Get current address of current page
		/// </summary>
		public string CurrentUrl
		{
			// Throws when the browser has no Url yet.
			get { return _webBrowser.Url.AbsoluteUri; }
		}

		/// <summary>
		/// 이전 페이지 이동 가능 여부
		/// </summary>
		public bool CanGoBack
		{
			get { return _webBrowser.CanGoBack; }
		}

		/// <summary>
		/// 다음 페이지 이동 가능 여부
		/// </summary>
		public bool CanGoForward
		{
			get { return _webBrowser.CanGoForward; }
		}
		#endregion

		#region Event handlers
		private void WebBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
		{
			// Clearing after the home page has loaded leaves it as the only travel-log entry, so
			// Back is disabled once home.
			if (_isResetHistory)
			{
				var browserHistory = new WebBrowserHistory (_webBrowser);
				browserHistory.Clear ();
				_isResetHistory = false;
			}
		}

		void WebBrowser_NewWindow(object sender, CancelEventArgs e)
		{
			Uri uri;
			// StatusText holds the link under the cursor when the pop-up is requested; only
			// http/https links are passed to the default browser, others open normally.
			if (Uri.TryCreate (_webBrowser.StatusText, UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
			{
				System.Diagnostics.Process.Start (uri.AbsoluteUri);
				// Cancelling stops the embedded browser from opening its own window.
				e.Cancel = true;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Go to previous page
		/// </summary>
		/// <returns>True if moving to previous page was succeed.</returns>
		public virtual bool GoBack()
		{
			return _webBrowser.GoBack();
		}

		/// <summary>
		/// Go to next page
		/// </summary>
		/// <returns>True, if moving to next page was succeed.</returns>
		public virtual bool GoForward()
		{
			return _webBrowser.GoForward();
		}

		/// <summary>
		/// Go to page you set to be home
		/// </summary>
		public virtual void GoHome()
		{
			_isResetHistory = true;
			_webBrowser.Navigate (HomeUrl);
		}
		#endregion
	}
}
