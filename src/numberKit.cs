/*
 * Draws a number from digit sprites. group1 holds one child for a single digit and group2 holds
 * two children for two digits, and setNumber shows one group by scaling the other to zero. Awake
 * loads the sprites from Scenes/pub/nums keyed by name, then applies the inspector's sorting
 * layer, order and color to every child of both groups. Each of those children needs a
 * SpriteRenderer.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class numberKit : MonoBehaviour
{
    public GameObject group1;
    public GameObject group2;

    public string sortingLayer;
    public int sortingOrder;
    
    public Color32 color;

    Dictionary<string, Sprite> picDic = new Dictionary<string, Sprite>();

    // Start is called before the first frame update
    void Start()
    {
        
    }


    private void Awake()
    {
        Sprite[] objs = Resources.LoadAll<Sprite>("Scenes/pub/nums");
        foreach (Sprite item in objs)
        {
            // Dictionary.Add throws if two sprites in the folder have the same name.
            picDic.Add(item.name, item);
        }
        setSortingLayerAndOrder(sortingLayer,sortingOrder);
        setColor(color);
    }

    //设置颜色
    public void setColor(Color32 color)
    {
        for (int i = 0; i < group1.transform.childCount; i++)
        {
            group1.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().color = color;
        }
                
        for (int i = 0; i < group2.transform.childCount; i++)
        {
            group2.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().color = color;
        }
    }
    
    //设置图层信息
    public void setSortingLayerAndOrder(string layer,int order = 0)
    {
        for (int i = 0; i < group1.transform.childCount; i++)
        {
            GameObject item = group1.transform.GetChild(i).gameObject;
            item.GetComponent<SpriteRenderer>().sortingOrder = order;
            item.GetComponent<SpriteRenderer>().sortingLayerName = layer;
        }
        for (int i = 0; i < group2.transform.childCount; i++)
        {
            GameObject item = group2.transform.GetChild(i).gameObject;
            item.GetComponent<SpriteRenderer>().sortingOrder = order;
            item.GetComponent<SpriteRenderer>().sortingLayerName = layer;
        }
    }

    //number只接受0~99
    public void setNumber(int number)
    {
        if (number > 9)
        {
            group1.transform.localScale = Vector3.zero;
            group2.transform.localScale = Vector3.one;
            string strInt = number + "";
            // Child 0 gets the ones digit and child 1 the tens: 47 puts "7" on child 0 and "4" on
            // child 1. Only the first two characters are read, so 123 gives 2 and 1.
            group2.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = picDic[strInt[1] + ""];
            group2.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sprite = picDic[strInt[0] + ""];
        }
        else
        {
            group1.transform.localScale = Vector3.one;
            group2.transform.localScale = Vector3.zero;
            // Single digits look up sprites named "0" to "9"; the indexer throws
            // KeyNotFoundException for any string with no sprite of that name.
            group1.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = picDic[number+""];
        }
    }
}
