/*
 * Holds a token string plus the fixed file name it is stored under.
 */
namespace Ixletro.Core.Domain {
    public class AccessTokenFile {
        public const string AccessTokenFilename = "AccessToken.json";
        public string Token { get; set; }
    }
}
