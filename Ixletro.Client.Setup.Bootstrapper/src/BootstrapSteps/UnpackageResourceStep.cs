/*
 * Extracts every embedded manifest resource whose name contains ".bootstrap" into the shared
 * temporary setup directory, reporting status, per-file progress and a final 100 through the
 * BaseStep helpers. Any exception becomes an error event and a false result, and that false result
 * makes StepRunner stop the sequence.
 */
using System;
using System.IO;
using System.Reflection;
using Ixletro.Client.Setup.Bootstrapper.Contracts;
using Ixletro.Client.Setup.Bootstrapper.Utilities;

namespace Ixletro.Client.Setup.Bootstrapper.BootstrapSteps
{
    public class UnpackageResourceStep : BaseStep
    {
        public override bool Run()
        {
            try
            {
                UpdateStatus("Unpackaging setup files...");

                var assembly = Assembly.GetExecutingAssembly();
                var resources = assembly.GetManifestResourceNames();

                var currentIndex = 0;
                var setupDirectory = BootstrapInstanceHelper.TempPath;

                foreach (var resource in resources)
                {
                    if (resource.Contains(".bootstrap"))
                    {
                        using var stream = assembly.GetManifestResourceStream(resource);
                        if (stream != null)
                        {
                            // Dropping the last extension turns "App.setup.exe.bootstrap" into
                            // "App.setup.exe", and File.Create overwrites any file already at that
                            // path.
                            var filename = Path.Combine(setupDirectory, Path.GetFileNameWithoutExtension(resource));

                            using (var fileStream = File.Create(filename))
                            {
                                int b;
                                while ((b = stream.ReadByte()) != -1)
                                {
                                    fileStream.WriteByte((byte)b);
                                }
                            }

                            currentIndex++;

                            // The integer math divides by the count of all resources, matched or
                            // not: with 3 resources each file adds 33, so two extracted files
                            // report 33 and 66 before the closing 100.
                            var percentage = (100 / resources.Length) * currentIndex;
                            UpdateProgress(percentage);
                        }
                    }
                }

                UpdateProgress(100);

                return true;
            }
            catch (Exception exception)
            {
                FireErrorEvent(string.Format("An error occured while trying to unpackage setup files. Exception type of {0}", exception.GetType()));

                return false;
            }
        }
    }
}
