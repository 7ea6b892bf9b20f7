/*
 * Keeps one global sprite table keyed by sprite name and filled from Resources atlases. Each atlas
 * path is loaded only once, and a sprite name that is already in the table throws, leaving the
 * sprites added before it in place. getPic returns null for a name that is not in the table. clear
 * empties both sets, so atlases can be loaded again.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PicLoader
{
    public static Dictionary<string, Sprite> picDic = new Dictionary<string, Sprite>();

    private static HashSet<string> loadedAtlasSet = new HashSet<string>();

    public static Sprite getPic(string name)
    {
        if (picDic.ContainsKey(name))
        {
            return picDic[name];
        }

        return null;
    }

    public static void loadAtlas(string name)
    {
        if (!loadedAtlasSet.Contains(name))
        {
            Sprite[] objs = Resources.LoadAll<Sprite>(name);
            foreach (Sprite item in objs)
            {
                if (picDic.ContainsKey(item.name))
                {
                    throw new Exception("DUPLICATED PIC NAME");
                }
                picDic.Add(item.name, item);
            }
            loadedAtlasSet.Add(name);
        }

     
        
    }

    public void clear()
    {
        picDic.Clear();
        loadedAtlasSet.Clear();
    }


}
