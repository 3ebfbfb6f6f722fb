/*
 * Snaps a horizontal ScrollRect to a child. When a drag ends, it picks the active child closest to
 * the centre line, and Update then eases the content toward that child each frame. Starting a new
 * drag or calling Stop cancels the pending target, and CenterOn sets a target directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// スクロールの子を中央に寄せる。ドラッグを離すと一番近い子に寄せ、
/// 寄せ終わったら親に OnCenter(子の GameObject) を送る
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class CenterOnChild : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public float e_Speed = 10f;

    private Transform m_target = null;

    /// <summary>ドラッグ中か</summary>
    public bool IsDrag { get; private set; }

    public void CenterOn(Transform target)
    {
        m_target = target;
    }

    public void Stop()
    {
        m_target = null;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        IsDrag = true;
        m_target = null;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        IsDrag = false;
        RectTransform content = GetComponent<ScrollRect>().content;
        float best = float.MaxValue;
        foreach (Transform child in content)
        {
            // A child is centred when content x equals minus its x, so content x plus child x is
            // its distance from centre. Example: content at -300 and a child at 320 give 20.
            float distance = Mathf.Abs(content.anchoredPosition.x + ((RectTransform)child).anchoredPosition.x);
            if (child.gameObject.activeSelf && distance < best)
            {
                best = distance;
                m_target = child;
            }
        }
    }

    private void Update()
    {
        if (m_target == null)
        {
            return;
        }
        RectTransform content = GetComponent<ScrollRect>().content;
        Vector2 pos = content.anchoredPosition;
        float goal = -((RectTransform)m_target).anchoredPosition.x;
        // Moves a fraction deltaTime * e_Speed of the remaining gap, capped at the whole gap.
        // Within 1 unit it snaps exactly and sends OnCenter up the hierarchy, with no error if
        // nothing receives it.
        pos.x = Mathf.Lerp(pos.x, goal, Mathf.Clamp01(Time.deltaTime * e_Speed));
        if (Mathf.Abs(pos.x - goal) < 1f)
        {
            pos.x = goal;
            GameObject target = m_target.gameObject;
            m_target = null;
            content.anchoredPosition = pos;
            SendMessageUpwards("OnCenter", target, SendMessageOptions.DontRequireReceiver);
            return;
        }
        content.anchoredPosition = pos;
    }
}
