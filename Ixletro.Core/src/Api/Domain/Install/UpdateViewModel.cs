/*
 * Plain data holder that pairs a version number string with a beta flag.
 */
namespace Ixletro.Core.Api.Domain.Install {
    public class UpdateViewModel {
        public string VersionNumber { get; set; }
        public bool IsBeta { get; set; }
    }
}
