/*
 * Provides an OnButtonClick handler whose empty body makes clicks do nothing.
 */
using UnityEngine;

public class ScreenMask : MonoBehaviour
{
    public void OnButtonClick()
    {
    }
}
