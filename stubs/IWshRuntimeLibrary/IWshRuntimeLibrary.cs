// Stand-in for the interop assembly of the Windows Script Host object model (wshom.ocx), which the
// "start with Windows" shortcut uses. Only the members the program calls are declared, as COM
// imports of that library's interfaces and class; on a host without COM, creating the shell fails.
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    [ComImport, Guid("F935DC21-1CF0-11D0-ADB9-00C04FD58A0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshShell
    {
        [DispId(1002)]
        object CreateShortcut(string PathLink);
    }

    [ComImport, Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshShortcut
    {
        [DispId(1005)]
        string Arguments { get; set; }

        [DispId(1004)]
        string TargetPath { get; set; }

        [DispId(2001)]
        void Save();
    }

    [ComImport, Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"), ClassInterface(ClassInterfaceType.None)]
    public class WshShellClass : IWshShell
    {
        [DispId(1002)]
        public extern virtual object CreateShortcut(string PathLink);
    }
}
