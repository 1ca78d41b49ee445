// Stand-in for the Google Play Instant plugin (GooglePlayInstant.InstallLauncher): the game was not
// installed from an instant app here, so there is no install intent and no extra to read.
namespace GooglePlayInstant
{
    public static class InstallLauncher
    {
        public static string GetPostInstallIntentStringExtra(string name) { return null; }
    }
}
