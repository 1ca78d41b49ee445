/*
 * Checks that a language saved in PlayerPrefs is loaded on the first engine tick and raises the
 * change event once, that a later change raises it again and is saved, and that with nothing saved
 * the device language is adopted.
 */
using Localization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LocalizationTests : Fresh
    {
        [Fact]
        public void SavedLanguageIsReadAndAChangeTakesEffect()
        {
            // Written before the singleton is first fetched, so the saved value is what the
            // manager starts from.
            PlayerPrefs.SetInt("Language", (int)LanguageSetting.Vietnamese);
            LocalizationManager manager = TSingleton<LocalizationManager>.Instance;
            int changes = 0;
            manager.OnLanguageSettingChangeEvent += () => changes++;
            Engine.Tick();

            Assert.True(manager.GetIsReady());
            string vietnamese = manager.GetLocalizedValue(LocalizationKey.btn_claim);
            // The Vietnamese text must differ from the English "Claim", so a silent fallback to
            // English would fail here.
            Assert.NotEqual("Claim", vietnamese);
            Assert.Equal(1, changes);

            manager.ChangeLaguage(LanguageSetting.English);

            Assert.Equal(2, changes);
            Assert.Equal((int)LanguageSetting.English, PlayerPrefs.GetInt("Language"));
            Assert.Equal("Claim", manager.GetLocalizedValue(LocalizationKey.btn_claim));
            // Format keys take arguments: 7 is placed into the English template to give "Level 7".
            Assert.Equal("Level 7", manager.GetLocalizedValue(LocalizationKey.title_level_with_value, 7));
        }

        [Fact]
        public void FirstLaunchTakesTheDeviceLanguageAndUnknownKeysGiveThePlaceholder()
        {
            Application.systemLanguage = SystemLanguage.French;
            try
            {
                LocalizationManager manager = TSingleton<LocalizationManager>.Instance;
                Engine.Tick();

                Assert.Equal((int)LanguageSetting.French, PlayerPrefs.GetInt("Language"));
                Assert.Equal("Localized text not found", manager.GetLocalizedValue("no_such_key"));
            }
            finally
            {
                // Restored in finally because systemLanguage is static and the other tests expect
                // English.
                Application.systemLanguage = SystemLanguage.English;
            }
        }
    }
}
