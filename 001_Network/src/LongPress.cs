/*
 * Repeats onLongPress while the pointer is held down, speeding up as the press continues. Pointer
 * down can fire the event once right away, then schedules the first repeat eIntervalAction later.
 * Each repeat in Update multiplies the interval by eChangeSpan until it reaches
 * eIntervalActionLimit. Times come from Time.realtimeSinceStartup, so timeScale does not affect
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class LongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool eCallEventFirstPress = false;
    public UnityEvent onLongPress = new UnityEvent();
    public float eIntervalAction = 0.25f;
    public float eIntervalActionLimit = 0.1f;
    public float eChangeSpan = 0.8f;

    private float m_nextTime = 0f;
    private float m_intervalAction = 0.1f;

    public bool isPressed { get; private set; }
    void OnEnable()
    {
        isPressed = false;
    }

    void Update()
    {
        if (isPressed && m_nextTime < Time.realtimeSinceStartup)
        {
            onLongPress.Invoke();

            // With the defaults, repeats fire at 0.25, 0.45, 0.61, 0.738 and 0.8404 seconds. After
            // that, 0.08192 is clamped to 0.1, and every later repeat comes 0.1 apart.
            if (m_intervalAction > eIntervalActionLimit)
            {
                m_intervalAction *= eChangeSpan;
                if (m_intervalAction < eIntervalActionLimit)
                {
                    m_intervalAction = eIntervalActionLimit;
                }
            }

            m_nextTime = Time.realtimeSinceStartup + m_intervalAction;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(eCallEventFirstPress)
        {
            onLongPress.Invoke();
        }

        isPressed = true;
        m_intervalAction = eIntervalAction;
        m_nextTime = Time.realtimeSinceStartup + m_intervalAction;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        EndPress();
    }

    public void EndPress()
    {
        isPressed = false;
    }
}
