/*
 * Serializable license record holding an optional end date, a purchase date, a trial flag and a
 * machine name. GetLicenseData writes the whole object to bytes with BinaryFormatter, and
 * FromByteArray reads such bytes back into a ClientLicense.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Ixletro.Core.Exceptions;

namespace Ixletro.Core.Domain {
    [Serializable]
    public class ClientLicense {
        public DateTimeOffset? EndDate { get; set; }
        public DateTimeOffset PurchaseDate { get; set; }
        public bool IsTrial { get; set; }
        public string MachineName { get; set; }

        public byte[] GetLicenseData() {
            using (var ms = new MemoryStream()) {
                var formatter = new BinaryFormatter();
                formatter.Serialize(ms, this);
                // GetBuffer returns the stream's underlying buffer, whose length can exceed the
                // number of bytes written.
                return ms.GetBuffer();
            }
        }

        public static ClientLicense FromByteArray(byte[] bytes) {
            using (var stream = new MemoryStream(bytes)) {
                BinaryFormatter bf = new BinaryFormatter();
                var result = bf.Deserialize(stream);
                // Any other deserialized type, or a null result, falls through to the exception
                // below.
                if (result is ClientLicense) return (ClientLicense) result;

                throw new InvalidLicenseException("Invalid license object.");
            }
        }
    }
}
