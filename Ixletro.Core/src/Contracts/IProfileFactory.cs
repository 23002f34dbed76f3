/*
 * Contract for a source that returns a default command file profile.
 */
using Ixletro.Core.Domain.CommandFile;

namespace Ixletro.Core.Contracts {
    public interface IProfileFactory {
        LocalCommandFile GetDefaultProfile();
    }
}
