namespace Localization
{
    /// <summary>
    /// The languages offered, in the order of LocalizationManager.languageName; the name of each
    /// value is the language file loaded from Resources.
    /// </summary>
    public enum LanguageSetting
    {
        English,
        Indonesian,
        Portuguese,
        Japanese,
        Chinese,
        Spanish,
        Russian,
        Korean,
        Italian,
        German,
        French,
        Vietnamese,
        Thai,
        Turkish,
    }
}
