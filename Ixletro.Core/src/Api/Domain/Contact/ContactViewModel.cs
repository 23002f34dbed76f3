/*
 * Request payload with name, comment and email strings, derived from the empty base request type.
 */
using Ixletro.Core.Api.Base;

namespace Ixletro.Core.Api.Domain.Contact {
    public class ContactViewModel : BaseRequest {
        public string Name { get; set; }
        public string Comment { get; set; }
        public string Email { get; set; }
    }
}
