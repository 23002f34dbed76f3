/*
 * Supplies the service and contract types for the client app and each plugin kind, plus the
 * communication type sent when an instance registers.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts.Communication
{
	using System;
	using Client.Core.Communication;

	public interface ICommunicationSettingsFactory
	{
		Type ClientAppServiceType { get; }
		Type ClientAppContractType { get; }

		Type RevitInstanceServiceType { get; }
		Type RevitInstanceContractType { get; }

		Type AutoCadInstanceServiceType { get; }
		Type AutoCadInstanceContractType { get; }

		PluginCommunicationType CommunicationType { get; }
	}
}
