/*
 * Runs the Revit helper executable with one switch per operation and reads back its result. The
 * helper must exit with code 0 within the timeout and print the path of a JSON file on standard
 * output. That file is deserialized into RevitProcessOutput. Every failure before deserialization
 * is logged and returns the shared Empty result, while an exception returns null.
 */
using System;
using System.Diagnostics;
using System.IO;
using Ixletro.Client.Configuration.AutoCAD.Contracts;
using Ixletro.Client.Configuration.AutoCAD.Revit;
using Ixletro.Client.Logging;
using Newtonsoft.Json;

namespace Ixletro.Client.Configuration.AutoCAD
{
	public class RevitInstallationHandler
	{
		/// <summary>
		/// 15 seconds, after which a helper that is still running is stopped.
		/// </summary>
		private static readonly int ProcessWaitTimeoutInMilliseconds = 15000;
		private readonly RevitProcessHelper _revitProcessHelper;
		private readonly ILogger<IPlugin> _logger;

		public RevitInstallationHandler(RevitProcessHelper revitProcessHelper, ILogger<IPlugin> logger)
		{
			_revitProcessHelper = revitProcessHelper;
			_logger = logger;
		}

		public RevitProcessOutput GetRevitInstances()
		{
			return GetProcessOutput(RevitParameters.GetInstances);
		}

		public RevitProcessOutput Install()
		{
			return GetProcessOutput(RevitParameters.Install);
		}

		public RevitProcessOutput Uninstall()
		{
			return GetProcessOutput(RevitParameters.Uninstall);
		}

		/// <summary>
		/// Example: GetRevitInstances passes /getinstances, and a helper that prints the path of an
		/// existing JSON file returns that file's contents. A missing executable, a timeout, a
		/// nonzero exit code, empty output or a path that does not exist all return Empty.
		/// </summary>
		private RevitProcessOutput GetProcessOutput(string arguments)
		{
			try
			{
				var filename = _revitProcessHelper.GetProcessFilename();

				if (!File.Exists(filename))
				{
					_logger.Error($"Could not locate Revit helper process, Filename: '{filename}'");
					return RevitProcessOutput.Empty;
				}

				var processInfo = new ProcessStartInfo(_revitProcessHelper.GetProcessFilename())
				{
					RedirectStandardOutput = true,
					CreateNoWindow = true,
					UseShellExecute = false,
					Arguments = arguments
				};

				// Standard output is redirected, which requires shell execute to be off; no window
				// is shown.
				using var process = new Process { StartInfo = processInfo };
				process.Start();
				if (!process.WaitForExit(ProcessWaitTimeoutInMilliseconds))
				{
					_logger.Error("Revit helper process did not exit in time and is stopped.");
					process.Kill();
					return RevitProcessOutput.Empty;
				}

				if (process.ExitCode != 0)
				{
					_logger.Error($"Revit helper process returned with non-zero exit code {process.ExitCode}.");
					return RevitProcessOutput.Empty;
				}

				// Standard output is read only after the process has exited with code 0.
				var output = process.StandardOutput.ReadToEnd();

				if (string.IsNullOrEmpty(output))
				{
					_logger.Error("StandardOutput from Revit process is empty.");
					return RevitProcessOutput.Empty;
				}

				if (!File.Exists(output))
				{
					_logger.Error($"Output was received from Revit process, but it doesn't contain a valid filename. {output}");
					return RevitProcessOutput.Empty;
				}

				var jsonString = File.ReadAllText(output);

				return JsonConvert.DeserializeObject<RevitProcessOutput>(jsonString);
			}
			catch (Exception e)
			{
				_logger.Error("Exception occured while running revit helper process.", e);
				return null;
			}
		}
	}
}
