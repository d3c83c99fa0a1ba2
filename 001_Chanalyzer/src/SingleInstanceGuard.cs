using RalnoVan;
using RalnoVan.Helper;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

/// <summary>
/// Process-wide guard keyed on the executable's friendly name, so every copy launched from the same
/// file shares one mutex.
/// </summary>
internal sealed class SingleInstanceGuard : IDisposable
{
    private const int WmCopyData = 0x004A;

    /// <summary>
    /// Static, so Dispose closes the mutex created by the latest TryActivateExisting call; Dispose
    /// before that call would hit a null mutex.
    /// </summary>
    private static Mutex _mutex;
    public void Dispose()
    {
        _mutex.Close();
        Logger.Info("Application Exit", GetType().Name);
    }
    internal bool TryActivateExisting()
    {
        bool createdNew;

        // Requests initial ownership; createdNew is false when another process already holds the
        // name.
        _mutex = new Mutex(true, AppDomain.CurrentDomain.FriendlyName, out createdNew);

        if (createdNew)
        {
            // False means this process is the first copy and should start normally.
            return false;
        }

        // The process name is the friendly name without its extension, matching how Windows names
        // the process.
        var processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName));
        if (processes.Length < 2)
        {
            // This shouldn't ever actually happen but if it does, we can't 
            // bring the previous instance to the foreground
            return false;
        }

        var curPid = Process.GetCurrentProcess().Id;
        // Only the first other process is handled; the loop breaks after it.
        foreach (var proc in processes.Where(p => p.Id != curPid))
        {
            BringProcessToFront(proc);
            SendCommandLineArgs(proc);

            // Stop processing the other processes
            break;
        }

        // True even when no other process matched the filter, so the caller still treats this
        // launch as a second copy.
        return true;
    }

    private static void SendCommandLineArgs(Process process)
    {
        string commandLineArgs = Platform.GetCommandLineArgsString(Environment.GetCommandLineArgs());
        // Nothing is sent when there are no arguments; the running copy is only raised.
        if (string.IsNullOrEmpty(commandLineArgs))
        {
            return;
        }

        // Hwnd is needed for transmitting data
        IntPtr _hwnd = Process.GetCurrentProcess().MainWindowHandle;

        var sms = new NativeMethods.StringMarshalStruct();
        sms.Message = commandLineArgs;
        var smsSize = System.Runtime.InteropServices.Marshal.SizeOf(sms);
        IntPtr procHandle = process.MainWindowHandle;

        // The buffer lives only for the call; SendMessage blocks until the receiver returns, so
        // freeing it in finally afterwards is allowed.
        IntPtr ptrCds = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(smsSize);
        try
        {
            System.Runtime.InteropServices.Marshal.StructureToPtr(sms, ptrCds, false);

            // Send a message to pass these arguments to the other process.
            NativeMethods.CopyDataStruct cds = new NativeMethods.CopyDataStruct();
            // cbData is the marshaled struct size, not the string length.
            cds.cbData = smsSize;
            cds.lpData = ptrCds;
            NativeMethods.SendMessage(procHandle, WmCopyData, _hwnd, ref cds);
        }
        finally { System.Runtime.InteropServices.Marshal.FreeCoTaskMem(ptrCds); }
    }

    private static void BringProcessToFront(Process process)
    {
        // Make sure the other process is raised
        // and put in front of other windows.
        NativeMethods.ShowWindow(process.MainWindowHandle, 1 /*SW_SHOWNORMAL*/);
        NativeMethods.SetForegroundWindow(process.MainWindowHandle);
    }

}
