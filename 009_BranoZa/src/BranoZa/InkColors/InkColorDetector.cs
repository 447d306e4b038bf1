/*
 * Decodes a 16-bit ink status value into an InkColor according to the status format version and
 * the model name. With version 0, listed textile and UV models first test the whole value against
 * their special codes. When the result equals the enum's zero value, the standard nibble decoding
 * runs. Version 1 maps the low byte directly, and any other version yields Reserved. The version
 * and model are either passed in or read from a summary key, and they do not change after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Jaltavel;

namespace BranoZa.InkColors
{
	public class InkColorDetector
	{
		public InkColorDetector(byte statusVer, string modelName)
		{
			this.StatusVer = statusVer;
			this.ModelName = modelName;
		}

		public InkColorDetector(Jaltavel.KeyObject summaryKey)
		{
			this.StatusVer = summaryKey.GetValue<byte>("STATUS", "StatusVersion");
			this.ModelName = summaryKey.GetValue<string>("MDL", "ModelName");
		}

		public byte StatusVer { get; private set; }

		public string ModelName { get; private set; }

		/// <summary>
		/// Matched by exact, case-sensitive comparison; a null or unlisted model skips the special
		/// decoding.
		/// </summary>
		private static readonly List<string> TextilePrinterList = new List<string>() { "XT-640", "RT-640" };
		private static readonly List<string> UVPrinterList = new List<string>() { "LEF-300", "LEF-200", "LEF-20", "LEF2-200", "LEF2-300" };

		public InkColor Detect(UInt16 data)
		{
			InkColor inkColor = InkColor.Reserved;
			if (this.StatusVer == 0)
			{
				if (TextilePrinterList.Contains(ModelName))
				{
					// テキスタイル用の色検出
					inkColor = DetectTextileSpecialInk(data);
				}
				else if (UVPrinterList.Contains(ModelName))
				{
					// UV用の色検出
					inkColor = DetectUVSpecialInk(data);
				}

				// 標準インクの検出
				if (inkColor == 0)
				{
					// Runs only while the value still equals the enum's zero value, so a nonzero
					// special result is kept.
					inkColor = Detect1Byte(data);
				}
			}
			else if (this.StatusVer == 1)
			{
				inkColor = Detect2Byte(data);
			}
			return inkColor;
		}



		/// <summary>
		/// 1byte使用use
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private InkColor Detect1Byte(UInt16 data)
		{
			InkColor inkColor = InkColor.Reserved;
			// Only bits 0-7 are read. A high nibble of 0xF means white; otherwise the low nibble
			// alone picks the color. For example, 0xF8 gives Cleaning, 0xF3 White, and 0x21 Cyan
			// with the 2 ignored; low nibbles 0xC to 0xE give Reserved.
			byte inkColor2 = (byte)((data & 0xf0) >> 4);
			byte inkColor1 = (byte)(data & 0xf);
			if (inkColor2 == 0x0F)
			{
				inkColor = InkColor.White;
				if (inkColor1 == 8) // 清掃rubbing
				{
					inkColor = InkColor.Cleaning;
				}
			}
			else
			{
				switch (inkColor1)
				{
					case 0x00:
						inkColor = InkColor.Black;
						break;
					case 0x01:
						inkColor = InkColor.Cyan;
						break;
					case 0x02:
						inkColor = InkColor.Magenta;
						break;
					case 0x03:
						inkColor = InkColor.Yellow;
						break;
					case 0x04:
						inkColor = InkColor.LightCyan;
						break;
					case 0x05:
						inkColor = InkColor.LightMagenta;
						break;
					case 0x06:
						inkColor = InkColor.Orange;
						break;
					case 0x07:
						inkColor = InkColor.Green;
						break;
					case 0x08:
						inkColor = InkColor.White;
						break;
					case 0x09:
						inkColor = InkColor.Gloss;
						break;
					case 0x0A:
						inkColor = InkColor.MetallicSilver;
						break;
					case 0x0B:
						inkColor = InkColor.LightBlack;
						break;
					default:
						inkColor = InkColor.Reserved;
						break;
				}
			}
			return inkColor;
		}

		/// <summary>
		/// 2byte使用use
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private InkColor Detect2Byte(UInt16 data)
		{
			InkColor inkColor = InkColor.Reserved;

			// Only the low byte is decoded, so 0x010D and 0x0D both give Primer; 0x0C and anything
			// above 0x0F give Reserved.
			byte inkColor1 = (byte)(data & 0xff);
			switch (inkColor1)
			{
				case 0x00:
					inkColor = InkColor.Black;
					break;
				case 0x01:
					inkColor = InkColor.Cyan;
					break;
				case 0x02:
					inkColor = InkColor.Magenta;
					break;
				case 0x03:
					inkColor = InkColor.Yellow;
					break;
				case 0x04:
					inkColor = InkColor.LightCyan;
					break;
				case 0x05:
					inkColor = InkColor.LightMagenta;
					break;
				case 0x06:
					inkColor = InkColor.Orange;
					break;
				case 0x07:
					inkColor = InkColor.Green;
					break;
				case 0x08:
					inkColor = InkColor.White;
					break;

				case 0x09:
					inkColor = InkColor.Gloss;
					break;
				case 0x0a:
					inkColor = InkColor.MetallicSilver;
					break;
				case 0x0B:
					inkColor = InkColor.LightBlack;
					break;
				case 0x0C:
					inkColor = InkColor.Reserved;
					break;
				case 0x0D:
					inkColor = InkColor.Primer;
					break;
				case 0x0E:
					inkColor = InkColor.Red;
					break;
				case 0x0F:
					inkColor = InkColor.Violet;
					break;

				default:
					inkColor = InkColor.Reserved;
					break;
			}
			return inkColor;
		}

		/// <summary>
		/// テキスタイル用インク検出
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private InkColor DetectTextileSpecialInk(UInt16 data)
		{
			// Compares the full 16-bit value, so these codes match only when the high byte is
			// zero. The standard decoding would turn them into Reserved, since their high nibble
			// is not 0xF and low nibbles D to F are unassigned.
			switch (data)
			{
				case 0xED:
					return InkColor.Violet;
				case 0xEE:
					return InkColor.FluoroYellow;
				case 0xEF:
					return InkColor.FluoroPink;
				default:
					return InkColor.Reserved;
			}
		}


		/// <summary>
		/// UV用インク検出
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private InkColor DetectUVSpecialInk(UInt16 data)
		{
			// Through the standard decoding, 0x9D would fall to low nibble D and give Reserved.
			switch (data)
			{
				case 0x9D:
					return InkColor.Primer;
				default:
					return InkColor.Reserved;
			}
		}
	}
}
