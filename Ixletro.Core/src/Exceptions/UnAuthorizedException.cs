/*
 * Exception with no message or extra data, built only through its parameterless constructor.
 */
using System;

namespace Ixletro.Core.Exceptions {
    public class UnAuthorizedException : Exception {
        public UnAuthorizedException() { }
    }
}
