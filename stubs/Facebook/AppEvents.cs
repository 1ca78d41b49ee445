// Stand-in for the Facebook SDK's app event names (Facebook.Unity.AppEventName,
// AppEventParameterName): the standard event and parameter names, as strings.
namespace Facebook.Unity
{
    public static class AppEventName
    {
        public const string AchievedLevel = "fb_mobile_level_achieved";
        public const string AchievementUnlocked = "fb_mobile_achievement_unlocked";
    }

    public static class AppEventParameterName
    {
        public const string ContentID = "fb_content_id";
        public const string Description = "fb_description";
    }
}
