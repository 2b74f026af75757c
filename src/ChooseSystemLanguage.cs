/*
 * Sets Localization.language to Simplified Chinese on Awake, and holds a one-time choice of
 * language based on the system language.
 */
using UnityEngine;

public class ChooseSystemLanguage : MonoBehaviour
{
    private void Awake()
    {
		Localization.language = "简体中文";
	}

    /// <summary>
    /// 根据系统主语言，选择游戏语言
    /// </summary>
    private void SetLanguage()
    {
        // The "SetLanguageOnce" flag means the system language is checked only once; after that,
        // calls change nothing.
        if (PlayerPrefs.GetInt("SetLanguageOnce", 0) == 0)
        {
            switch (Application.systemLanguage)
            {
                // Only SystemLanguage.Chinese maps to Chinese; every other value, including
                // ChineseSimplified and ChineseTraditional, falls to English.
                case SystemLanguage.Chinese:
                    Localization.language = "简体中文";
                    PlayerPrefs.SetInt("SetLanguageOnce", 1);
                    break;

                default:
                    Localization.language = "English";
                    PlayerPrefs.SetInt("SetLanguageOnce", 1);
                    break;
            }
        }
    }


}
