/*
 * Fades edge shadow images on a scroll list according to how far the list is scrolled: a mask's
 * alpha falls to 0 as the list reaches that mask's end, and the mask becomes opaque white once the
 * content is at least eStartFade away from that end. Start hides all four masks, caches the
 * ScrollRect's own and content RectTransforms, and turns off raycast blocking on the canvas group.
 * Update then runs every frame. Vertical lists read the scrollbar value and the height of
 * eScrollTrans, horizontal lists read the content's anchored position, and each pair of masks is
 * shown or hidden together with its scroll source.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListShadowController : MonoBehaviour
{
	private static float FADE_SPAN;

    #region Members
    public RectTransform eScrollTrans;
    public ScrollRect    eScrollRect;
    private RectTransform mScrollRectTrans = null;
    private RectTransform mContentsTrans = null;
    public Image         eImageMaskUp;
    public Image         eImageMaskDown;
    public Image         eImageMaskLeft;
    public Image         eImageMaskRight;
    public CanvasGroup   eCanvasGroup;
    /// <summary>
    /// Fade length: a mask goes from alpha 0 to fully opaque over this many units of scroll
    /// distance. Start replaces zero or below with 100, so the divisions in Update never divide by
    /// zero or flip sign.
    /// </summary>
    public float         eStartFade = 100.0f;
    public Scrollbar     eScrollbar;
    public bool          eIsHorizontal;   // 横方向のListか?

    /// <summary>
    /// Cached scrollbar GameObject; in vertical mode its activeInHierarchy decides whether the up
    /// and down masks are shown.
    /// </summary>
    private GameObject    m_windowScrollbar;   // active検知用
    #endregion

    #region Functions
    void Start()
    {
        if(eImageMaskUp != null){
            eImageMaskUp.gameObject.SetActive(false);
        }

        if(eImageMaskDown != null){
            eImageMaskDown.gameObject.SetActive(false);
        }

        if(eImageMaskLeft != null){
            eImageMaskLeft.gameObject.SetActive(false);
        }

        if(eImageMaskRight != null){
            eImageMaskRight.gameObject.SetActive(false);
        }

        if(eScrollbar != null){
            m_windowScrollbar = eScrollbar.gameObject;
        }

        // With blocksRaycasts off, this group and its children no longer catch pointer events,
        // which pass through to whatever lies underneath.
        if(eCanvasGroup != null){
            // ブロックを外す
            eCanvasGroup.blocksRaycasts = false;
        }

        if(eScrollRect != null){
            mScrollRectTrans = eScrollRect.GetComponent<RectTransform>();
            mContentsTrans  = eScrollRect.content.GetComponent<RectTransform>();
        }

        if(eStartFade <= 0.0f){
            eStartFade = 100;
        }
    }


    void Update()
    {
        if(eIsHorizontal == false){
            if(m_windowScrollbar.activeInHierarchy == true){
                if(eImageMaskUp.gameObject.activeInHierarchy == false){
                    eImageMaskUp.gameObject.SetActive(true);
                }
                if(eImageMaskDown.gameObject.activeInHierarchy == false){
                    eImageMaskDown.gameObject.SetActive(true);
                }

                #region 上
                RectTransform _trans = eScrollTrans;
                float _height = _trans.sizeDelta.y;
                // Distance scrolled away from the scrollbar's value-1 end, in height units. With
                // height 500 and value 0.9, _down is 50, so with eStartFade 100 the up mask gets
                // alpha 0.5. Value 1 gives 0 and a fully transparent up mask.
                float _down = (1.0f - eScrollbar.value) * _height;
                if(_down < eStartFade){
                    float _rate = _down / eStartFade;
                    eImageMaskUp.color = new Color(1.0f, 1.0f, 1.0f, _rate);
                }
                else{
                    eImageMaskUp.color = Color.white;
                }
                #endregion

                #region 下
                // Mirror of the up case, measured from the other end. With height 500 and
                // eStartFade 100, the down mask starts fading once _down passes 400, and at value
                // 0 (_down 500) its alpha reaches 0.
                if(_down > _height - eStartFade){
                    float _rate = (_height - _down) / eStartFade;
                    eImageMaskDown.color = new Color(1.0f, 1.0f, 1.0f, _rate);
                }
                else{
                    eImageMaskDown.color = Color.white;
                }
                #endregion
            }
            else{
                if(eImageMaskUp.gameObject.activeInHierarchy == true){
                    eImageMaskUp.gameObject.SetActive(false);
                }
                if(eImageMaskDown.gameObject.activeInHierarchy == true){
                    eImageMaskDown.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // 横方向のScrollRectが非表示の場合もあり得る
            if(mScrollRectTrans != null && mScrollRectTrans != null){
                // Horizontal mode shows the left and right masks whenever Start cached the
                // ScrollRect transforms, without looking at any scrollbar.
                if(eImageMaskLeft.gameObject.activeInHierarchy == false){
                    eImageMaskLeft.gameObject.SetActive(true);
                }
                if(eImageMaskRight.gameObject.activeInHierarchy == false){
                    eImageMaskRight.gameObject.SetActive(true);
                }

                RectTransform _scrollTrans = mScrollRectTrans;
                RectTransform _boardTrans = mContentsTrans;
                // Fraction of the scrollable range already passed. Content 1000 wide in a 400-wide
                // view at anchored x -300 gives 300 / 600 = 0.5, which _left turns into 200 of the
                // view width; with eStartFade 100 that leaves both masks opaque white.
                float _leftRate = (-_boardTrans.anchoredPosition.x) / (_boardTrans.sizeDelta.x - _scrollTrans.sizeDelta.x);
                float _width = _scrollTrans.sizeDelta.x;
                float _left = _leftRate * _width;
                if(_left < eStartFade){
					float _rate = _left / eStartFade;
					// Clamping keeps alpha within 0..1 when the content is dragged past either
					// end, since _left then drops below zero or exceeds the width.
					if(_rate < 0.0f){
						_rate = 0.0f;
					}
					else if(_rate > 1.0f){
						_rate = 1.0f;
					}
                    eImageMaskLeft.color = new Color(1.0f, 1.0f, 1.0f, _rate);
                }
                else{
                    eImageMaskLeft.color = Color.white;
                }

                // Right edge: the alpha is (_width - _left) / eStartFade, so the mask fades out
                // over the last eStartFade units before the content's right end.
                if(_left > _width - eStartFade){
					float _rate = (_width - _left) / eStartFade;
					if(_rate < 0.0f){
						_rate = 0.0f;
					}
					else if(_rate > 1.0f){
						_rate = 1.0f;
					}
                    eImageMaskRight.color = new Color(1.0f, 1.0f, 1.0f, _rate);
                }
                else{
                    eImageMaskRight.color = Color.white;
                }
            }
            else
            {
                if(eImageMaskLeft.gameObject.activeInHierarchy == true){
                    eImageMaskLeft.gameObject.SetActive(false);
                }
                if(eImageMaskRight.gameObject.activeInHierarchy == true){
                    eImageMaskRight.gameObject.SetActive(false);
                }
            }
        }
    }
    #endregion
}
