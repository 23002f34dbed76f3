/*
 * Provides one temporary setup directory per process: the first TempPath read builds a GUID-named
 * folder under the user temp path and creates it on disk, and later reads return that same cached
 * path.
 */
using System;
using System.IO;

namespace Ixletro.Client.Setup.Bootstrapper.Utilities
{
    public class BootstrapInstanceHelper
    {
        private static string _tempPath;

        public static string TempPath
        {
            get
            {
                if (_tempPath == null)
                {
                    _tempPath = Path.Combine(
                        Path.GetTempPath(),
                        "RapidPad", "Setup", Guid.NewGuid().ToString());

                    Directory.CreateDirectory(_tempPath);
                }

                return _tempPath;
            }
        }
    }
}
