namespace BranoZa.Components.ProductInfo
{
	public static class PdfEnvironment
	{
		/// <summary>
		/// PDF 표준 확장자 .pdf가 등록되어 있는지 여부
		/// </summary>
		public static bool IsPdfReaderExists
		{
			// Returns the default value 0 when the key exists without a default value, so only a
			// missing key yields null.
			get { return Microsoft.Win32.Registry.GetValue (@"HKEY_CLASSES_ROOT\.pdf", null, 0) != null; }
		}

		/// <summary>
		/// Adobe Pdf Reader 설치 유무
		/// </summary>
		public static bool IsAdobePdfReaderInstalled
		{
			get { return Microsoft.Win32.Registry.GetValue (@"HKEY_CLASSES_ROOT\Software\Adobe\Acrobat\Exe", null, 0) != null; }
		}

		/// <summary>
		/// Internet Explorer에서 Adobe Reader 애드온 활성 여부
		/// </summary>
		public static bool IsAdobePdfReaderAddOnEnabled
		{
			get
			{
				if (!IsAdobePdfReaderInstalled)
					return false;
				// The add-on counts as enabled when no per-user settings key exists for this
				// control's CLSID.
				return Microsoft.Win32.Registry.GetValue (@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Ext\Settings\{CA8A9780-280D-11CF-A24D-444553540000}", null, 0) == null;
			}
		}
	}
}
