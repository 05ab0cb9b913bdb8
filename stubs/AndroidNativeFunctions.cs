// Stand-in for the Android plug-in, which runs only on a phone: the connection is this machine's
// network state, and a toast is a line on the console.
using System;
using System.Net.NetworkInformation;

public static class AndroidNativeFunctions
{
	/// <summary>Set by a test for its own run; null asks this machine.</summary>
	public static bool? connectionOverride;

	public static bool isConnectInternet()
	{
		return connectionOverride ?? NetworkInterface.GetIsNetworkAvailable();
	}

	public static void ShowToast(string text)
	{
		Console.WriteLine("[toast] " + text);
	}
}
