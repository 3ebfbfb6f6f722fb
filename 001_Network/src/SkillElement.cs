/*
 * Base UI component for one skill entry. It writes a skill's name and description into two
 * optional Text fields, measures how large a given string would render in the style of either
 * field, and passes button clicks to subscribers through OnClickEvent, with itself as the sender.
 * The toggle, open and close methods are empty here, so subclasses such as SkillListDetailsElement
 * supply that behaviour and decide what it means for the entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillElement : MonoBehaviour
{
    /** 要素タイプ */
    public enum SkillElementType
    {
        SkillDetials,	// スキル説明
        SkillListItem,	// スキルリストの項目
        SkillListDetails,	// スキルリストの項目(詳細表示
    }

    /** クリックされた時に実行されるイベントハンドラ.    */
    public delegate void OnClickEventHandler(SkillElement sender);

    /** クリックされた時に実行されるイベント */
    public event OnClickEventHandler OnClickEvent;

    /// <summary>
    /// Subclasses check this type and do open or close work only when it is SkillListDetails; with
    /// any other type those calls do nothing.
    /// </summary>
    [SerializeField]
	[Tooltip ("要素タイプ")]
	protected SkillElementType	m_ElemetyType;

    [SerializeField]
	[Tooltip ("スキル名テキスト")]
	protected Text	m_SkillNameText;

	[Tooltip ("スキル内容テキスト")]
    [SerializeField]
	protected Text	m_SkillDetailsText;

    /// <summary>
    /// The subclass's nameAreaHeight reads this element's preferredHeight first and falls back to
    /// the name text's rect height when it is not assigned.
    /// </summary>
    [SerializeField]
	[Tooltip ("スキル名部分レイアウト要素")]
	protected LayoutElement	m_SkillNameLayoutElement;

    /** スキル説明部分のレイアウト情報.    */
    [SerializeField]
	[Tooltip ("スキル説明部分レイアウト要素")]
	protected LayoutElement	m_SkillTextLayoutElement;

    /** 要素タイプ.    */
    public SkillElementType ElementType{ get { return m_ElemetyType; } }

    /** ID.    */
    public int SkillID { get; set; }

    /** スキル名.    */
    public string SkillName
	{
		// Returns an empty string rather than null when no Text is assigned, so callers can use
		// the result without a null check.
		get { if (m_SkillNameText != null) { return m_SkillNameText.text; } else { return string.Empty; } }
		set { SetSkillName (value); }
	}

    /** スキル説明.    */
    public string SkillDetails
	{
		get { if (m_SkillDetailsText != null) { return m_SkillDetailsText.text; } else { return string.Empty; } }
		set { SetSkillDetails (value); }
	}

    /** スキル名を設定する.
	 * @param	name	スキル名.
	 */
	public virtual void	SetSkillName (string name)
	{
		if (m_SkillNameText != null)
		{
			m_SkillNameText.text = name;
			// Renames the GameObject to "SkillElement:<name>", so the hierarchy shows which skill
			// each row holds; this only happens when the name Text exists.
			gameObject.name = string.Format ("SkillElement:{0}", name);
		}
	}

    /** スキル説明を設定する.
	 * @param	details	説明文.
	 */
	public virtual void	SetSkillDetails (string details)
	{
		if (m_SkillDetailsText != null)
		{
			m_SkillDetailsText.text = details;
		}
	}

    /** テキストが表示される表示サイズを計算する.
	 * @param	baseText	基準となるUIテキストオブジェクト.
	 * @param	text		表示を想定するテキスト.
	 * @param	width		表示上限幅.
	 */
	protected static Vector2	calcTextAreaSize (Text baseText, string text, float width = float.MaxValue)
	{
		// The width caps line wrapping while the height is unbounded, so the preferred height
		// counts every wrapped line; with the default float.MaxValue nothing wraps and the width
		// is that of a single line.
		TextGenerationSettings settings = baseText.GetGenerationSettings (new Vector2 (width, float.MaxValue));
		TextGenerator generator = new TextGenerator ();
		// The generator only borrows baseText's settings and is not tied to it, so any string can
		// be measured without changing what is displayed.
		float w = generator.GetPreferredWidth (text, settings);
		float h = generator.GetPreferredHeight (text, settings);
		return new Vector2 (w, h);
	}

    /** スキル名テキストに収まる表示サイズを計算する.
	 * @param	width	表示上限幅.
	 */
	public Vector2	CalcSkillNameTextAreaSize (float width = float.MaxValue)
	{
		// Needs m_SkillNameText to be assigned, because this path does not check for null.
		return calcTextAreaSize (m_SkillNameText, m_SkillNameText.text, width);
	}

    /** スキル名テキストに収まる表示サイズを計算する.
	 * @param	text	テキスト.
	 * @param	width	表示上限幅.
	 */
	public Vector2	CalcSkillNameTextAreaSize (string text, float width = float.MaxValue)
	{
		// Measures arbitrary text in the name's style, for example to size a row before the text
		// is set.
		return calcTextAreaSize (m_SkillNameText, text, width);
	}

    /** スキル説明テキストに収まる表示サイズを計算する.
	 * @param	width	表示上限幅.
	 */
	public Vector2	CalcSkillTextTextAreaSize (float width = float.MaxValue)
	{
		return calcTextAreaSize (m_SkillDetailsText, m_SkillDetailsText.text, width);
	}

    /** スキル説明テキストに収まる表示サイズを計算する.
	 * @param	text	テキスト.
	 * @param	width	表示上限幅.
	 */
	public Vector2	CalcSkillTextTextAreaSize (string text, float width = float.MaxValue)
	{
		return calcTextAreaSize (m_SkillDetailsText, text, width);
	}

    /** スキル説明の表示を変更する.
	 */
	public virtual void	SkillDetailsToggle ()
	{
	}

    /** スキル説明を開く.
	 */
	public virtual void	OpenSkillDetails ()
	{
	}

    /** スキル説明を閉じる.
	 */
	public virtual void	CloseSkillDetails ()
	{
	}

    /** ボタンがクリックされたら呼び出される.
	 */
	public void OnClick ()
	{
		// With no subscribers a click does nothing.
		if (OnClickEvent != null)
		{
			OnClickEvent (this);
		}
	}
}
