/*
 * Shows a chapter title: setChapter, which ScrollTouch sends, takes the sprites chapter{n}_cn and
 * chapter{n}_en from PicLoader and shrinks to zero the one that does not match the language
 * suffix; a name that is not loaded gives a null sprite.
 */
using DG.Tweening;
using UnityEngine;

public class chapterRow : MonoBehaviour
{
    public GameObject chapterCn;
    public GameObject chapterEn;

   
    // Start is called before the first frame update
    void Start()
    {
       
    }

    public void setChapter(int chap)
    {
      
        chapterCn.GetComponent<SpriteRenderer>().sprite = PicLoader.getPic("chapter" + chap +"_cn");
        chapterEn.GetComponent<SpriteRenderer>().sprite = PicLoader.getPic("chapter" + chap +"_en");


        if (LanguageKit.getResSuffix() == "cn")
        {
            chapterEn.transform.DOScale(0, 0);
        }
        else
        {
            chapterCn.transform.DOScale(0, 0);
        }
        
    }
    
}
