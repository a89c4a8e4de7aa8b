/*
 * Chooses the UI language when the component is enabled. It writes the enum name into
 * Localization.language and the same choice into the static language field for other code to read.
 * The system language decides most cases. For Traditional Chinese, Indonesian and unlisted
 * languages, the Android device locale string, fetched through a Java class, can switch the choice
 * to Simplified Chinese or Malaysia.
 */
using UnityEngine;

public class LocalizationController : MonoBehaviour {

	/// <summary>
	/// Static, and English until OnEnable runs.
	/// </summary>
	public static Language language = Language.English;
	
	public static string _Native_getDeviceLanguage()
	{
		string language = string.Empty;

		// Calls the Java class's static getDefaultLanguage through the Android bridge; the using
		// block disposes the Java class reference afterwards.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.test.test.DeviceLanguage"))
		{
			language = jc.CallStatic<string>("getDefaultLanguage");
		}

		return language;
	}

	
	public enum Language
	{
		English,
		Chinese_T,
		Chinese_S,
        Korean,
        Japanese,
        Vietnam,
		Malaysia,
		Indonesia
	}

    string languageIOS;
    string languageAndroid;
    //Japanese, Korean, Vietnam|BahasaIndonesia und BahasaMalaysia
    //Default: en, 繁體中文, 简体中文, 한국어, 日本語 , Tiếng Việt, Bahasa Indonesia, Bahasa Melayu
    void OnEnable ()
    {
        switch(Application.systemLanguage)
        {
            case SystemLanguage.English:
                Localization.language= Language.English.ToString();
                language = Language.English;
                break;
            case SystemLanguage.ChineseTraditional:
                Localization.language = Language.Chinese_T.ToString();
                language = Language.Chinese_T;
                
                languageAndroid = _Native_getDeviceLanguage();
                
                // A locale beginning with zh_CN switches to Simplified; any other locale keeps
                // Traditional.
                if(languageAndroid.StartsWith("zh_CN"))
                {
                    Localization.language = Language.Chinese_S.ToString();
                    language = Language.Chinese_S;
                }
                break;
            case SystemLanguage.Korean:
                Localization.language = Language.Korean.ToString();
                language = Language.Korean;
                break;
            case SystemLanguage.Japanese:
                Localization.language = Language.Japanese.ToString();
                language = Language.Japanese;
                break;
            case SystemLanguage.Vietnamese:
                Localization.language = Language.Vietnam.ToString();
                language = Language.Vietnam;
                break;
            case SystemLanguage.Indonesian:
                Localization.language = Language.Indonesia.ToString();
                language = Language.Indonesia;
            
                languageAndroid = _Native_getDeviceLanguage();
                
                // An Indonesian system language whose locale begins with ms is treated as
                // Malaysia.
                if(languageAndroid.StartsWith("ms"))
                {
                    Localization.language = Language.Malaysia.ToString();
                    language = Language.Malaysia;
                }
                
                break;
            default:
                // Unlisted languages fall back to English unless the locale begins with ms.
                Localization.language = Language.English.ToString();
                language = Language.English;
                
                languageAndroid = _Native_getDeviceLanguage();
                
                if(languageAndroid.StartsWith("ms"))
                {
                    Localization.language = Language.Malaysia.ToString();
                    language = Language.Malaysia;
                }
                break;
        }
    }
    //----------------------------------
    public Language debugSelect;
    /// <summary>
    /// Inspector menu entry. Despite its label, it applies whatever debugSelect holds, and only to
    /// Localization.language, leaving the static language field as it is.
    /// </summary>
    [ContextMenu("Chinese_T")]
    void LocalizeChineseT()
    {
        Localization.language = debugSelect.ToString();
    }
}
