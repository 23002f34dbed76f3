/*
 * Two string codes, one for too many machines and one for no license.
 */
namespace Ixletro.Core.Domain {
    public static class ClientLicenseCodes {
        public const string TooManyMachines = "TooManyMachines";
        public const string NoLicense = "NoLicense";
    }
}
