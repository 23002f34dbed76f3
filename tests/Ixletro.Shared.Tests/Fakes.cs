/*
 * Test doubles for the add-in's collaborators: the companion app's services record each forwarded
 * call as text, the command handler stores queued commands, the settings report a type tests can
 * switch, and the handle detector reports no window. Parallel test runs are turned off for the
 * whole assembly, as tests share the static service locator and static fields.
 */
using System;
using System.Collections.Generic;
using Ixletro.Client.AutoCAD.Model;
using Ixletro.Client.BootLoader.Core.Contracts;
using Ixletro.Client.BootLoader.Core.Contracts.Commands;
using Ixletro.Client.BootLoader.Core.Contracts.Communication;
using Ixletro.Client.Core.Communication;
using Ixletro.Client.Core.Contracts.BootLoader;
using Ixletro.Core.Domain;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixletro.Shared.Tests
{
    /// <summary>
    /// Plays the companion app's side: records what the remote objects forward to it.
    /// </summary>
    public class RecordingApp : IPluginServerProxy, IWindowProxy
    {
        /// <summary>
        /// Each entry is the method name followed by its arguments; IntPtr prints as its decimal
        /// value, so a handle of 42 appears as "42" in the strings the tests compare.
        /// </summary>
        public List<string> Calls { get; } = new List<string>();

        public void RegisterInstance(int portNumber, IntPtr mainWindowHandle, Guid instanceId, CommandType type, PluginCommunicationType communicationType)
            => Calls.Add($"Register {portNumber} {mainWindowHandle} {instanceId} {type} {communicationType}");

        public void UnregisterInstance(Guid instanceId) => Calls.Add($"Unregister {instanceId}");

        public void ShowSettingsWindow(IntPtr mainWindowHandle) => Calls.Add($"Settings {mainWindowHandle}");

        public void ShowAboutWindow(IntPtr mainWindowHandle) => Calls.Add($"About {mainWindowHandle}");

        public void ShowCommandsWindow(IntPtr mainWindowHandle) => Calls.Add($"Commands {mainWindowHandle}");
    }

    public class RecordingCommandHandler : ICommandHandler<AutoCadCommand>
    {
        public List<AutoCadCommand> Commands { get; } = new List<AutoCadCommand>();

        public void QueueCommand(AutoCadCommand command) => Commands.Add(command);

        public void Initialize() { }

        public void Dispose() { }
    }

    public class PluginSettings : IPluginSettingsFactory
    {
        /// <summary>
        /// Static so a test can change the type reported by every PluginSettings instance,
        /// including ones the container creates; tests that change it restore AutoCAD afterwards.
        /// </summary>
        public static CommandType CurrentType = CommandType.AutoCAD;

        public CommandType Type => CurrentType;
    }

    public class NoHandleDetector : IHandleDetector
    {
        public IntPtr GetHandle() => IntPtr.Zero;
    }
}
