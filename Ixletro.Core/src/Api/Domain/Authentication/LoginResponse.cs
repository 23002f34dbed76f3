/*
 * Response payload that carries a single token string and nothing else.
 */
namespace Ixletro.Core.Api.Domain.Authentication {
    public class LoginResponse {
        public string Token { get; set; }
    }
}
