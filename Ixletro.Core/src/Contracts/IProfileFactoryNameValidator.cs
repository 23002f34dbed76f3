/*
 * Contract that takes a profile name and returns a string result.
 */
namespace Ixletro.Core.Contracts {
    public interface IProfileFactoryNameValidator {
        string ValidateName(string profileName);
    }
}
