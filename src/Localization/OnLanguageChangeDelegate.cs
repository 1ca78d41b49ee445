/*
 * Declares a callback type taking no arguments and returning nothing.
 */
namespace Localization
{
    public delegate void OnLanguageChangeDelegate();
}
