/*
 * Request payload holding a single email string, derived from the empty base request type.
 */
using Ixletro.Core.Api.Base;

namespace Ixletro.Core.Api.Domain.Authentication {
    public class ForgotPasswordClientRequest : BaseRequest {
        public string Email { get; set; }
    }
}
