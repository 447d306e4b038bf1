/*
 * Models decoded event records. Event is the base for event types and holds the record's raw
 * bytes, id and name, plus the length rule, endianness and parser handed in by EventLogList; each
 * subclass decodes its payload in SetValue. EventLog pairs an event with its record number and a
 * time counted in seconds from a fixed base time, and renders them as one tab-separated line.
 */
using System;
using System.Linq;
using System.Text;

namespace Jaltavel
{
	public abstract class Event
	{
		protected ushort eventId;
		protected string eventName;
		protected DataParser parser = null;
		protected DataLengthType lengthType;
		protected EndianType endian;
		protected byte[] rawData;

		public Event(byte[] rawData,ushort eventId, string eventName, DataLengthType lengthType, EndianType endian, DataParser parser)
		{
			this.rawData = rawData;
			this.eventId = eventId;
			this.eventName = eventName;
			this.lengthType = lengthType;
			this.endian = endian;
			this.parser = parser;
		}

		public ushort EventId
		{
			get { return eventId; }
		
		}
		public string EventName
		{
			get { return eventName; }

		}
		public DataLengthType LengthType
		{
			get { return lengthType; }

		}
		public EndianType Endian
		{
			get { return endian; }

		}

		public byte[] RawData
		{
			get { return rawData; }
		}

		/// <summary>
		/// data is the whole log buffer and startIndex its first payload byte after the length
		/// prefix, not an index into RawData.
		/// </summary>
		public abstract void SetValue(byte[] data, int startIndex);

	}


	public class EventLog
	{
		private static readonly DateTime baseTime = new DateTime(2000,1,1);
		private uint number = 0;
		private uint time = 0;
		private Event logEvent = null;
		public EventLog(uint number, uint time, Event logEvent)
		{
			this.number = number;
			this.time = time;
			this.logEvent = logEvent;
		}

		public uint Number
		{
			get { return number; }
		}
		public uint Time
		{
			get { return time; }

		}

		public DateTime DateTime
		{
			// time is a count of seconds added to baseTime, so 60 gives one minute after the base.
			get { return baseTime.AddSeconds(time); }
		}

		public Event Event
		{
			get { return logEvent; }
		}



		/// <summary>
		/// The number is zero-padded to ten digits, the event's own ToString supplies the trailing
		/// fields, and TrimEnd drops trailing whitespace; logEvent must not be null here.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}\t",number.ToString("D10"));
			sb.AppendFormat("{0}\t",DateTime.ToString("yyyy/MM/dd HH:mm:ss"));
			sb.AppendFormat("{0}\t",logEvent.EventName);
			sb.Append(logEvent.ToString());

			return sb.ToString().TrimEnd();
		}
	}
}
