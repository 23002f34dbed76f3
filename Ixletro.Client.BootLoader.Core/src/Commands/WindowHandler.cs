/*
 * Forwards requests to open the about, settings and commands windows to the client app, passing
 * the window handle from IHandleDetector. Each request first checks the resolver's sync flag. If
 * the client app is not connected, the user sees a message box and no remote call is made.
 */
namespace Ixletro.Client.BootLoader.Core.Commands
{
	using Contracts;
	using Contracts.Communication;

	public class WindowHandler : IWindowHandler
	{
		private readonly IClientAppResolver _clientAppResolver;
		private readonly IClientAppClientProxy _clientAppClientProxy;
		private readonly IHandleDetector _handleDetector;
		private readonly IUserNotificationHelper _userNotificationHelper;

		public WindowHandler(IClientAppClientProxy clientAppClientProxy, IClientAppResolver clientAppResolver, IHandleDetector handleDetector, IUserNotificationHelper userNotificationHelper)
		{
			_clientAppResolver = clientAppResolver;
			_clientAppClientProxy = clientAppClientProxy;
			_handleDetector = handleDetector;
			_userNotificationHelper = userNotificationHelper;
		}

		public void ShowAboutWindow()
		{
			if (IsReady())
				_clientAppClientProxy.ShowAboutWindow(_handleDetector.GetHandle());
		}

		public void ShowSettingsWindow()
		{
			if (IsReady())
				_clientAppClientProxy.ShowSettingsWindow(_handleDetector.GetHandle());
		}

		public void ShowCommandsWindow()
		{
			if (IsReady())
				_clientAppClientProxy.ShowCommandsWindow(_handleDetector.GetHandle());
		}

		/// <summary>
		/// Reads the flag cached by the resolver's polling thread instead of contacting the client
		/// app, so the answer can lag the real state by one poll.
		/// </summary>
		private bool IsReady()
		{
			var result = _clientAppResolver.IsInSync();

			if (!result)
				_userNotificationHelper.ShowMessageBox("RapidPad is not running.");

			return result;
		}
	}
}
