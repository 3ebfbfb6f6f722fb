/*
 * Scales a fullscreen fade object to the screen on wake, then runs fades through FaderGame while
 * tinting its own GameObject with iTween. Awake finds the CutScene and puts the fader on hold.
 * FadeIn runs once per instance and lets the cut scene be skipped. FadeOut can repeat and clears
 * the cut scene's parameter boards. Destroying the object starts an alpha-max fade-in.
 */
using UnityEngine;

public class ScreenFadeInOut : MonoBehaviour
{
    private bool m_isFadeIn = false;

    public UnityEngine.Color fadeInColor = new UnityEngine.Color(0,0,0,0);
    public UnityEngine.Color fadeOutColor = new UnityEngine.Color(0,0,0,0);
    
    public CutScene cutScene;

	void Awake ()
    {   
        // 최대/최소 화면 비율 
        {
            // 비율 구하기
            float rateX = (float)Screen.width / 960f;
            if (rateX < 1f)
            {
                rateX = 1f;
            }

            float rateY = (float)Screen.height / 640f;
            if (rateY < 1f)
            {
                rateY = 1f;
            }

            // Takes the smaller of the two ratios, each floored at 1. For example, 1920x1080 gives
            // rateX 2 and rateY 1.6875, so rate is 1.6875, or about 2.53 after the 1.5 factor.
            float rate = rateX;
            if (rate > rateY)
            {
                rate = rateY;
            }

            // 흔들림을 최소화하기 위해 조정값 추가 
            {
                rate *= 1.5f;
            }
            
            Vector3 scaleV = this.gameObject.transform.localScale;
            scaleV.x *= rate;
            scaleV.y *= rate;
            scaleV.z *= 1f;
            this.gameObject.transform.localScale = scaleV;
        }

        cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
        FaderGame.Instance.FadeChange(FaderBase.State.FADE_HOLD);
    }

	public void FadeIn()
    {
        if (m_isFadeIn == false)
        {
            m_isFadeIn = true;
            FaderGame.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, true);
            iTween.ColorTo(this.gameObject, fadeInColor, 0.25f);
            // cutScene must have been found in Awake, since it is used here without a null check.
            cutScene.canNotSkip = false;
        }
    }

    public void FadeOut()
    {
        FadeOut(0.25f);
    }
    public void FadeOut(float fade_out_time)
    {
        FaderGame.Instance.FadeStart(Fader.Type.FADE_OUT, fade_out_time, true);
        // The color tween always takes 0.25 seconds, whatever fade_out_time the fader is given.
        iTween.ColorTo(this.gameObject, fadeOutColor, 0.25f);

        if (cutScene != null)
        {
            cutScene.ClearParamBoards();
        }
    }

    void OnDestroy()
    {
        FaderGame.Instance.FadeStart(Fader.Type.FADE_IN_ALPHA_MAX, 0.25f, false);
    }
}
