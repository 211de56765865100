// Stand-ins for the outside services: the sign-in and achievements service (UnityEngine.Social;
// nobody is signed in, so every report calls back with false), the Facebook SDK's namespace (imported,
// nothing is called) and the generated Google Play Games ids class GPGS.
using System;

namespace UnityEngine
{
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
		public static void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	// The namespace one script imports; nothing from it is used.
	interface ILocalUser { }
}

namespace Facebook.Unity
{
	// The namespace two scripts import; nothing from it is used.
	static class FB { }
}

public static class GPGS
{
	public const string achievement_intimidate = "achievement_intimidate";
	public const string achievement_breach = "achievement_breach";
	public const string achievement_death_surprise = "achievement_death_surprise";
	public const string achievement_fainted = "achievement_fainted";
	public const string achievement_lightbearer = "achievement_lightbearer";
	public const string achievement_death_heal = "achievement_death_heal";
}
