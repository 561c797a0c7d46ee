/*
 * Holds the build number passed in at construction and reports the platform type as "android".
 */
using FennoVex.Core.AL.Abstraction;
using System;

namespace FennoVex.Droid.Providers
{
	public class BuildVersionProvider : IBuildVersionProvider
	{
		public BuildVersionProvider(string version)
		{
			BuildNumber = version;
			Type = "android";
		}

		public string BuildNumber { get; set; }

		public string Type { get; set; }
	}
}
