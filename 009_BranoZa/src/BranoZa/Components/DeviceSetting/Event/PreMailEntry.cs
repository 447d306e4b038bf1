using System;
using Jaltavel;

namespace BranoZa.Components.DeviceSetting.Event
{
    /// <summary>
    /// Something a device did that event mail may tell of: when it happened, and on which device.
    /// </summary>
    public class PreMailEntry
    {
        public PreMailEntry(DateTime dateTime, string nickName)
        {
            DateTime = dateTime;
            NickName = nickName;
        }

        public DateTime DateTime { get; protected set; }

        public string NickName { get; protected set; }
    }

    /// <summary>
    /// A print job started (device event JobStart).
    /// </summary>
    public class JobStartMailEntry : PreMailEntry
    {
        public JobStartMailEntry(DateTime dateTime, string nickName, string jobName)
            : base(dateTime, nickName)
        {
            JobName = jobName;
        }

        public string JobName { get; protected set; }

        public override string ToString()
        {
            return string.Format("{0} JobStart: Device = {1}, Job = {2}", DateTime, NickName, JobName);
        }
    }

    /// <summary>
    /// A print job ended (device event JobDone).
    /// </summary>
    public class JobDoneMailEntry : PreMailEntry
    {
        public JobDoneMailEntry(DateTime dateTime, string nickName, string jobName)
            : base(dateTime, nickName)
        {
            JobName = jobName;
        }

        public string JobName { get; protected set; }

        public override string ToString()
        {
            return string.Format("{0} JobDone: Device = {1}, Job = {2}", DateTime, NickName, JobName);
        }
    }

    /// <summary>
    /// The device stopped on an error; a cancelled start carries its reason.
    /// </summary>
    public class EmergencyStopMailEntry : PreMailEntry
    {
        public EmergencyStopMailEntry(DateTime dateTime, string nickName, EventId eventId, CancelStart_Reason? cancelStartReason)
            : base(dateTime, nickName)
        {
            EventId = eventId;
            CancelStart_Reason = cancelStartReason;
        }

        public EventId EventId { get; protected set; }

        public CancelStart_Reason? CancelStart_Reason { get; protected set; }

        public override string ToString()
        {
            return string.Format("{0} EmergencyStop: Device = {1}, Event = {2}", DateTime, NickName, EventId);
        }
    }
}
