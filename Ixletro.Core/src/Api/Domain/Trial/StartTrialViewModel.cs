/*
 * Request payload holding a first name, email, password and an app flag, with two constructors.
 */
using Ixletro.Core.Api.Base;

namespace Ixletro.Core.Api.Domain.Trial {
    public class StartTrialViewModel : BaseRequest {
        /// <summary>
        /// Parameterless constructor leaves every property at its default: null strings and a false
        /// flag.
        /// </summary>
        public StartTrialViewModel() {}
        /// <summary>
        /// Sets only FirstName and Email, so Password stays null and FromApp stays false.
        /// </summary>
        public StartTrialViewModel(string firstName, string email) {
            FirstName = firstName;
            Email = email;
        }

        public string FirstName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public bool FromApp { get; set; }
    }
}
