/*
 * Reports whether the client app is connected and raises SyncStatusChanged when that changes.
 */
namespace Ixletro.Client.BootLoader.Core.Contracts.Communication
{
	using System;

	public interface IClientAppResolver : IDisposable
	{
		event EventHandler SyncStatusChanged;
		void Initialize();
        bool IsInSync();
	}
}
