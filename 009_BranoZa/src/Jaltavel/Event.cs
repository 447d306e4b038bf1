using System;


namespace Jaltavel
{
	/// <summary>
	/// Event record for a maintenance sequence, carrying one 32-bit parameter read from the start
	/// of the event payload.
	/// </summary>
	public class MaintenanceSequence : Event
	{
		public uint Parameter;

		/// <summary>
		/// Initializes a new instance of the <see cref="MaintenanceSequence"/> class.
		/// </summary>
		/// <param name="rawData">The raw data.</param>
		/// <param name="lengthType">Type of the length.</param>
		/// <param name="endian">The endian.</param>
		/// <param name="parser">The parser.</param>
		public MaintenanceSequence(Byte[] rawData, DataLengthType lengthType, EndianType endian, DataParser parser)
			: base(rawData, (ushort)EventLogListCollection.LogaAlarmTypes.MNTSQ, "MaintenanceSequence", lengthType, endian, parser)
		{
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="startIndex">Start index.</param>
		public override void SetValue(byte[] data, int startIndex)
		{
			// Offsets are in bytes from startIndex even though named bitPos; each field advances
			// it by its byte width.
			int bitPos = 0;

			this.Parameter = parser.GetValue<uint>(data, (startIndex + bitPos) + "," + (32), lengthType, endian, 1);
			// The payload holds only this 4-byte field, so the advance is left for symmetry with
			// multi-field events.
			bitPos += 4;
		}
		public override string ToString()
		{
			return string.Format("Parameter={0}", this.Parameter);
		}
	}

	/// <summary>
	/// Event record for machine condition: a signed temperature byte followed by a 32-bit
	/// parameter.
	/// </summary>
	public class MachineCondition : Event
	{
		public sbyte Temp_degC;
		public uint Parameter;

		/// <summary>
		/// Initializes a new instance of the <see cref="MachineCondition"/> class.
		/// </summary>
		/// <param name="rawData">The raw data.</param>
		/// <param name="lengthType">Type of the length.</param>
		/// <param name="endian">The endian.</param>
		/// <param name="parser">The parser.</param>
		public MachineCondition(Byte[] rawData, DataLengthType lengthType, EndianType endian, DataParser parser)
			: base(rawData, (ushort)EventLogListCollection.LogaAlarmTypes.MACHN, "MachineCondition", lengthType, endian, parser)
		{
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="startIndex">Start index.</param>
		public override void SetValue(byte[] data, int startIndex)
		{
			int bitPos = 0;

			// Read as sbyte so temperatures below zero come out negative; e.g. byte 0xF6 gives
			// -10.
			this.Temp_degC = parser.GetValue<sbyte>(data, (startIndex + bitPos) + "," + (8), lengthType, endian, 1);
			bitPos += 1;

			// The parameter starts right after the one-byte temperature, at startIndex + 1, so the
			// order of these reads sets the layout.
			this.Parameter = parser.GetValue<uint>(data, (startIndex + bitPos) + "," + (32), lengthType, endian, 1);
			bitPos += 4;
		}
		public override string ToString()
		{
			return string.Format("Temp_degC={0} Parameter={1}", this.Temp_degC, this.Parameter);
		}
	}

	/// <summary>
	/// Stands in for event ids with no decoder; its payload is kept raw and never parsed, and it
	/// prints as an empty string.
	/// </summary>
	public class UnknownEvent : Event
	{
		public UnknownEvent(byte[] rawData, ushort eventId, DataLengthType lengthType, EndianType endian, DataParser parser)
			: base(rawData, eventId, "", lengthType, endian, parser)
		{
		}

		public override void SetValue(byte[] data, int startIndex)
		{
		}
		public override string ToString()
		{
			return string.Format("{0}", "");
		}
	}

	public class EventFlag {
		
	}

}
