/*
 * Animates a UI object in or out by driving one visible value from 0 to 1 for enter types, or from
 * 1 to 0 for exit types, over a given duration. StartTransition records the base anchored
 * position, stops any running transition and starts the coroutine. On each frame the coroutine
 * eases the elapsed time with EaseOutQuint. apply then turns the visible value into alpha, a
 * horizontal offset or a scale, depending on the type. Attach finds or adds the component, so each
 * object keeps one instance, and on_complete runs once after the final frame.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// キャリア画面のリスト・パネル切り替えトランジション。
/// 対象オブジェクトに付けて、フェード(CanvasGroup のアルファ)・ワイプ(横位置)・
/// アコーディオン(横スケール)・ポップアップ(全体スケール)で出入りさせる
/// </summary>
public class CareerListTransition : MonoBehaviour
{
    public enum TransitionType
    {
        ENTER_FADE,
        EXIT_FADE,
        ENTER_WIPE,
        EXIT_WIPE,
        ENTER_WIPE_BACK,
        ENTER_ACCORDION,
        EXIT_ACCORDION,
        ENTER_FADE_ACCORDION,
        EXIT_FADE_ACCORDION,
        ENTER_POPUP,
        EXIT_POPUP,
    }

    /// <summary>アコーディオンの伸縮の基準位置</summary>
    public enum AccordionPivot
    {
        LEFT,
        MIDDLE,
        RIGHT,
    }

    /// <summary>
    /// This is the position the object returns to, with x forced to 0, so wipes and accordions
    /// always settle at x = 0 whatever x the object had when started.
    /// </summary>
    private Vector2 m_basePos;

    /// <summary>
    /// オブジェクトにトランジションを付ける (既にあればそれを返す)
    /// </summary>
    public static CareerListTransition Attach(GameObject obj)
    {
        CareerListTransition transition = obj.GetComponent<CareerListTransition>();
        if (transition == null)
        {
            transition = obj.AddComponent<CareerListTransition>();
        }
        return transition;
    }

    public static CareerListTransition Attach(Component component)
    {
        return Attach(component.gameObject);
    }

    public static float EaseOutQuint(float from, float to, float time)
    {
        // Time is clamped and reversed so the curve starts fast and slows down: at time 0.5, t =
        // 0.5 and the result is from + (to - from) * (1 - 0.03125), about 97% of the way.
        float t = 1f - Mathf.Clamp01(time);
        return from + (to - from) * (1f - t * t * t * t * t);
    }

    public static float EaseOutQuad(float from, float to, float time)
    {
        // Same shape with a square instead of a fifth power: time 0.5 gives 75% of the way.
        float t = 1f - Mathf.Clamp01(time);
        return from + (to - from) * (1f - t * t);
    }

    /// <summary>
    /// トランジション開始。実行中のものは止めて、終わったら on_complete を呼ぶ
    /// </summary>
    public void StartTransition(TransitionType type, AccordionPivot pivot, System.Action on_complete, float duration)
    {
        // Stopping first means an interrupted transition never calls its on_complete.
        StopAllCoroutines();
        RectTransform rect = GetComponent<RectTransform>();
        if (rect != null)
        {
            m_basePos = rect.anchoredPosition;
            m_basePos.x = 0f;
        }
        StartCoroutine(transition(type, pivot, on_complete, duration));
    }

    private IEnumerator transition(TransitionType type, AccordionPivot pivot, System.Action on_complete, float duration)
    {
        bool enter = type == TransitionType.ENTER_FADE || type == TransitionType.ENTER_WIPE || type == TransitionType.ENTER_WIPE_BACK
            || type == TransitionType.ENTER_ACCORDION || type == TransitionType.ENTER_FADE_ACCORDION || type == TransitionType.ENTER_POPUP;
        float time = 0f;
        while (true)
        {
            // A duration of 0 or less jumps straight to 1, so apply runs once with the final value
            // and on_complete fires in the same frame. Example: with a duration of 0.2 s at 60
            // fps, about 0.083 is added per frame, and time reaches 1 after 12 frames.
            time = (duration > 0f) ? Mathf.Min(1f, time + Time.deltaTime / duration) : 1f;
            float rate = EaseOutQuint(0f, 1f, time);
            apply(type, pivot, enter ? rate : 1f - rate);
            if (time >= 1f)
            {
                break;
            }
            yield return null;
        }
        if (on_complete != null)
        {
            on_complete();
        }
    }

    /// <summary>
    /// 表示度 visible (0:消えている 1:表示) を反映する
    /// </summary>
    private void apply(TransitionType type, AccordionPivot pivot, float visible)
    {
        RectTransform rect = GetComponent<RectTransform>();
        float width = (rect != null) ? rect.rect.width : 0f;
        switch (type)
        {
            case TransitionType.ENTER_FADE:
            case TransitionType.EXIT_FADE:
                setAlpha(visible);
                break;
            case TransitionType.ENTER_WIPE:
            case TransitionType.EXIT_WIPE:
            case TransitionType.ENTER_WIPE_BACK:
                if (rect != null)
                {
                    // Only ENTER_WIPE comes in from the right with a positive offset; EXIT_WIPE
                    // and ENTER_WIPE_BACK use the left side, so at visible 0 the object sits one
                    // full width to the left.
                    float dir = (type == TransitionType.ENTER_WIPE) ? 1f : -1f;
                    rect.anchoredPosition = m_basePos + new Vector2(dir * width * (1f - visible), 0f);
                }
                break;
            case TransitionType.ENTER_ACCORDION:
            case TransitionType.EXIT_ACCORDION:
            case TransitionType.ENTER_FADE_ACCORDION:
            case TransitionType.EXIT_FADE_ACCORDION:
                transform.localScale = new Vector3(visible, 1f, 1f);
                if (rect != null)
                {
                    // 基準位置を固定したまま縮める
                    float pivot_x = (pivot == AccordionPivot.LEFT) ? 0f : (pivot == AccordionPivot.MIDDLE) ? 0.5f : 1f;
                    // Shifts the object so the chosen edge stays put while the x scale shrinks.
                    // Example: rect pivot 0.5, LEFT pivot, width 200 and visible 0.5 give (0 -
                    // 0.5) * 200 * 0.5 = -50, which cancels the 50 the left edge moved inward.
                    rect.anchoredPosition = m_basePos + new Vector2((pivot_x - rect.pivot.x) * width * (1f - visible), 0f);
                }
                if (type == TransitionType.ENTER_FADE_ACCORDION || type == TransitionType.EXIT_FADE_ACCORDION)
                {
                    setAlpha(visible);
                }
                break;
            case TransitionType.ENTER_POPUP:
            case TransitionType.EXIT_POPUP:
                transform.localScale = Vector3.one * visible;
                setAlpha(visible);
                break;
        }
    }

    private void setAlpha(float alpha)
    {
        // A CanvasGroup is added on first use, so any object that fades gets one even if none was
        // placed on it.
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group == null)
        {
            group = gameObject.AddComponent<CanvasGroup>();
        }
        group.alpha = alpha;
    }
}
