/*
 * Shows a pressed overlay while a pointer is held on this UI element and hides it on release.
 * Awake first looks for a child named PressBlack when no overlay is assigned, then calls the
 * virtual Init hook that subclasses can override.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonFilter : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject e_PressedObject;

    // Use this for initialization
    void Awake()
    {
        EditorInit();
        Init();
    }

    [ContextMenu("EditorInit")]
    public void EditorInit()
    {
        if(e_PressedObject == null)
        {
            Transform trans = gameObject.transform.Find("PressBlack");
            if(trans != null)
            {
                e_PressedObject = trans.gameObject;
            }
        }
    }

    protected virtual void Init()
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (e_PressedObject != null)
        {
            e_PressedObject.SetActive(true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (e_PressedObject != null)
        {
            e_PressedObject.SetActive(false);
        }
    }
}
