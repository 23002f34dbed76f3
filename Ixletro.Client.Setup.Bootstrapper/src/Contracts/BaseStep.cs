/*
 * Base class for bootstrap steps: subclasses implement Run and report through protected helpers.
 * These helpers raise the IStep events only when a handler is attached, so a step behaves the same
 * with or without listeners.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace Ixletro.Client.Setup.Bootstrapper.Contracts
{
    public abstract class BaseStep : IStep
    {
        public event ProgressChangedEventHandler ProgressChangedEvent;
        public event ErrorEventHandler ErrorOccurredEvent;
        public event StatusChangedEventHandler StatusChanged;

        public abstract bool Run();

        protected void UpdateProgress(int value)
        {
            if (ProgressChangedEvent != null)
                ProgressChangedEvent(this, new ProgressChangedEventArgs(value, null));
        }

        protected void FireErrorEvent(string message)
        {
            // The message is wrapped in a new Exception, and StepRunner reads it back through
            // GetException().Message.
            if (ErrorOccurredEvent != null)
                ErrorOccurredEvent(this, new ErrorEventArgs(new Exception(message)));
        }

        protected void UpdateStatus(string message)
        {
            if (StatusChanged != null)
                StatusChanged(message);
        }
    }
}
