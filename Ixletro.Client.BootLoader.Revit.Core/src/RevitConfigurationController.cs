/*
 * Provides the Revit IConfigurationController, whose Initialize does nothing.
 */
using Ixletro.Client.BootLoader.Core.Contracts;

namespace Ixletro.Client.BootLoader.Revit.Core {

    public class RevitConfigurationController: IConfigurationController {

        public void Initialize() {
        }

    }

}
