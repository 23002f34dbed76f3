/*
 * Groups the fixed command names the plugin uses: window and help commands, CUI maintenance
 * commands and a developer command. It also holds an absolute path to a command help file.
 */
namespace Ixletro.Client.AutoCAD.Core
{
    public static class AutoCadConstants
    {
        public static class Commands
        {
            public const string GroupName = "rpToolGroup";
            public const string CommandsWindow = "rpCommands";
            public const string AboutWindow = "rpAbout";
            public const string SettingsWindow = "rpSettings";
            public const string Help = "rpHelp";
            /// <summary>
            /// A constant absolute path under one fixed install folder; it is not built from the
            /// detected AutoCAD version.
            /// </summary>
            public const string CommandHelpFilename = "C:\\Program Files\\Autodesk\\AutoCAD 2013\\Help\\augi.htm";
        }

        public static class CuiCommands
        {
            public const string Setup = "rpSetupCui";
            public const string UnRegister = "rpUnRegisterCui";
            public const string Delete = "rpDeleteCui";
            public const string Create = "rpCreateCui";
            public const string Register = "rpRegisterCui";
            public const string SetupHelpFilenames = "rpSetupHelpFilenames";
        }

        public static class DevCommands
        {
            public const string GenerateCommandList = "rpDevGenerateCommandList";
        }
    }
}
