// Stand-ins for the phone's outside plug-ins, written from the game's calls: the push notification
// types (OSNotification, OSNotificationOpenedResult), the ad manager (IAS_Manager) and the haptics
// bridge (JarLoader). The ad and haptic calls are logged to standard error, nothing more.
using System;

public class OSNotification { }

public class OSNotificationOpenedResult { }

public static class IAS_Manager
{
	public static void RefreshBanners(int bannerId, int placement) => Console.Error.WriteLine("IAS_Manager.RefreshBanners(" + bannerId + ", " + placement + ")");
}

public static class JarLoader
{
	public static void DoHapticFeedback(int strength) => Console.Error.WriteLine("JarLoader.DoHapticFeedback(" + strength + ")");
}
