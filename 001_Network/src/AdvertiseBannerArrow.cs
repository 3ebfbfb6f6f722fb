/*
 * Shows or hides the arrow by activating its GameObject.
 */
using UnityEngine;


public class AdvertiseBannerArrow : MonoBehaviour
{
    public void SetVisible(bool is_visible)
    {
        gameObject.SetActive(is_visible);
    }
}
