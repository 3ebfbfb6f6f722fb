/*
 * Plays a floating-number animation when a score shown in e_Target changes, then rewrites e_Target
 * with the new value. EffectStart picks an EffectSetting by index. For ADD or SUB types it starts
 * a coroutine that clones the target text and animates the clone with iTween. That coroutine then
 * updates the original and runs FlashText, which fades an enlarged copy while
 * paramScaleChangeEffect pulses the original. Each clone stays in m_textObjectList until its
 * coroutine destroys it, and OnDisable destroys any that are left; callers poll IsEffectEnd to
 * learn when the ADD or SUB coroutine has finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScoreChangeEffect : MonoBehaviour {

    /// <summary>
    /// Pulse used by paramScaleChangeEffect: the original text grows by 1.15 in x and y over 0.15
    /// s, then goes to unit scale over another 0.15 s.
    /// </summary>
    static float PARAM_SCALE_CHANGE_EFFECT_TIME = 0.15f;
    static readonly Vector3 PARAM_ORIGINAL_SCALE = new Vector3( 1.0f, 1.0f, 1.0f );
    static readonly Vector3 PARAM_SCALE_CHANGE_EFFECT_SCALE = new Vector3( 1.15f, 1.15f, 1.0f );
    static readonly iTween.EaseType PARAM_SCALE_CHANGE_EFFECT_EASE_TYPE = iTween.EaseType.linear;

    /// <summary>
    /// Copies of the latest EffectStart arguments; nothing outside EffectStart reads them.
    /// </summary>
    int m_point;
    int m_prev_point;
    int m_effectId;

    /// <summary>
    /// True from a started effect until its ADD or SUB coroutine reaches its last step.
    /// </summary>
    bool m_isPlayEffect = false;

    public Text e_Target;
    public RectTransform e_TotalParamRectTrans;
    public string e_TextFormat;
    /// <summary>
    /// Indexed by the effect_id passed to EffectStart.
    /// </summary>
    public EffectSetting[] e_EffectSettings;
    /// <summary>
    /// Set by each EffectStart and read again by the coroutines after their yields, so a second
    /// EffectStart with another id while an effect runs changes the colors, timings and offsets the
    /// running effect uses.
    /// </summary>
    EffectSetting m_curretnEffectSettings;

    /// <summary>
    /// Every clone made by getCloneObj or FlashText is added here and removed just before its
    /// coroutine destroys it.
    /// </summary>
    List<GameObject> m_textObjectList = new List<GameObject>();
    /// <summary>
    /// Pause after each iTween.Stop before the clone is destroyed.
    /// </summary>
    readonly float DESTORY_WAIT = 0.1f;


    /// <summary>
    /// Destroys clones whose coroutine has not yet removed them, so none remain after the component
    /// is disabled.
    /// </summary>
    private void OnDisable()
    {
        foreach (var obj in m_textObjectList)
        {
            Destroy(obj);
        }
        m_textObjectList.Clear();
    }

    public bool IsEffectEnd()
    {
        //エフェクト中のみ false
        return !m_isPlayEffect;
    }

    /// <summary>
    /// Returns false and starts nothing when effect_id is out of range, its setting is null, the
    /// points are equal, or the type is NUM; the flag is reset on the equal-points and NUM paths
    /// and is set only after the index check.
    /// </summary>
    public bool EffectStart(int point,int prev_point,int effect_id)
    {
        m_point = point;
        m_prev_point = prev_point;
        m_effectId = effect_id;

        if (e_EffectSettings == null || m_effectId < 0 || m_effectId >= e_EffectSettings.Length || e_EffectSettings[m_effectId] == null)
        {
            //不正なIndex
            return false;
        }

        // Set before the type check so the coroutine started below can clear it; the paths that
        // start nothing reset it themselves.
        m_isPlayEffect = true;

        m_curretnEffectSettings = e_EffectSettings[m_effectId];

        switch(m_curretnEffectSettings.e_EffetType)
        {
            case EffectSetting.Type.ADD:
                {
                    if (m_point == m_prev_point)
                    {
                        m_isPlayEffect = false;
                        return false;
                    }
                    StartCoroutine(addAnimation(e_Target,m_point, m_prev_point,e_TextFormat));
                }
                break;
            case EffectSetting.Type.SUB:
                {
                    if (m_point == m_prev_point)
                    {
                        m_isPlayEffect = false;
                        return false;
                    }
                    StartCoroutine(subAnimation(e_Target, m_point, m_prev_point, e_TextFormat));
                }
                break;
            default:
                m_isPlayEffect = false;
                return false;

        }

        // True means a coroutine was started and keeps running across frames; poll IsEffectEnd for
        // its end. A call made while an effect runs is not refused, and each coroutine clears the
        // shared flag when it finishes.
        return true;

    }



    /// <summary>
    /// Shows a gain flying in: the clone fades in, large and offset from the original, then shrinks
    /// back to the original's scale while moving onto it. Only after that is the original rewritten
    /// and flashed. With default settings this takes 0.3 s of fade, 0.5 s of movement and 0.1 s
    /// before cleanup.
    /// </summary>
    IEnumerator addAnimation(Text original, int point, int prev_point, string format_id)
    {

        Vector3 original_pos = Vector3.zero;

        RectTransform original_transform = original.gameObject.GetComponent<RectTransform>();
        GameObject move_text = getCloneObj(original.gameObject);
        
        Text copied_text = move_text.GetComponent<Text>();
        Outline effect_outline = move_text.GetComponent<Outline>();

        copied_text.text = string.Empty;

        original_pos = original_transform.localPosition;

        Color font_color = m_curretnEffectSettings.e_EffectFontColor;
        // Starts fully transparent in the effect color; the ValueTo below raises alpha to the
        // setting's own alpha.
        font_color.a = 0;
        copied_text.color = font_color;

        Color font_color_to = m_curretnEffectSettings.e_EffectFontColor;

        effect_outline.effectColor = m_curretnEffectSettings.e_EffectFontOutlineColor;

        // For point 120 and prev_point 100 the clone shows "20"; a point lower than prev_point
        // gives a negative number here.
        int score = point - prev_point;
        copied_text.text = score.ToString();

        Vector3 origin_scale = copied_text.gameObject.transform.localScale;
        Vector3 effect_scale = m_curretnEffectSettings.e_TextAnimScale;
        // Inverse of the effect scale relative to the starting scale, because ScaleBy multiplies
        // the current scale: with origin 1 and effect 4 this is 0.25, and 4 × 0.25 brings the
        // clone back to 1.
        Vector3 revert_scale = new Vector3( origin_scale.x / effect_scale.x, origin_scale.y / effect_scale.y, origin_scale.z / effect_scale.z);

        copied_text.gameObject.transform.localScale = effect_scale;
        // Starts displaced by e_TextPos (default 30, 17) from the original's local position, in
        // the same parent that getCloneObj gave the clone.
        copied_text.gameObject.transform.localPosition = original_transform.localPosition + m_curretnEffectSettings.e_TextPos;

        // iTween sends each interpolated color to a ColorHandler method on the clone over
        // e_TextWaitTime.
        iTween.ValueTo(copied_text.gameObject, iTween.Hash("from", copied_text.color, "to", font_color_to, "time", m_curretnEffectSettings.e_TextWaitTime,
                            "onupdate", "ColorHandler", "onupdatetarget", copied_text.gameObject, "easetype", m_curretnEffectSettings.e_TextAlphaEase));

        yield return new WaitForSeconds(m_curretnEffectSettings.e_TextWaitTime);

        iTween.ScaleBy(copied_text.gameObject, iTween.Hash("amount", revert_scale, "time", m_curretnEffectSettings.e_TextAnimTime, "easetype",m_curretnEffectSettings.e_TextScaleEase));
        // Targets the original's local position stored above, so the number lands on the score it
        // is added to.
        iTween.MoveTo(copied_text.gameObject, iTween.Hash("position", original_pos, "time", m_curretnEffectSettings.e_TextAnimTime, "islocal", true, "easetype", m_curretnEffectSettings.e_TextMoveEase));

        yield return new WaitForSeconds(m_curretnEffectSettings.e_TextAnimTime);

        //score(楽曲スコア)の最後を更新
        original.text = getChangeSingleFormat(format_id, point.ToString(), true);
        // FlashText and its pulse run on their own for 0.6 s, so they are still playing when
        // m_isPlayEffect is cleared 0.1 s later below.
        StartCoroutine(FlashText(original));

        // ここでiTween.Stopを呼ばないと！
        // ここで呼ばないと連続で呼ばれた場合にiTweenが正しく動作しない
        iTween.Stop(copied_text.gameObject);

        // Effect終了
        yield return new WaitForSeconds(DESTORY_WAIT);
        m_textObjectList.Remove(move_text);
        Destroy(move_text);
        // Clearing the flag here is what makes IsEffectEnd report true for an ADD effect.
        m_isPlayEffect = false;
        yield return true;

    }

    /// <summary>
    /// Shows a loss flying out: after a 0.15 s delay the original is rewritten at once. The clone,
    /// opaque at the original's spot, then grows by e_TextAnimScale while moving to the e_TextPos
    /// offset, and fades to zero alpha. Default timing is 0.15 + 0.5 + 0.3 + 0.1 s before the flag
    /// clears.
    /// </summary>
    IEnumerator subAnimation(Text original, int point, int prev_point, string format_id)
    {

        Vector3 original_pos = Vector3.zero;

        RectTransform original_transform = original.gameObject.GetComponent<RectTransform>();
        GameObject move_text = getCloneObj(original.gameObject);

        Text copied_text = move_text.GetComponent<Text>();
        Outline effect_outline = move_text.GetComponent<Outline>();

        copied_text.text = string.Empty;

        // Reversed subtraction, so a drop from 100 to 80 shows "20".
        int score = prev_point - point;        

        // 加算と減算のずれをなくす為ウェイトを掛ける
        yield return new WaitForSeconds(0.15f);

        // Local position plus the offset, matching the local MoveTo below in the shared parent
        // space.
        original_pos = original_transform.localPosition + m_curretnEffectSettings.e_TextPos;
        copied_text.text = score.ToString();
        copied_text.color = m_curretnEffectSettings.e_EffectFontColor;
        effect_outline.effectColor = m_curretnEffectSettings.e_EffectFontOutlineColor;

        Color font_color = copied_text.color;
        // Same color with alpha 0, the end value of the fade below.
        Color font_color_to = new Color(font_color.r, font_color.g, font_color.b, 0.0f);

        //score(楽曲スコア)の最後を更新
        original.text = getChangeSingleFormat(format_id, point.ToString(), true);
        StartCoroutine(FlashText(original));

        // 親をtotalになるものの子供にして一緒に拡大縮小させる
        var parent = original_transform.parent;
        // With worldPositionStays false, both calls keep the clone's local position, rotation and
        // scale while it is detached and reattached under the same parent.
        copied_text.gameObject.transform.SetParent(null, false);
        copied_text.gameObject.transform.SetParent(parent, false);

        // 移動と拡大縮小中
        float time = m_curretnEffectSettings.e_TextAnimTime;
        // ScaleBy multiplies the current scale, which getCloneObj set to the original's, so a
        // unit-scale original with the default (4, 4, 1) ends at four times size.
        iTween.ScaleBy(copied_text.gameObject, iTween.Hash("amount", m_curretnEffectSettings.e_TextAnimScale, "time", time, "easetype", m_curretnEffectSettings.e_TextScaleEase));
        iTween.MoveTo(copied_text.gameObject, iTween.Hash("position", original_pos, "time", time, "islocal", true, "easetype", m_curretnEffectSettings.e_TextMoveEase));
        yield return new WaitForSeconds(time);

        // フェード中
        iTween.ValueTo(copied_text.gameObject, iTween.Hash("from", copied_text.color, "to", font_color_to, "time", m_curretnEffectSettings.e_TextWaitTime,
                            "onupdate", "ColorHandler", "onupdatetarget", copied_text.gameObject, "easetype", m_curretnEffectSettings.e_TextScaleEase));
        yield return new WaitForSeconds(m_curretnEffectSettings.e_TextWaitTime);

        // ここでiTween.Stopを呼ばないと！
        // ここで呼ばないと連続で呼ばれた場合にiTweenが正しく動作しない
        iTween.Stop(copied_text.gameObject);

        // Effect終了
        yield return new WaitForSeconds(DESTORY_WAIT);
        m_textObjectList.Remove(move_text);
        Destroy(move_text);
        // Clears the flag that IsEffectEnd reads; FlashText was started before the 0.9 s of waits
        // above and has already ended by here.
        m_isPlayEffect = false;

    }

    /// <summary>
    /// Flashes the rewritten score with a copy of the original, parented and placed like it, while
    /// paramScaleChangeEffect pulses the original itself. The copy starts at 55% alpha, doubles in
    /// size and fades to zero over 0.5 s. It is destroyed 0.1 s after its tweens are stopped.
    /// </summary>
    IEnumerator FlashText(Text original)
    {
        float time = 0.5f;
        RectTransform original_transform = original.gameObject.GetComponent<RectTransform>();
        // The position given here is replaced by the localPosition set after reparenting below.
        GameObject move_text = Instantiate(original.gameObject, original_transform.position, original_transform.localRotation);

        // Tracked so OnDisable can destroy it if this coroutine does not reach its end.
        m_textObjectList.Add(move_text);
        move_text.AddComponent<TextUpdater>();

        RectTransform movetext_transform = move_text.GetComponent<RectTransform>();
        movetext_transform.SetParent(original_transform.parent);
        movetext_transform.localScale = original_transform.localScale;
        movetext_transform.localPosition = original_transform.localPosition;

        Text text = move_text.GetComponent<Text>();

        StartCoroutine(paramScaleChangeEffect(original.gameObject));

        //アルファのみ不透明度変更して最終値へ持って行く
        Color RGBcolor = text.color;
        text.color = new Color(RGBcolor.r, RGBcolor.g, RGBcolor.b, 0.55f);
        Color change_color = new Color(RGBcolor.r, RGBcolor.g, RGBcolor.b, 0.0f);    

        // Doubles the copy's starting scale, which was set equal to the original's.
        iTween.ScaleBy(text.gameObject, iTween.Hash("amount", new Vector3(2.0f, 2.0f, 1.0f), "time", time, "easetype", iTween.EaseType.linear));
        iTween.ValueTo(text.gameObject, iTween.Hash("from", text.color, "to", change_color, "time", time,
                            "onupdate", "ColorHandler", "onupdatetarget", text.gameObject, "easetype", iTween.EaseType.linear));

        // ここでiTween.Stopを呼ばないと！
        // ここで呼ばないと連続で呼ばれた場合にiTweenが正しく動作しない
        yield return new WaitForSeconds(time);
        iTween.Stop(move_text);

        // Effect終了
        yield return new WaitForSeconds(DESTORY_WAIT);
        m_textObjectList.Remove(move_text);
        Destroy(move_text);
        yield return true;
    }

    /// <summary>
    /// Scales obj by 1.15 in x and y, then tweens it to (1, 1, 1) rather than back to its starting
    /// scale, so an original with a non-unit scale ends at unit scale.
    /// </summary>
    IEnumerator paramScaleChangeEffect(GameObject obj)
    {        
        iTween.ScaleBy(obj, iTween.Hash("amount", PARAM_SCALE_CHANGE_EFFECT_SCALE, "time", PARAM_SCALE_CHANGE_EFFECT_TIME,
                                                                                    "easetype", PARAM_SCALE_CHANGE_EFFECT_EASE_TYPE));
        yield return new WaitForSeconds(PARAM_SCALE_CHANGE_EFFECT_TIME);

        iTween.ScaleTo(obj, iTween.Hash("scale", PARAM_ORIGINAL_SCALE, "time", PARAM_SCALE_CHANGE_EFFECT_TIME,
                                                                                    "easetype", PARAM_SCALE_CHANGE_EFFECT_EASE_TYPE));
        yield return true;
    }

    /// <summary>
    /// Makes a tracked clone of obj under the same parent, with obj's local scale and position, so
    /// the clone overlays the original; returns null for a null obj.
    /// </summary>
    GameObject getCloneObj(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }

        RectTransform original_transform = obj.gameObject.GetComponent<RectTransform>();
        // The position given here is overwritten after SetParent below.
        GameObject clone = Instantiate(obj, original_transform.localPosition, original_transform.localRotation);
        m_textObjectList.Add(clone);
        
        clone.AddComponent<TextUpdater>();

        RectTransform clone_transform = clone.GetComponent<RectTransform>();
        clone_transform.SetParent(obj.gameObject.transform.parent);
        clone_transform.localScale = original_transform.localScale;
        clone_transform.localPosition = original_transform.localPosition;

        return clone;
    }

    /// <summary>
    /// With _is_format_id true, _format is first passed through TextDataManager.Change and the
    /// result becomes the format; both callers pass true, so e_TextFormat is handled that way.
    /// </summary>
    string getChangeSingleFormat(string _format, string val, bool _is_format_id = false)
    {
        string format = _format;
        if (_is_format_id)
        {
            format = TextDataManager.Change(_format);
        }

        return TextFormatter.Format(format, val);
    }


    /// <summary>
    /// A list of effect pattern.  
    /// 性が異なるものはこのクラスではなく別Classにて管理する
    /// </summary>
    [System.Serializable]
    public class EffectSetting
    {
        /// <summary>
        /// Chooses the path in EffectStart: ADD runs addAnimation, SUB runs subAnimation, and NUM
        /// starts nothing and returns false.
        /// </summary>
        public enum Type
        {
            ADD,
            SUB,
            NUM,
        }

        public Type e_EffetType;

        /// <summary>
        /// The alpha of e_EffectFontColor is the target of the ADD fade-in and the start of the SUB
        /// fade-out.
        /// </summary>
        public Color e_EffectFontColor = new Color(0, 100/255.0f, 255/255.0f, 255/255.0f);
        public Color e_EffectFontOutlineColor = new Color(165 / 255.0f, 200/ 255.0f, 255/255.0f, 255 / 255.0f);
        /// <summary>
        /// Fade duration: the fade-in before the move in ADD, the fade-out after the move in SUB.
        /// </summary>
        public float e_TextWaitTime = 0.3f;
        /// <summary>
        /// Duration of the move and scale tweens in both types.
        /// </summary>
        public float e_TextAnimTime = 0.5f;
        /// <summary>
        /// Local offset from the original: where the ADD clone starts and where the SUB clone ends.
        /// </summary>
        public Vector3 e_TextPos = new Vector3(30.0f, 17.0f, 0);
        /// <summary>
        /// ADD starts the clone at this scale and shrinks it back; SUB multiplies the clone's scale
        /// by it.
        /// </summary>
        public Vector3 e_TextAnimScale = new Vector3(4.0f, 4.0f, 1.0f);

        /// <summary>
        /// Also eases the SUB fade; e_TextAlphaEase is used only by the ADD fade-in.
        /// </summary>
        public iTween.EaseType e_TextScaleEase;
        public iTween.EaseType e_TextAlphaEase;
        public iTween.EaseType e_TextMoveEase = iTween.EaseType.linear;       

    }

}
