// Stand-in for the device's local notifications (a device plug-in, not rebuilt): keeps and prints what is
// scheduled or cancelled.
using System;
using System.Collections.Generic;

public static class LocalNotification
{
	public static readonly List<string> log = new List<string>();

	static void Keep(string entry)
	{
		log.Add(entry);
		Console.WriteLine("(notification) " + entry);
	}

	public static void SendNotification(int id, long delaySeconds, string title, string message, bool sound)
		=> Keep($"#{id} in {delaySeconds} s: {title}: {message}");

	public static void SendRepeatingNotification(int id, long delaySeconds, long repeatSeconds, string title, string message, bool sound)
		=> Keep($"#{id} in {delaySeconds} s, every {repeatSeconds} s: {title}: {message}");

	public static void CancelNotification(int id) => Keep($"#{id} cancelled");
}
