/*
 * Writes messages as comments to the Revit journal through the application obtained from
 * ApplicationFactory. Any failure is logged with the message text and not rethrown, including a
 * call made before ApplicationFactory is initialized.
 */
using System;
using Autodesk.Revit.UI;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.Extensions;
using Ixletro.Client.Logging;

namespace Ixletro.Client.BootLoader.Revit
{
    public class MessageWriter : IMessageWriter
    {
        private readonly ILogger _logger;
        private readonly ApplicationFactory _applicationFactory;

        public MessageWriter(ILogger logger, ApplicationFactory applicationFactory)
        {
            _logger = logger;
            _applicationFactory = applicationFactory;
        }

        public void WriteMessage(string message)
        {
            try
            {
                // The second argument asks Revit to time-stamp the journal comment.
                _applicationFactory.GetUiApplication().Application.WriteJournalComment(message, true);
            }
            catch (Exception ex)
            {
                _logger.Error(string.Format("Could not write message to journal, '{0}'", message),ex);
            }
        }
    }
}
