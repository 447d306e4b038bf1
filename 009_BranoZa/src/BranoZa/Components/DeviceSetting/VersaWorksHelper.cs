/*
 * Checks whether VersaWorks is running by trying to open the named mutex "WelsalioVersaWorks".
 * Finding the mutex, or being denied access to it, counts as running; only a missing mutex returns
 * false.
 */
using System;
using System.Threading;

namespace BranoZa.Components.DeviceSetting
{
    public static class VersaWorksHelper
    {
        /// <summary>
        /// VersaWorks が起動しているかどうか調べます。
        /// </summary>
        public static bool IsVersaWorksExecuting
        {
            get
            {
                try
                {
                    // The handle is only probed, so it is disposed at once.
                    using (Mutex.OpenExisting("WelsalioVersaWorks"))
                    {
                        return true;
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    return true;
                }
                catch (WaitHandleCannotBeOpenedException)
                {
                    return false;
                }
            }
        }
    }
}
