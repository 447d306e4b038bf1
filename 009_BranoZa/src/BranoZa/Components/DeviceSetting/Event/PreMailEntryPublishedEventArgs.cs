/*
 * Carries a combined device info and an array of pre-mail entries as an event payload; the
 * constructor sets both once.
 */
using System;

namespace BranoZa.Components.DeviceSetting.Event
{
    public class PreMailEntryPublishedEventArgs : EventArgs
    {
        public CombinedDeviceInfo CombinedDeviceInfo { get; private set; }
        public PreMailEntry[] PreMailEntryList { get; private set; }
        public PreMailEntryPublishedEventArgs(CombinedDeviceInfo info, PreMailEntry[] entryList)
        {
            CombinedDeviceInfo = info;
            PreMailEntryList = entryList;
        }
    }
}
