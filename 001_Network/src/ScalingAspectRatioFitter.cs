/*
 * Scales a RectTransform uniformly so it fits a frame rect, which is e_Frame or the parent's
 * RectTransform when e_Frame is unset. fit runs on enable and every Update, but only rescales when
 * either cached aspect ratio reports IsExpired for its current rect. Awake must run first to cache
 * m_rectTransform.
 */
using UnityEngine.UI;

[UnityEngine.RequireComponent (typeof(UnityEngine.RectTransform))]
public class ScalingAspectRatioFitter : UnityEngine.MonoBehaviour
{
    public UnityEngine.RectTransform e_Frame;

    private UnityEngine.RectTransform m_rectTransform;
    private CachedAspectRatio m_myAspectRatio = new CachedAspectRatio ();
    private CachedAspectRatio m_frameAspectRatio = new CachedAspectRatio ();

    public float MyAspectRatio {
        get {
            var rectangle = m_rectTransform.rect;
            return this.m_myAspectRatio.Get (rectangle);
        }
    }
    public float FrameAspectRatio {
        get {
            var rectangle = this.e_Frame.rect;
            return this.m_frameAspectRatio.Get (rectangle);
        }
    }

    /// <summary>
    /// Returns false only when no frame is set and there is no parent. Once found, the parent is
    /// kept in e_Frame.
    /// </summary>
    private bool prepare ()
    {
        if (this.e_Frame == null) {
            if (this.m_rectTransform.parent == null)
                return false;

            e_Frame = this.m_rectTransform.parent.GetComponent<UnityEngine.RectTransform> ();
        }
        return true;
    }

    private void fit ()
    {
        var prepared = prepare ();
        if (prepared) {
            var rectangle = m_rectTransform.rect;
            if (this.m_myAspectRatio.IsExpired (rectangle) || this.m_frameAspectRatio.IsExpired (e_Frame.rect)) {
                // Uses the height ratio when this rect's ratio is below the frame's. For example,
                // a frame height of 600 over a rect height of 300 gives a scale of 2.
                var useHeight = this.MyAspectRatio < this.FrameAspectRatio;
                float scale;
                if (useHeight) {
                    scale = this.e_Frame.rect.height / rectangle.height;
                } else {
                    scale = this.e_Frame.rect.width / rectangle.width;
                }

                // Z stays 1, so only X and Y are scaled.
                this.m_rectTransform.localScale = new UnityEngine.Vector3 (scale, scale, 1.0f); 
            }
        }
    }

    void Awake ()
    {
        this.m_rectTransform = this.GetComponent<UnityEngine.RectTransform> ();
    }

    void OnEnable ()
    {
        this.fit ();
    }

    void Update ()
    {
        this.fit ();
    }
}
