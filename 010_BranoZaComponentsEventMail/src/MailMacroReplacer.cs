/*
 * Replaces placeholders such as #Date in a mail entry with the values held in its properties. The
 * constructor fills Date and Time from the given moment in the current culture's short formats.
 * Device, Job, Event and Color stay null until the caller sets them, so Replace should come after
 * that. Replace passes each of the six tokens and its value to the entry's ReplaceStrings.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;

using BranoZa.Components.DeviceSetting.Event;


namespace BranoZa.Components.EventMail
{
	/// <summary>
	/// メールマクロ置換を行います。
	/// </summary>
	internal class MailMacroReplacer
	{
		public MailMacroReplacer( MailEntry entry, DateTime dateTime )
		{
			this.entry = entry;

			this.Date = dateTime.ToShortDateString();
			this.Time = dateTime.ToShortTimeString();
		}

		MailEntry entry;

		public string Date
		{
			get;
			set;
		}
		public string Time
		{
			get;
			set;
		}
		public string Device
		{
			get;
			set;
		}
		public string Job
		{
			get;
			set;
		}
		public string Event
		{
			get;
			set;
		}
		public string Color
		{
			get;
			set;
		}

		/// <summary>
		/// 置換を実行します。
		/// </summary>
		public void Replace()
		{
			// The dictionary pairs each token with its current property value, including any that
			// are still null.
			Dictionary<string, string> stringPair = new Dictionary<string, string>();
			stringPair[ "#Date" ] = this.Date;
			stringPair[ "#Time" ] = this.Time;
			stringPair[ "#Device" ] = this.Device;
			stringPair[ "#Job" ] = this.Job;
			stringPair[ "#Event" ] = this.Event;
			stringPair[ "#Color" ] = this.Color;

			foreach( var pair in stringPair ) {
				entry.ReplaceStrings( pair.Key, pair.Value );
			}

		}
	}

}
