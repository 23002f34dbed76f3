/*
 * Request payload holding only a machine name string.
 */
namespace Ixletro.Core.Domain.Requests {
    public class IsValidLicenseRequest {
        public string MachineName { get; set; }
    }
}
