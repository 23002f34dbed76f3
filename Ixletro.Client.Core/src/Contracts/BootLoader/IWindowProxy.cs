namespace Ixletro.Client.Core.Contracts.BootLoader
{
    using System;

    /// <summary>
    /// The companion app's windows, shown over the host window whose handle is given.
    /// </summary>
    public interface IWindowProxy
    {
        void ShowSettingsWindow(IntPtr mainWindowHandle);
        void ShowAboutWindow(IntPtr mainWindowHandle);
        void ShowCommandsWindow(IntPtr mainWindowHandle);
    }
}
