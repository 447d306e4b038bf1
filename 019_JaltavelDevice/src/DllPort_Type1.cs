/*
 * Wraps a DLL-loaded device and reports interface type "Type1", with opening and closing
 * inherited. Both explicit disposal and finalization close the device and then unload the library.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Jaltavel.Device
{
    [Serializable]
    public partial class DllPort_Type1 : DllDevice, IDisposable
    {
        private int openCount;

        /// <summary>
        /// The handle and the Type1 instance pointer start null and openCount starts at zero; the
        /// other function pointers are not touched here.
        /// </summary>
        public unsafe DllPort_Type1(string dllName, string deviceName, string apiVersion)
        {
            this.dllName = dllName;
            name = deviceName;
            this.deviceName = deviceName;
            this.apiVersion = apiVersion;
            hHandle = null;
            pGetType1Instance = null;
            openCount = 0;
        }

        ~DllPort_Type1()
        {
            Dispose(false);
        }

        public override string InterfaceType => "Type1";

        protected override unsafe void FreeDll()
        {
            // Handle and pointers are reset only inside the loaded-handle branch, so with no
            // handle loaded the pointers keep whatever values they hold.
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
                pGetType1Instance = null;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
                DisposeUnmanaged();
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
            // Close runs while the library is still loaded, before FreeDll clears the handle and
            // function pointers.
            Close();
            FreeDll();
        }
    }
}
