/*
 * Shared ports, remote object names and heartbeat replies used on both sides of the communication.
 */
namespace Ixletro.Client.BootLoader.Core
{
	public static class Constants
	{
        public static class Communication
        {
            public const int ClientAppPortNumber = 9090;
            public const string ClientAppIpcObjectName = "RapidPad_ClientAppRemoteObject.rem";
            /// <summary>
            /// The client app's heartbeat reply; ClientAppResolver treats any other reply as
            /// disconnected.
            /// </summary>
            public const string ClientAppHeartbeat = "Hi";
            public const string ClientAppIpcName = "RapidPadClientApp";

            public const int PluginInstancePortNumber = 9091;
            /// <summary>
            /// Contains one {0} placeholder, to be filled with string.Format or FormatWith.
            /// </summary>
            public const string PluginInstanceIpcFormat = "RapidPad_AutoCADInstanceRemoteObject_{0}.rem";
            public const string PluginInstanceIpcName = "RapidPadAutoCADInstance";

            public const string WcfClientAppObjectName = "RapidPadServer";
            public const string WcfPluginInstanceObjectName = "PluginExecutor";

            public const string PluginInstanceWcfBasePath = "HtRp_{0}";
            public const string PluginInstanceHeartbeat = "Hello";
        }
    }
}
