/*
 * Stretches a UI element on one or both axes by how much wider the display is than the
 * CanvasScaler's reference resolution. Awake computes the factor once and passes it to
 * ExpandRectTransform, which multiplies either sizeDelta or localScale. The factor uses the camera
 * aspect in Screen Space - Camera mode, and the screen size otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class RectExpander : MonoBehaviour
{
    public enum EXPANDS_IN { SIZE, SCALE }
    public EXPANDS_IN ExpandsIn;

    public bool ApplyToX;
    public bool ApplyToY;
    /// <summary>
    /// When true, Awake skips the change unless the factor exceeds 1, so displays that are narrower
    /// than or equal to the reference keep the authored size.
    /// </summary>
    public bool EnableOnlyIfWiderThanCanvasSize = true;


    // 除算のコストを避けるキャッシュ付きのディバイダ
    private static CachingDivider referenceRatioDivider;
    /// <summary>
    /// Static, so every RectExpander shares both dividers.
    /// </summary>
    private static CachingDivider screenRatioDivider;

    public static void ExpandRectTransform( RectTransform t, float factor, EXPANDS_IN mode, bool apply_to_x, bool apply_to_y )
    {
        switch( mode )
        {
        case EXPANDS_IN.SIZE:
            Vector2 newSize = t.sizeDelta;
            {
                if( apply_to_x ) { newSize.x *= factor; }
                if( apply_to_y ) { newSize.y *= factor; }
            }
            if( apply_to_x || apply_to_y )
            {
                // new size takes effect NOT FASTER than the next frame
                Rect tempRectSizeBeforeAssignNewSize = t.rect;
                t.sizeDelta = newSize;
            }
            break;
        case EXPANDS_IN.SCALE:
            Vector3 newScale = t.localScale;
            {
                if( apply_to_x ) { newScale.x *= factor; }
                if( apply_to_y ) { newScale.y *= factor; }
            }
            if( apply_to_x || apply_to_y )
            {
                t.localScale = newScale;
            }
            break;
        }
    }

    private static float screenAspectRatio()
    {
        var res = screenRatioDivider.Divide( Screen.width, Screen.height );
        return res;
    }

    private static float actualAspectRatio( CanvasScaler scaler )
    {
        float aspectRatio = 1f;

        var canvas = scaler.GetComponent<Canvas>();
        if( canvas.renderMode == RenderMode.ScreenSpaceCamera && canvas.worldCamera != null )
        {
            aspectRatio = scaler.GetComponent<Canvas>().worldCamera.aspect;
        }
        else
        {
            aspectRatio = screenAspectRatio();
        }

        return aspectRatio;
    }


    public void Awake()
    {
        var scaler = GetComponentInParent<CanvasScaler>();
        // This is height over width of the reference, the inverse of the actual width-over-height
        // ratio, so their product is the actual ratio divided by the reference ratio. Example: a
        // 1920x1080 reference gives 0.5625, a 2340x1080 screen gives about 2.167, and the factor
        // is about 1.22.
        float referenceAspectRatio = referenceRatioDivider.Divide( scaler.referenceResolution.y, scaler.referenceResolution.x );
        float actualRatio = actualAspectRatio( scaler );
        float expand_factor = actualRatio * referenceAspectRatio;
        if( EnableOnlyIfWiderThanCanvasSize && 1.0f >= expand_factor ) { return; }

        var t = GetComponent<RectTransform>();
        ExpandRectTransform( t, expand_factor, ExpandsIn, ApplyToX, ApplyToY );
    }
}
