/*
 * Removes history entries from a WinForms WebBrowser by going through its ActiveX control's COM
 * travel log. The constructor keeps the control's service provider. Clear queries that provider
 * for the travel log storage, hands it to ClearTravelLogAll, which fetches entries one at a time
 * and removes each, and then releases the COM object. The history length is traced before and
 * after.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace BranoZa.Components.ProductInfo
{
	public class WebBrowserHistory
	{
		#region Declaractions
		private WebBrowser _webBrowser;
		/// <summary>
		/// Null when the ActiveX instance does not implement this interface; Clear assumes it is
		/// set.
		/// </summary>
		private IServiceProvider _serviceProvider;

		private static Guid SID_STravelLogCursor = new Guid("7EBFDD80-AD18-11d3-A4C5-00C04F72D6B8");
		/// <summary>
		/// Same value as the Guid attribute on ITravelLogStg, so the object QueryService returns
		/// can be cast to that interface.
		/// </summary>
		private static Guid IID_ITravelLogStg = new Guid("7EBFDD80-AD18-11d3-A4C5-00C04F72D6B8");

		private const uint S_OK = 0;
		private const uint S_FALSE = 1;

		private TraceSource _tracer = new TraceSource ("WebBrowserHistory");
		#endregion

		#region Constructors
		public WebBrowserHistory(WebBrowser webBrowser)
		{
			_webBrowser = webBrowser;
			_serviceProvider = webBrowser.ActiveXInstance as IServiceProvider;
		}
		#endregion

		#region Methods
		public void Clear()
		{
			_tracer.TraceInformation ("Clear() Before Length = {0}", _webBrowser.Document.Window.History.Length);

			object pStg = null;
			// The ids are passed by ref because the COM signature takes them as pointers; the
			// service object comes back through pStg.
			_serviceProvider.QueryService (ref SID_STravelLogCursor, ref IID_ITravelLogStg, out pStg);
			try
			{
				ClearTravelLogAll ((ITravelLogStg)pStg, TLENUMF.TLEF_ABSOLUTE);
			}
			catch (Exception)
			{
			}
			finally
			{
				// Frees the COM object now instead of waiting for garbage collection, and runs
				// even when clearing threw.
				Marshal.ReleaseComObject (pStg);
			}

			_tracer.TraceInformation ("After Length = {0}", _webBrowser.Document.Window.History.Length);
		}
		#endregion

		#region Interface definitions
		[Guid("6d5140c1-7436-11ce-8034-00aa006009fa")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[ComImport()]
		public interface IServiceProvider
		{
			uint QueryService([In] ref Guid guidService, [In] ref Guid riid, [Out, MarshalAs (UnmanagedType.Interface)] out object ppvObject);
		}

		[Guid("7EBFDD87-AD18-11d3-A4C5-00C04F72D6B8")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[ComImport()]
		public interface ITravelLogEntry
		{
			/// <summary>
			/// PreserveSig makes these methods return the raw HRESULT as uint instead of throwing,
			/// so any failure is visible only in that value.
			/// </summary>
			[PreserveSig]
			uint GetTitle([In, Out] ref StringBuilder ppszTitle);

			[PreserveSig]
			uint GetURL([In, Out] ref StringBuilder ppszUrl);
		}

		[Guid("7EBFDD85-AD18-11d3-A4C5-00C04F72D6B8")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[ComImport()]
		public interface IEnumTravelLogEntry
		{
			[PreserveSig]
			uint Next([In, MarshalAs (UnmanagedType.U4)] uint cElt, [Out, MarshalAs (UnmanagedType.Interface)] out ITravelLogEntry rgElt, [Out, MarshalAs (UnmanagedType.U4)] out uint pcEltFetched);

			[PreserveSig]
			uint Skip([In, MarshalAs (UnmanagedType.U4)] uint cElt);

			[PreserveSig]
			uint Reset();

			[PreserveSig]
			uint Clone([Out, MarshalAs (UnmanagedType.Interface)] out IEnumTravelLogEntry ppEnum);
		}

		[Guid("7EBFDD80-AD18-11d3-A4C5-00C04F72D6B8")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[ComImport()]
		public interface ITravelLogStg
		{
			[PreserveSig]
			uint CreateEntry(string pszUrl, string pszTitle, ITravelLogEntry ptleRelativeTo, bool fPrepend, out ITravelLogEntry pptle);
			[PreserveSig]
			uint TravelTo(ITravelLogEntry ptle);
			[PreserveSig]
			uint EnumEntries(TLENUMF flags, out IEnumTravelLogEntry ppenum);
			[PreserveSig]
			uint FindEntries(TLENUMF flags, string pszUrl, out IEnumTravelLogEntry ppenum);
			[PreserveSig]
			uint GetCount(TLENUMF flags, out uint pcEntries);
			[PreserveSig]
			uint RemoveEntry(ITravelLogEntry ptle);
			[PreserveSig]
			uint GetRelativeEntry(int iOffset, out ITravelLogEntry ptle);
		}

		[Flags]
		public enum TLENUMF: int
		{
			TLEF_RELATIVE_INCLUDE_CURRENT    = 0x0001,
			TLEF_RELATIVE_BACK               = 0x0010,
			TLEF_RELATIVE_FORE               = 0x0020,
			TLEF_INCLUDE_UNINVOKEABLE        = 0x0040,
			/// <summary>
			/// 0x01 | 0x10 | 0x20 = 0x31: the current entry plus the back and forward entries.
			/// Uninvokeable entries (0x40) are left out.
			/// </summary>
			TLEF_ABSOLUTE                    = (TLEF_RELATIVE_INCLUDE_CURRENT | TLEF_RELATIVE_BACK | TLEF_RELATIVE_FORE),
		}
		#endregion

		#region Private methods
		private void ClearTravelLogAll(ITravelLogStg travelLogStg, TLENUMF flags)
		{
			_tracer.TraceInformation ("ClearTravelLogAll: {0}", flags);

			uint nCount = 0;
			// Uses the same flags as EnumEntries so that the loop bound matches what the
			// enumerator yields.
			travelLogStg.GetCount (flags, out nCount);
			if (nCount == 0)
				return;

			IEnumTravelLogEntry enumTravelLogEntry = null;
			travelLogStg.EnumEntries (flags, out enumTravelLogEntry);
			if (enumTravelLogEntry == null)
				return;

			uint pcEltFetched = 0;
			ITravelLogEntry rgElt = null;

			// Puts the cursor on the first entry before any fetch.
			enumTravelLogEntry.Reset ();
			for (var i = 0; i < nCount; i++)
			{
				// Asks for one entry per call. For example, with nCount 3 it asks three times and
				// skips any call that fetched nothing.
				enumTravelLogEntry.Next (1, out rgElt, out pcEltFetched);
				if (pcEltFetched == 0)
					continue;

				var url = new StringBuilder ();
				rgElt.GetURL (ref url);
				_tracer.TraceInformation ("[{0}] {1}", i, url);

				// Removal happens while the enumerator is still open, and the loop bound stays at
				// the count taken beforehand.
				travelLogStg.RemoveEntry (rgElt);
			}
		}
		#endregion
	}
}
