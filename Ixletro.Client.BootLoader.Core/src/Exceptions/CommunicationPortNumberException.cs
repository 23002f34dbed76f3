/*
 * Adds nothing to Exception; only its type identifies the failure.
 */
namespace Ixletro.Client.BootLoader.Core.Exceptions
{
    using System;

    public class CommunicationPortNumberException : Exception
    {
    }
}
