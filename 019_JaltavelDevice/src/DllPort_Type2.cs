/*
 * Wraps a DLL-loaded device and reports interface type "Type2". Open routes through OpenPrinterW
 * with the stored device name, firmware version queries throw NotSupportedException, and printer
 * enumeration yields an empty array. Every disposal, explicit or by finalizer, closes the device
 * and frees the library.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jaltavel.Device
{
    [Serializable]
    public partial class DllPort_Type2 : DllDevice, IDisposable
    {
        private int openCount;

        /// <summary>
        /// Unlike the Type0 and Type1 constructors, this one clears every function pointer as well
        /// as the handle, so all start null before any open.
        /// </summary>
        public unsafe DllPort_Type2(string dllName, string deviceName, string apiVersion)
        {
            this.dllName = dllName;
            name = deviceName;
            this.deviceName = deviceName;
            this.apiVersion = apiVersion;
            hHandle = null;
            pGetType2Instance = null;
            openCount = 0;
            pGetAPIVersion = null;
            pOpen = null;
            pClose = null;
            pGetStatus = null;
            pGetFirmwareVersion = null;
        }

        ~DllPort_Type2()
        {
            Dispose(false);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Open()
        {
            // Open takes no name of its own and reuses the stored deviceName.
            return OpenPrinterW(deviceName);
        }

        public override string GetFirmwareVersion()
        {
            throw new NotSupportedException();
        }

        public override string InterfaceType => "Type2";

        public override string[] EnumPrinter()
        {
            // An empty array rather than null, so callers can iterate the result without a null
            // check.
            return new System.Collections.Generic.List<string>().ToArray();
        }

        protected override unsafe void FreeDll()
        {
            // Pointers are reset only when a handle was loaded; calling again after a free skips
            // the whole block.
            HINSTANCE__* ptr = hHandle;
            if (ptr != (HINSTANCE__*)(void*)0)
            {
                Module1.FreeLibrary(ptr);
                hHandle = null;
                pGetAPIVersion = null;
                pOpen = null;
                pClose = null;
                pGetStatus = null;
                pGetFirmwareVersion = null;
                pGetType2Instance = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            // DisposeUnmanaged runs on both paths, so the finalizer also unloads the library.
            DisposeUnmanaged();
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
            FreeDll();
        }
    }
}
