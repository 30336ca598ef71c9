// Stand-in for UnityEngine's SystemInfo (the engine is not here): this machine, as a PC.
using System;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		public static string deviceModel
		{
			get { return "PC"; }
		}

		public static string operatingSystem
		{
			get { return Environment.OSVersion.ToString(); }
		}
	}
}
