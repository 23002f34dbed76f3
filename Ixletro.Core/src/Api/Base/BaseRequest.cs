/*
 * Empty base class that the request payload types derive from; it declares no members.
 */
namespace Ixletro.Core.Api.Base {
    public class BaseRequest {
    }
}
