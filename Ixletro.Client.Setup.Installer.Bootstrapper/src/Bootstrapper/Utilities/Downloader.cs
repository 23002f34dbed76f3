using System;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace Ixletro.Client.Setup.Bootstrapper.Utilities
{
    /// <summary>
    /// Downloads a file on the calling thread, raising ProgressChanged as the percentage grows and
    /// DownloadCompleted once the file is written and closed. Failures are thrown to the caller.
    /// </summary>
    public class Downloader
    {
        public event ProgressChangedEventHandler ProgressChanged;
        public event EventHandler<DownloadCompletedEventArgs> DownloadCompleted;

        public void Download(string url, string filename)
        {
            using (var response = WebRequest.Create(url).GetResponse())
            using (var source = response.GetResponseStream())
            using (var target = File.Create(filename))
            {
                var buffer = new byte[81920];
                long received = 0;
                var reported = -1;
                int read;
                while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    target.Write(buffer, 0, read);
                    received += read;

                    // Without a length the percentage is unknown and only completion is reported.
                    if (response.ContentLength <= 0)
                        continue;

                    var percentage = (int) (received * 100 / response.ContentLength);
                    if (percentage != reported && ProgressChanged != null)
                        ProgressChanged(this, new ProgressChangedEventArgs(percentage, null));
                    reported = percentage;
                }
            }

            if (DownloadCompleted != null)
                DownloadCompleted(this, new DownloadCompletedEventArgs());
        }
    }
}
