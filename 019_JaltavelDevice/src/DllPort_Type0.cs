/*
 * Wraps a device reached through a dynamically loaded DLL and reports interface type "Type0", with
 * opening and closing inherited. The constructor records the DLL name, device name and API version
 * and leaves the library handle and function pointers empty. The status, setting, event and
 * printer-enumeration queries give back no data, and IsConnected reports false. Explicit disposal
 * closes the device and frees the library, while the finalizer path only closes it.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace Jaltavel.Device
{
    public partial class DllPort_Type0 : DllDevice, IDisposable
    {
        /// <summary>
        /// name and deviceName both start as deviceName; OpenPrinterW later changes only
        /// deviceName, so name keeps the construction value.
        /// </summary>
        public unsafe DllPort_Type0(string dllName, string deviceName, string apiVersion)
        {
            this.dllName = dllName;
            name = deviceName;
            this.deviceName = deviceName;
            this.apiVersion = apiVersion;
            hHandle = null;
            pGetType0Instance = null;
        }

        ~DllPort_Type0()
        {
            Dispose(false);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool OpenPrinterW(string printername)
        {
            // The new printer name is kept even if Open then fails.
            deviceName = printername;
            return Open();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool ReOpen()
        {
            // Open is tried only after a successful Close; if Close fails, false is returned and
            // the device is not reopened.
            if (Close())
            {
                Thread.Sleep(0);
                return Open();
            }
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsConnected()
        {
            return false;
        }

        public override string InterfaceType => "Type0";

        public override string GetSummary()
        {
            return null;
        }

        public override long GetLastMachineEventNumber()
        {
            return -1L;
        }

        public override byte[] GetMachineEvent(uint start, uint end)
        {
            return null;
        }

        public override byte[] GetSystemStatus()
        {
            return null;
        }

        public override byte[] GetServiceStatus()
        {
            return null;
        }

        public override byte[] GetRealTimeStatus()
        {
            return null;
        }

        public override byte[] GetUserSetting()
        {
            return null;
        }

        public override byte[] GetSystemSetting()
        {
            return null;
        }

        public override string[] EnumPrinter()
        {
            return null;
        }

        protected override unsafe void FreeDll()
        {
            // FreeLibrary is called only for a loaded handle, but the handle and all function
            // pointers are cleared regardless, so a repeated call skips the free.
            HINSTANCE__* ptr = hHandle;
            if (ptr != (HINSTANCE__*)(void*)0)
            {
                Module1.FreeLibrary(ptr);
            }
            hHandle = null;
            pGetAPIVersion = null;
            pOpen = null;
            pClose = null;
            pGetStatus = null;
            pGetFirmwareVersion = null;
            pGetType0Instance = null;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only explicit disposal reaches FreeDll; the finalizer path closes the device but
            // leaves the library loaded.
            if (disposing)
            {
                DisposeManaged();
                DisposeUnmanaged();
                FreeDll();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void DisposeManaged()
        {
        }

        private void DisposeUnmanaged()
        {
            Close();
        }
    }
}
