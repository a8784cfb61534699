// Part of the stand-in of the Unity engine.
using System;
using System.Net;

namespace UnityEngine
{
	public static class Security
	{
		// The socket policy can be fetched only from this machine.
		public static bool PrefetchSocketPolicy(string ip, int atPort, int timeout)
		{
			IPAddress address;
			if (ip == "localhost")
				return true;
			return IPAddress.TryParse(ip, out address) && IPAddress.IsLoopback(address);
		}
	}

	public static class SystemInfo
	{
		public static int processorCount
		{
			get { return Environment.ProcessorCount; }
		}

		public static string deviceModel
		{
			get { return Environment.MachineName; }
		}
	}
}
