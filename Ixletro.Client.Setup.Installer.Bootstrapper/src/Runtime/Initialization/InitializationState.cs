namespace Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Initialization
{
    /// <summary>
    /// Holds the plugin survey produced by InitializationStateHelper.Set.
    /// </summary>
    public class InitializationState
    {
        public InitializationState(bool anyPluginsAlreadyInstalled, string supportedAutodeskApps)
        {
            AnyPluginsAlreadyInstalled = anyPluginsAlreadyInstalled;
            SupportedAutodeskApps = supportedAutodeskApps;
        }

        /// <summary>
        /// RapidPad is already installed for at least one application.
        /// This means that this is an update installation.
        /// </summary>
        public bool AnyPluginsAlreadyInstalled { get; set; }

        /// <summary>
        /// Supported plugin display names joined with ", ", such as "A, B"; empty when none are
        /// supported.
        /// </summary>
        public string SupportedAutodeskApps { get; set; }
    }
}
