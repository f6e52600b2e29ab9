/*
 * Serializable settings record with a single flag for enabling cheats.
 */
using System;

namespace Modules.App.Preloader
{
	[Serializable]
	public class AppSettings
	{
		public bool IsCheatsEnabled;
	}
}
