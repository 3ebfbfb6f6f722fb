/*
 * Shortens a Text to a single line with an ellipsis by trying shorter and longer prefixes over
 * several frames. After each attempt it waits for the end of the frame, so the ContentSizeFitter
 * can resize the rect. Overflow is judged by the rect height exceeding the font size. While the
 * measuring runs, the text is drawn transparent and its colour is restored afterwards.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// エリプシスマークを付けて、エリア内に収まるようにテキストを切り詰める
/// </summary>
[RequireComponent(typeof(UnityEngine.UI.Text), typeof(UnityEngine.UI.ContentSizeFitter))]
public class TextTruncator : MonoBehaviour
{
    private RectTransform   m_rectTransform;
    private UnityEngine.UI.Text       m_text;
    /// <summary>
    /// Set while a truncation coroutine runs. Any SetText call made meanwhile is ignored.
    /// </summary>
    private bool            m_isSetting;
    /// <summary>
    /// Saved so that OnDisable can restore the colour. Disabling the component stops its coroutines
    /// while the text is still clear.
    /// </summary>
    private Color           m_fontColor;

    private static string   ELLIPSIS_MARK;

    void OnEnable()
    {
        this.m_rectTransform    = this.GetComponent<RectTransform>();
        this.m_text             = this.GetComponent<UnityEngine.UI.Text>();
        this.m_isSetting        = false;
    }

    void OnDisable()
    {
        if( this.m_isSetting )
        {
            this.m_text.color   = this.m_fontColor;
            this.m_isSetting    = false;
        }
    }

    public void SetText( String text )
    {
        StartCoroutine(setText(text));
    }

    private IEnumerator setText( String text )
    {
        // Calls made while a truncation is running, or while the component is disabled, do
        // nothing.
        if( !m_isSetting && isActiveAndEnabled == true )
        {
            m_isSetting = true;

            // テキストのサイズの取得とカラーの変更
            Int32    fontSize    = this.m_text.fontSize;
            Color   fontColor   = this.m_text.color;
            this.m_fontColor    = fontColor;
            // Hides the intermediate attempts so the user never sees them.
            this.m_text.color   = Color.clear;

            // テキストの適量化
            yield return StartCoroutine(this.truncateAndSetText( fontSize, text ));
            // テキストのカラーの復活
            m_text.color   = fontColor;

            m_isSetting = false;
        }
    }

    /// <summary> エリプシスマークを付けてテキストを設置 </summary>
    private IEnumerator truncateAndSetText( Int32   tolerant_height
                                          , String  text 
                                          )
    {
        ///------------------------------------------------
        /// 最初に文章を切りながら目安となる範囲内に収める
        ///------------------------------------------------
        Int32   safe_width  = (Int32)this.m_rectTransform.rect.width / this.m_text.fontSize * 2 - 2;
        String  safeText    = String.Empty;
        String  continueText= text;

        // Phase one starts from a rough character count: width / fontSize * 2 - 2, with integer
        // division. For example, width 300 and font size 20 give 28. The count halves (28, 14, 7)
        // until a cut fits on one line or the count drops to 8 or less.
        while(safe_width > 8)
        {
            if(text.Length > safe_width)
            {
                safeText        = text.Substring(0, safe_width);
                continueText    = text.Substring(safe_width, text.Length - safe_width);

                this.m_text.text = safeText + "…";

                yield return new WaitForEndOfFrame();

                bool isOverflow = this.m_rectTransform.rect.height > this.m_text.fontSize;

                if( isOverflow == false )
                {
                    break;
                }
            }

            // 文字数を半分にして再度検閲
            safe_width      = safe_width / 2;
        }
        
        ///------------------------------------------------
        /// 今から文章を切りながらエリア内に納まる文を探す
        ///------------------------------------------------
        String  truncateMark    = String.Empty;
        // Phase two starts from the prefix that phase one found to fit. If no cut fitted, it
        // starts from the empty string.
        String  result          = safeText;
        Int32   offset_index    = safeText.Length;

        /// 文字を追加して再度、行と行の間に収まるかを確認
        while(offset_index <= text.Length)
        {
            safeText        = text.Substring(0, offset_index);

            // The ellipsis is added only while the prefix is shorter than the full text.
            Boolean isModify= offset_index < text.Length;
            truncateMark    = isModify ? "…" : String.Empty;

            this.m_text.text = safeText + truncateMark;

            yield return new WaitForEndOfFrame();

            /// 設置した文章が問題ない場合は、作成した文章を返す
            Boolean isOverflow = this.m_rectTransform.rect.height > this.m_text.fontSize;

            // Stops at the first prefix that overflows, so result holds the longest prefix that
            // fitted.
            if( isOverflow == true )
            {
                break;
            }

            result          = safeText;
            offset_index    += 1;
        }

        // Applies the last prefix that fitted, followed by the mark chosen on the final attempt.
        this.m_text.text    = result + truncateMark;

        yield return null;
    }
}
