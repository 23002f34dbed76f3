/*
 * Exception carrying a message; ClientLicense.FromByteArray throws it for wrongly typed data.
 */
using System;

namespace Ixletro.Core.Exceptions {
    public class InvalidLicenseException : Exception {
        public InvalidLicenseException(string message) : base(message) { }
    }
}
