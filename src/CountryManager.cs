/*
 * Fixes the interface language to Korean at startup. Text components are filled from
 * SmartLocalization keys, and formatted strings swap a placeholder for an integer.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class CountryManager : Singleton<CountryManager>
{
    public void InitCountryManager()
    {
        LanguageManager.Instance.ChangeLanguage("ko");
    }


    public static void SetTextValue(string key, Text text)
    {
        text.text = LanguageManager.Instance.GetTextValue(key);
    }

    public static void SetFormatedTextValue(string key, int value, Text text)
    {
        text.text = GetFormatedTextValue(key, value);
    }

    public static string GetFormatedTextValue(string key, int value)
    {
        // Every "XX" in the looked-up string is replaced. For example, "XX coins" with 50 becomes
        // "50 coins".
        return LanguageManager.Instance.GetTextValue(key).Replace("XX", value.ToString());
    }
}
