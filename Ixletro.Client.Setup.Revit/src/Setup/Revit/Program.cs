/*
 * Builds the container, hands the raw arguments to the shared ArgumentHelper, then runs
 * StartupService.
 */
using Autodesk.RevitAddIns;
using Ixletro.Client.Configuration.AutoCAD;
using Ixletro.Client.Core.IoC;
using Ixletro.Client.Logging;

namespace Ixletro.Client.Setup.Revit
{
    class Program
    {
        static void Main(string[] args)
        {
            ApplicationContainerInitializer.Init();

            var argumentHelper = RapidPadServiceLocator.Instance.Resolve<ArgumentHelper>();
            // Must come before Start, which reads the arguments from this same singleton.
            argumentHelper.Initialize(args);
            RapidPadServiceLocator.Instance.Resolve<StartupService>().Start();
        }
    }
}
