/*
 * Groups string constants in nested static classes: an authentication scheme name, an API version
 * header name and a default profile name.
 */
namespace Ixletro.Core {
    public static class Constants {
        public static class Authentication {
            public const string Type = "Bearer";
        }

        public static class ApiHeaders {
            public const string Version = "X-MileVo-ApiVersion";
        }

        public static class ProfileNames {
            public const string DefaultProfile = "Starter Profile";
        }
    }
}
