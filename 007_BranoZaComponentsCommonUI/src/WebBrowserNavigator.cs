namespace BranoZa.Components.CommonUI
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	/// <summary>
	/// Handle location (Url) and history of WebBrowser control.
	/// </summary>
	public class WebBrowserNavigator
	{
		/// <summary>
		/// The navigator keeps its own history list; currentIndex always points into it, starting
		/// at 0 on the home URL.
		/// </summary>
		private WebBrowser attachedBrowser;
		private List<string> historyList;
		private int currentIndex;

		/// <summary>
		/// Occurs when CanGoBack value has been changed.
		/// </summary>
		public event EventHandler CanGoBackChanged;

		/// <summary>
		/// Occurs when CanGoForward value has been changed.
		/// </summary>
		public event EventHandler CanGoForwardChanged;

		private bool prevCanGoBack = false;
		private bool prevCanGoForward = false;

		/// <summary>
		/// Stocks the cause to NavigateCanceled.
		/// </summary>
		private enum NavigateCause { Navigate, GoBack, GoForward, GoHome }

		private NavigateCause navigateCause = NavigateCause.Navigate;

		private const string AboutBlankUrl = "about:blank";

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="browser">Attachee WebBrowser control.</param>
		public WebBrowserNavigator(WebBrowser browser)
		{
			this.DumpHistory = false;

			this.attachedBrowser = browser;
			this.attachedBrowser.Navigating += new WebBrowserNavigatingEventHandler(attachedBrowser_Navigating);
			this.attachedBrowser.Navigated += new WebBrowserNavigatedEventHandler(attachedBrowser_Navigated);
			this.attachedBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(attachedBrowser_DocumentCompleted);

			// HomeUrl must be set before ClearHistory, which seeds the list with it.
			this.HomeUrl = AboutBlankUrl;

			this.historyList = new List<string>();
			this.ClearHistory();
		}

		/// <summary>
		/// Gets or sets the home Url.
		/// </summary>
		/// <value>The home Url.</value>
		public string HomeUrl { get; set; }

		/// <summary>
		/// Gets the current URL of document.
		/// </summary>
		public string CurrentUrl
		{
			get { return this.historyList[this.currentIndex]; } 
		}

		/// <summary>
		/// Gets a value indicating whether this instance can go back.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance can go back; otherwise, <c>false</c>.
		/// </value>
		public bool CanGoBack
		{
			get
			{
				if (this.currentIndex >= 1) return true;
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance can go forward.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance can go forward; otherwise, <c>false</c>.
		/// </value>
		public bool CanGoForward
		{
			get
			{
				if (this.historyList.Count == 0)
				{
					return false;
				}

				if (this.currentIndex < this.historyList.Count - 1)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether [dump history].
		/// </summary>
		/// <value><c>true</c> if [dump history]; otherwise, <c>false</c>.</value>
		public bool DumpHistory { get; private set; }

		/// <summary>
		/// Go to the previous page.
		/// </summary>
		/// <returns>True when succeed.</returns>
		public bool GoBack()
		{
			if (this.CanGoBack)
			{
				// The cause is recorded before navigating; the Navigated handler uses it to move
				// the index instead of adding an entry, then resets it to Navigate.
				this.navigateCause = NavigateCause.GoBack;

				string urlString = this.historyList[this.currentIndex - 1]; 
				this.Navigate(urlString);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Go the next page.
		/// </summary>
		/// <returns>True when succeed.</returns>
		public bool GoForward()
		{
			if (this.CanGoForward)
			{
				this.navigateCause = NavigateCause.GoForward;

				string urlString = this.historyList[this.currentIndex + 1];
				this.Navigate(urlString);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Go to the Home position.
		/// </summary>
		public void GoHome()
		{
			this.navigateCause = NavigateCause.GoHome;
			this.Navigate(this.HomeUrl);
		}

		/// <summary>
		/// Navigate to the URL.
		/// </summary>
		/// <param name="urlString">URL</param>
		public void Navigate(string urlString)
		{
			// URL表示したあとのみアドレスが入る
			if (!string.IsNullOrEmpty(urlString)
				|| urlString == AboutBlankUrl)
			{
				this.attachedBrowser.Navigate(urlString);
			}
			else
			{
				this.attachedBrowser.SetNoContentsDocument();
			}
		}

		/// <summary>
		/// Clears histories.
		/// </summary>
		public void ClearHistory()
		{
			this.historyList.Clear();
			this.historyList.Add(this.HomeUrl);
			this.currentIndex = 0;
		}

		#region private

		/// <summary>
		/// Invokes the CanGoBackChanged event.
		/// </summary>
		protected void InvokeCanGoBackChanged()
		{
			if (this.CanGoBackChanged != null)
			{
				this.CanGoBackChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Invokes the CanGoForwardChanged event.
		/// </summary>
		protected void InvokeCanGoForwardChanged()
		{
			if (this.CanGoForwardChanged != null)
			{
				this.CanGoForwardChanged(this, EventArgs.Empty);
			}
		}

		private void attachedBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			// Values are captured before the history changes so the Navigated handler raises
			// change events only when a value actually flipped.
			this.prevCanGoBack = this.CanGoBack;
			this.prevCanGoForward = this.CanGoForward;
		}

		/// <summary>
		/// e.Urlは正しいUrlなので「CutCurrentAnchorUrlString」の必要はない。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void attachedBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
		{
			// Refreshイベントは無条件にNavigateされてイベントが発生するので注意する
			// Navigate-->Nacigted
			if (this.navigateCause == NavigateCause.Navigate)
			{
				// A fresh navigation drops every entry after the current one, as browsers do.
				while (this.CanGoForward)
				{
					// Clears forward histries.
					this.historyList.RemoveAt(this.historyList.Count - 1);
				}

				string urlStr = e.Url.ToString();

				bool flag = true;
				if (this.currentIndex >= 0)
				{
					// When the current entry is about:blank, the new URL replaces it and the
					// index does not move.
					if (this.historyList[this.currentIndex] == AboutBlankUrl)
					{
						this.historyList[this.currentIndex] = urlStr;
						flag = false;
					}
				}

				if (flag)
				{
					this.historyList.Add(urlStr);
					this.currentIndex++;
				}
			}
			else if (this.navigateCause == NavigateCause.GoBack)
			{
				// Back and forward only move the index; the list stays unchanged so the other
				// direction remains available.
				this.currentIndex--;
			}
			else if (this.navigateCause == NavigateCause.GoForward)
			{
				this.currentIndex++;
			}
			else if (this.navigateCause == NavigateCause.GoHome)
			{
				// Remives all the histories.
				this.historyList.Clear();
				// Going home resets history to a single entry holding the URL actually reached,
				// e.g. [home] with index 0.
				string urlStr = e.Url.ToString();
				this.historyList.Add(urlStr);
				this.currentIndex = 0;
			}

			this.PrintHistory();

			// Reset here so navigations the browser starts on its own, such as link clicks or
			// refreshes, count as new navigations.
			this.navigateCause = NavigateCause.Navigate;

			// CanGoBackのプロパティ値が変わっていたらイベントを発する
			if (this.CanGoBack != this.prevCanGoBack) this.InvokeCanGoBackChanged();

			// CanGoForwardのプロパティ値が変わっていたらイベントを発する
			if (this.CanGoForward != this.prevCanGoForward) this.InvokeCanGoForwardChanged();
		}

		private void attachedBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
		}

		/// <summary>
		/// For Debug
		/// </summary>
		private void PrintHistory()
		{
			// Dumping is off unless DumpHistory is true, and its setter is private.
			if (!this.DumpHistory)
			{
				return;
			}

			for (int i = 0; i < this.historyList.Count; i++)
			{
				if (i == this.currentIndex)
				{
				}
				else
				{
				}
			}
		}
		#endregion
	}
}
