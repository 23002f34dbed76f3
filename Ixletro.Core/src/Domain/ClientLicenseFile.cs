/*
 * Holds a license string alongside a signature string, both settable.
 */
namespace Ixletro.Core.Domain {
    public class ClientLicenseFile {
        public string License { get; set; }
        public string Signature { get; set; }
    }
}
