/*
 * Builds the ink color for each head position from a device summary. Position i takes
 * InkIndex[headPositionIndexList[i]] and decodes it with a detector built from the same summary,
 * so the status version used to read InkIndex matches the decoding. If model info, the summary or
 * InkIndex is missing, it returns black, cyan, magenta and yellow.
 */
using System;
using System.Linq;

using Jaltavel.Device;

namespace BranoZa.InkColors
{
	public static class InkColorHeadPositionDetector
	{
		public static InkColor[] CreateInkColorList(Jaltavel.KeyObject summary, FirmwareInfo firmwareInfo, string mibName)
		{
			var inkColorList = new[] { InkColor.Black, InkColor.Cyan, InkColor.Magenta, InkColor.Yellow };

			var modelInfo = firmwareInfo.ModelInfoList[mibName];
			if (modelInfo == null) return inkColorList;

			var headPositionIndexList = modelInfo.HeadPositionIndexList;
			if ((headPositionIndexList == null) || (headPositionIndexList.Length == 0))
			{
				// Default order: position 0 reads slot 6, position 1 reads slot 1, and so on. Each
				// entry must be a valid InkIndex index, or the loop throws.
				headPositionIndexList = new[] { 6, 1, 5, 2, 3, 4, 7, 0 };
			}
			if (summary == null) return inkColorList;

			var statusVer = summary.GetValue<Byte>("STATUS", "StatusVersion");
			ushort[] InkIndex = null;
			if (statusVer == 0)
			{
				// Version 0 stores one byte per slot; widening each to ushort lets both formats
				// share the loop.
				InkIndex = summary.GetValue<Byte[]>("STATUS", "InkIndex").Select(x => (ushort)x).ToArray();
			}
			else if (statusVer == 1)
			{
				InkIndex = summary.GetValue<ushort[]>("STATUS", "InkIndex");
			}

			if (InkIndex == null) return inkColorList;

			var headLength = headPositionIndexList.Length;
			inkColorList = new InkColor[headLength];

			InkColorDetector detector = new InkColorDetector(summary);
			for (var i = 0; i < headLength; i++)
			{
				var pg = headPositionIndexList[i];
				var data = InkIndex[pg];
				inkColorList[i] = detector.Detect(data);
			}
			return inkColorList;
		}
	}
}
