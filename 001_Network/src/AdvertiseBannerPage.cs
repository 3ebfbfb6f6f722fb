/*
 * Switches this object's Image between an on sprite and an off sprite.
 */
using UnityEngine;
using UnityEngine.UI;


public class AdvertiseBannerPage : MonoBehaviour
{
    public Sprite e_OnImage;
    public Sprite e_OffImage;

    private Image m_image;






    public void Awake()
    {
        if( e_OnImage == null ) { }
        if( e_OffImage == null ) { }
    }

    public void Start()
    {
        // The Image is fetched in Start, so Switch must not be called before Start has run.
        m_image = GetComponent< Image >();
        if( m_image == null ) { }
    }

    public void Switch(bool is_on)
    {
        if( is_on )
        {
            m_image.sprite = e_OnImage;
        }
        else
        {
            m_image.sprite = e_OffImage;
        }
    }
}
