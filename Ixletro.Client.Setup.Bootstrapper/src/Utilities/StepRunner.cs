/*
 * Runs a list of steps in order on one background thread and merges their events into runner-level
 * status and overall progress. Callers subscribe, call Start once, then poll IsDone, HasError and
 * ErrorMessage. Step events and the runner's own events are raised on the worker thread, not on
 * the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Ixletro.Client.Setup.Bootstrapper.Contracts;

namespace Ixletro.Client.Setup.Bootstrapper.Utilities
{
    public class StepRunner
    {
        public event ProgressChangedEventHandler ProgressChanged;
        public event StatusChangedEventHandler StatusChanged;

        private int _overallStep;
        private int _percentageStep;

        private readonly Thread _thread;

        private IList<IStep> _steps;

        public bool IsDone
        {
            get;
            private set;
        }

        public bool HasError
        {
            get;
            private set;
        }

        public string ErrorMessage
        {
            get;
            private set;
        }

        public StepRunner()
        {
            _thread = new Thread(RunSteps);
            _thread.IsBackground = true;
        }

        public void Start(IList<IStep> steps)
        {
            _steps = steps;
            // Each step gets an equal integer slice, so 2 steps give 50 each. An empty list throws
            // DivideByZeroException here, before the thread starts.
            _percentageStep = 100 / _steps.Count;
            _overallStep = 0;

            foreach (var step in _steps)
            {
                step.ProgressChangedEvent += StepOnProgressChangedEvent;
                step.ErrorOccurredEvent += StepOnErrorOccurredEvent;
                step.StatusChanged += StepOnStatusChanged;
            }

            // The thread is created in the constructor, so a second Start call throws
            // ThreadStateException.
            _thread.Start();
        }

        private void StepOnStatusChanged(string message)
        {
            if (StatusChanged != null)
                StatusChanged(message);
        }

        private void StepOnErrorOccurredEvent(object sender, ErrorEventArgs errorEventArgs)
        {
            HasError = true;
            ErrorMessage = errorEventArgs.GetException().Message;
        }

        private void RunSteps()
        {
            IsDone = false;

            try
            {
                foreach (var step in _steps)
                {
                    var success = step.Run();
                    // A false result ends the sequence. The step is expected to have raised its
                    // error event already, which sets HasError.
                    if (!success)
                        break;

                    _overallStep++;
                }
            }
            catch (Exception exception)
            {
                HasError = true;
                ErrorMessage = string.Format("An unhandled exception while preparing to install RapidPad. Exception type {0}", exception.GetType());
            }

            IsDone = true;
        }

        private void StepOnProgressChangedEvent(object sender, ProgressChangedEventArgs progressChangedEventArgs)
        {
            // Scales a step's own percentage into its slice and adds the finished slices: with 2
            // steps, a report of 66 from the second step gives 33 + 50 = 83.
            double percentage = (progressChangedEventArgs.ProgressPercentage / 100.0 * _percentageStep) + (_percentageStep * _overallStep);

            if (ProgressChanged != null)
                ProgressChanged(sender, new ProgressChangedEventArgs((int)percentage, null));
        }
    }
}
