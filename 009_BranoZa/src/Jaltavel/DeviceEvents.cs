using System;

namespace Jaltavel
{
	/// <summary>
	/// A print job started: where its data came from (1 byte), its ink mode (32 bits), then its
	/// name and its media, 32 bytes of text each, ended by 0x00 when shorter.
	/// </summary>
	public class JobStart : Event
	{
		public JobStart_DataType DataType;
		public JobStart_InkMode InkMode;
		public string Name;
		public string Media;

		public JobStart(Byte[] rawData, DataLengthType lengthType, EndianType endian, DataParser parser)
			: base(rawData, (ushort)EventLogListCollection.LogaAlarmTypes.JOBST, "JobStart", lengthType, endian, parser)
		{
		}

		public override void SetValue(byte[] data, int startIndex)
		{
			this.DataType = (JobStart_DataType)parser.GetValue<byte>(data, startIndex + "," + 8, lengthType, endian, 1);
			this.InkMode = (JobStart_InkMode)parser.GetValue<uint>(data, (startIndex + 1) + "," + 32, lengthType, endian, 1);
			this.Name = parser.GetValue<string>(data, (startIndex + 5) + "," + (32 * 8), lengthType, endian, 1);
			this.Media = parser.GetValue<string>(data, (startIndex + 37) + "," + (32 * 8), lengthType, endian, 1);
		}

		public override string ToString()
		{
			return string.Format("DataType={0} InkMode={1} Name={2} Media={3}", this.DataType, this.InkMode, this.Name, this.Media);
		}
	}

	/// <summary>
	/// A job was cancelled: the reason (1 byte).
	/// </summary>
	public class CancelStart : Event
	{
		public CancelStart_Reason Reason;

		public CancelStart(Byte[] rawData, DataLengthType lengthType, EndianType endian, DataParser parser)
			: base(rawData, (ushort)EventLogListCollection.LogaAlarmTypes.CNCST, "CancelStart", lengthType, endian, parser)
		{
		}

		public override void SetValue(byte[] data, int startIndex)
		{
			this.Reason = (CancelStart_Reason)parser.GetValue<byte>(data, startIndex + "," + 8, lengthType, endian, 1);
		}

		public override string ToString()
		{
			return string.Format("Reason={0}", this.Reason);
		}
	}

	/// <summary>
	/// A servo motor failed: which one (1 byte).
	/// </summary>
	public class ServoError : Event
	{
		public ServoError_MotorCh MotorCh;

		public ServoError(Byte[] rawData, DataLengthType lengthType, EndianType endian, DataParser parser)
			: base(rawData, (ushort)EventLogListCollection.LogaAlarmTypes.SRVER, "ServoError", lengthType, endian, parser)
		{
		}

		public override void SetValue(byte[] data, int startIndex)
		{
			this.MotorCh = (ServoError_MotorCh)parser.GetValue<byte>(data, startIndex + "," + 8, lengthType, endian, 1);
		}

		public override string ToString()
		{
			return string.Format("MotorCh={0}", this.MotorCh);
		}
	}
}
