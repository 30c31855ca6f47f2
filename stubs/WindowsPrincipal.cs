// Stand-in for the Windows administrator check (WindowsIdentity and WindowsPrincipal), which
// throws PlatformNotSupportedException off Windows. Compiled into the program only off Windows.
// The administrator role is answered from the real process: Environment.IsPrivilegedProcess
// (root here).
namespace System.Security.Principal;

internal sealed class WindowsIdentity : IDisposable
{
    public static WindowsIdentity GetCurrent() => new();

    public void Dispose()
    {
    }
}

internal sealed class WindowsPrincipal
{
    public WindowsPrincipal(WindowsIdentity identity)
    {
    }

    public bool IsInRole(WindowsBuiltInRole role) =>
        role == WindowsBuiltInRole.Administrator && Environment.IsPrivilegedProcess;
}
