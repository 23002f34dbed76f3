/*
 * Builds the fixed step sequence for StepRunner, with unpacking first and the setup executor
 * second, because the list order is the run order.
 */
using System.Collections.Generic;
using Ixletro.Client.Setup.Bootstrapper.BootstrapSteps;
using Ixletro.Client.Setup.Bootstrapper.Contracts;

namespace Ixletro.Client.Setup.Bootstrapper
{
    public class StepFactory
    {
        public static IList<IStep> Get()
        {
            return new List<IStep>
            {
                new UnpackageResourceStep(),
                new SetupExecutorStep()
            };
        }
    }
}
