// Stand-in for the analytics service's plug-in: the service isn't here, so each milestone is
// written out with its player id and name.
using System;

namespace PlaynomicsPlugin
{
	public class PlaynomicsInternal
	{
		public static readonly PlaynomicsInternal instance = new PlaynomicsInternal ();

		public void milestone (long playerId, string name)
		{
			Console.WriteLine ("Milestone: " + playerId + " " + name);
		}
	}
}
