using System;
using System.Threading;
using Ixletro.Client.Setup.Bootstrapper.Utilities;

namespace Ixletro.Client.Setup.Bootstrapper
{
    static class Program
    {
        /// <summary>
        /// Runs the steps, printing their status and the overall progress as they change; exits
        /// non-zero with the error message when a step fails.
        /// </summary>
        static int Main()
        {
            var stepRunner = new StepRunner();
            stepRunner.StatusChanged += Console.WriteLine;
            stepRunner.ProgressChanged += (sender, args) => Console.WriteLine("{0}%", args.ProgressPercentage);
            stepRunner.Start(StepFactory.Get());

            while (!stepRunner.IsDone)
                Thread.Sleep(100);

            if (!stepRunner.HasError)
                return 0;

            Console.Error.WriteLine(stepRunner.ErrorMessage);
            return 1;
        }
    }
}
