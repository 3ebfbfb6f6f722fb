/*
 * Holds the arrow buttons and page-number texts of a page-turning control, and destroys this
 * component when the application quits.
 */
using UnityEngine;
using UnityEngine.UI;

// ページ送りUI
public class Page : MonoBehaviour
{
    public Button       eButtonArrowL;
    public Text         eTextCurrentPage;
    public Text         eTextMaxPage;
    public Text         eTextSeparator;
    public Button       eButtonArrowR;
    
    public void OnApplicationQuit()
    {
        // オブジェクト破棄
        Destroy(this);
    }
}
