/*
 * Builds and keeps an InitializationState from a plugin list. It joins the display names of
 * supported plugins with ", " and records whether any plugin is installed. Get returns null until
 * Set has run, and each Set call replaces the previous state.
 */
using System.Collections.Generic;
using Ixletro.Client.Configuration.AutoCAD.Contracts;

namespace Ixletro.Client.Setup.Installer.Bootstrapper.Runtime.Initialization
{
    public class InitializationStateHelper
    {
        private InitializationState _state;

        public void Set(IList<IPlugin> plugins)
        {
            var supportedPluginNames = new List<string>();
            var anyPluginsAlreadyInstalled = false;

            foreach (var plugin in plugins)
            {
                if (plugin.Supported)
                    supportedPluginNames.Add(plugin.DisplayName);

                // The flag only goes from false to true, so one installed plugin is enough; with
                // an empty list it stays false and the names string is empty.
                if (!anyPluginsAlreadyInstalled && plugin.Installed)
                    anyPluginsAlreadyInstalled = true;
            }

            var supportedNames = new string[supportedPluginNames.Count];
            for (var x = 0; x < supportedNames.Length; x++)
                supportedNames[x] = supportedPluginNames[x];

            _state = new InitializationState(anyPluginsAlreadyInstalled, string.Join(", ", supportedNames));
        }

        public InitializationState Get()
        {
            return _state;
        }
    }
}
