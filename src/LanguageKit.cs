/*
 * Chooses the resource language and remembers it in PlayerPrefs. setLanguage maps a SystemLanguage
 * to a suffix and falls back to English when the suffix is not supported. loadRes appends that
 * suffix to a resource path. readLanguage should run before loadRes, because until then
 * languageSuffix keeps its initial "cn".
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageKit {
    /// <summary>
    /// Keys are SystemLanguage.ToString() names. setLanguage indexes this table directly, so a
    /// language name missing here throws KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<string, string> LanguageSuffixDic = new Dictionary<string, string>() {
        {"Afrikaans","Afrikaans"},
        {"Arabic","Arabic"},
        {"Basque","Basque"},
        {"Belarusian","Belarusian"},
        {"Bulgarian","Bulgarian"},
        {"Catalan","Catalan"},
        {"Chinese","cn"},
        {"Czech","Czech"},
        {"Danish","Danish"},
        {"Dutch","Dutch"},
        {"English","en"},
        {"Estonian","Estonian"},
        {"Faroese","Faroese"},
        {"Finnish","Finnish"},
        {"French","fr"},
        {"German","ger"},
        {"Greek","Greek"},
        {"Hebrew","Hebrew"},
        {"Icelandic","Icelandic"},
        {"Indonesian","Indonesian"},
        {"Italian","Italian"},
        {"Japanese","jp"},
        {"Korean","Korean"},
        {"Latvian","Latvian"},
        {"Lithuanian","Lithuanian"},
        {"Norwegian","Norwegian"},
        {"Polish","Polish"},
        {"Portuguese","pr"},
        {"Romanian","Romanian"},
        {"Russian","ru"},
        {"SerboCroatian","Serbo-Croatian"},
        {"Slovak","Slovak"},
        {"Slovenian","Slovenian"},
        {"Spanish","spa"},
        {"Swedish","Swedish"},
        {"Thai","Thai"},
        {"Turkish","Turkish"},
        {"Ukrainian","Ukrainian"},
        {"Vietnamese","Vietnamese"},
        {"ChineseSimplified","cn"},
        {"ChineseTraditional","cn"},
        {"Unknown","Unknown"},
        {"Hungarian", "Hungarian" }
    };
    /// <summary>
    /// Only these two suffixes are accepted, so every other mapped language ends up as English.
    /// </summary>
    public static readonly HashSet<string> LanguageSupported = new HashSet<string>() {
        "en",
        "cn"
    };
    /// <summary>
    /// Stored in place of an unsupported language, so after a reload it is read back as English,
    /// the suffix used with it.
    /// </summary>
    public static readonly int defaultLanguage = (int)SystemLanguage.English;
    /// <summary>
    /// -1 means no language chosen yet. readLanguage treats a stored -1 the same as a missing key.
    /// </summary>
    static int currentLanguage = -1;
    public static string languageSuffix = "cn";


    public static void saveLanguage() {
        PlayerPrefs.SetInt(PrefKeys.KEY_LANGUAGE, currentLanguage);
        PlayerPrefs.Save();
    }

    public static void readLanguage() {
        int language = PlayerPrefs.GetInt(PrefKeys.KEY_LANGUAGE, -1);
        // On the first run nothing is stored, so the device's system language is tried.
        if(language == -1) {
            setLanguage(Application.systemLanguage);
        }
        else {
            setLanguage((SystemLanguage)language);
        }
    }

    public static string getResSuffix() {
        return languageSuffix;
    }

    public static void setLanguage(SystemLanguage lang) {
        Debug.Log("set to language :" + lang.ToString());
        // Example: French maps to "fr", which is not supported, so the English branch runs and
        // stores English. ChineseTraditional maps to "cn" and is kept as is.
        string lanSuffix = LanguageSuffixDic [lang.ToString()];

        if (LanguageSupported.Contains (lanSuffix)) {
            currentLanguage = (int)lang;
            languageSuffix = lanSuffix;
        } else {
            currentLanguage = defaultLanguage;
            languageSuffix = LanguageSuffixDic [SystemLanguage.English.ToString()];
        }

        Debug.Log(" Cur Lang : " + languageSuffix);
        // Every call persists the choice, including the call made by readLanguage itself.
        saveLanguage();
    }
    
    public static T loadRes<T> (string path) where T : UnityEngine.Object {
        Debug.Log(" load res : " + path + "_" + languageSuffix);
        // Example: loadRes<Sprite>("UI/title") with suffix "en" loads "UI/title_en".
        return Resources.Load<T>(path + "_" +languageSuffix);
    }
}
