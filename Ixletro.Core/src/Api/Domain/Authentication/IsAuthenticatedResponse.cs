/*
 * Response payload holding a single email string, with no base request type.
 */
namespace Ixletro.Core.Api.Domain.Authentication {
    public class IsAuthenticatedResponse {
        public string Email { get; set; }
    }
}
