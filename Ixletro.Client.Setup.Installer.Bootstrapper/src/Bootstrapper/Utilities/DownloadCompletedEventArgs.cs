/*
 * Empty event data; DownloadCompleted is raised after the file closes.
 */
using System;

namespace Ixletro.Client.Setup.Bootstrapper.Utilities
{
    public class DownloadCompletedEventArgs : EventArgs
    {
    }
}
