/*
 * Request payload pairing an email string with a password string, derived from the base request.
 */
using Ixletro.Core.Api.Base;

namespace Ixletro.Core.Api.Domain.Authentication {
    public class LoginRequest : BaseRequest {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
