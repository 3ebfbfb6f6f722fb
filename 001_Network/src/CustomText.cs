/*
 * Fills the attached Text with a localized string looked up by TextId, on Awake and each time the
 * object is enabled. It remembers the language it last applied and skips the lookup while the
 * saved language is unchanged; ClearLanguage resets that memory so the next refresh reapplies the
 * text.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent( typeof( Text ) )]
public class CustomText : MonoBehaviour
{
    public string TextId;

    private int language = -1;

    private void Awake()
    {
        this.TextUpdate();
    }

    private void OnEnable()
    {
        this.TextUpdate();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 言語環境をクリア
    /// </summary>
    public void ClearLanguage()
    {
        this.language = -1;
    }

    /// <summary>
    /// TextIdからテキストを表示
    /// </summary>
    public void TextUpdate()
    {
        // Does nothing while the text table is empty and leaves language unset, so a later call
        // tries again.
        if (TextDataManager.Count > 0)
        {
            if ((this.language != -1) &&
                (this.language == (int)SaveDataManager.Data.m_LanguageID))
            {
                return;
            }

            if (!string.IsNullOrEmpty(this.TextId))
            {
                Text textComponent = gameObject.GetComponent<Text>();
                textComponent.text = TextDataManager.Change(this.TextId);
            }

            this.language = (int)SaveDataManager.Data.m_LanguageID;
        }
    }
}
