/*
 * Sets font size and spacing on the UILabel of the same object according to the device language.
 * Start copies the inspector list into a dictionary keyed by id, then LocalizationSpacing turns
 * the system language into a LabelLang name and applies that entry. For Traditional Chinese and
 * unlisted languages it also checks the Android locale prefix. Ids in the list must therefore be
 * LabelLang names, which differ from the LocalizationController.Language names.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizationFont : MonoBehaviour {

    public List<UILabelAttribute> lang;
    
    string languageIOS;
    string languageAndroid;
    
    public enum LabelLang
    {
        English,
        ChineseTraditional,
        ChineseSimplified,
        Korean,
        Japanese,
        Vietnamese,
        BahasaMalaysia,
        BahasaIndonesia
    }
    
    Dictionary<string,UILabelAttribute> attributeDict;
    //------------------------------
    
    [System.Serializable]
    public class UILabelAttribute
    {
        /// <summary>
        /// Must equal a LabelLang name for LocalizationSpacing to find this entry.
        /// </summary>
        public string id;
        public int fontSize;
        public int spacingX;
        public int spacingY;
        
        public UILabelAttribute(int _s, int _x, int _y)
        {
            fontSize = _s;
            spacingX = _x;
            spacingY = _y;
        }
    }
    
	void Start () {
        
        attributeDict = new Dictionary<string,UILabelAttribute>();
        
        foreach (UILabelAttribute l in lang)
        {
            // Indexer assignment means a repeated id keeps the last entry's values instead of
            // throwing.
            attributeDict[l.id] = new UILabelAttribute(l.fontSize, l.spacingX, l.spacingY);
        }
        
        LocalizationSpacing();
	}
	
    void LocalizationSpacing()
    {
        // Unmatched languages without an "ms" locale use the English attributes, as their text
        // is English, and lang must match an id in the list or the lookup below throws.
        string lang = LabelLang.English.ToString();

        switch(Application.systemLanguage)
        {
            case SystemLanguage.English:
                lang = LabelLang.English.ToString();
                break;
            case SystemLanguage.ChineseTraditional:
                
                languageAndroid = LocalizationController._Native_getDeviceLanguage();
                
                if(languageAndroid.StartsWith("zh_CN"))
                {
                    lang = LabelLang.ChineseSimplified.ToString();
                }
                else
                {
                    lang = LabelLang.ChineseTraditional.ToString();
                }
                break;
            case SystemLanguage.Korean:
                lang = LabelLang.Korean.ToString();
                break;
            case SystemLanguage.Japanese:
                
                lang = LabelLang.Japanese.ToString();
                break;
            case SystemLanguage.Vietnamese:
                
                lang = LabelLang.Vietnamese.ToString();
                break;
            case SystemLanguage.Indonesian:
                
                // Indonesian maps straight to BahasaIndonesia here without reading the locale.
                lang = LabelLang.BahasaIndonesia.ToString();
                break;
            default:
                languageAndroid = LocalizationController._Native_getDeviceLanguage();
                if(languageAndroid.StartsWith("ms"))
                {
                    lang = LabelLang.BahasaMalaysia.ToString();
                }
                break;
        }
        // Each of the three fields repeats the dictionary lookup and the GetComponent call on this
        // object's UILabel.
        GetComponent<UILabel>().spacingX = attributeDict[lang].spacingX;
        GetComponent<UILabel>().spacingY = attributeDict[lang].spacingY;
        GetComponent<UILabel>().fontSize = attributeDict[lang].fontSize;
    }
}
