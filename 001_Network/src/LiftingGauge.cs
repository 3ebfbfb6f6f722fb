/*
 * Trick gauge UI that cycles Grow, Fill, Burst and back to Grow. Each phase has its own
 * GameObject, Animator and AnimationControler, indexed by the GaugeState value. Points only count
 * during Grow. Each AddGaugePoint resumes the Grow animation, and Update pauses it once its
 * progress passes the filled fraction, so the animation follows the points. A phase ends when its
 * controller reports m_IsFinish. A press during Fill turns on trick mode, and the end of Burst
 * clears everything. Init must run before Update, because it assigns m_uiPress.
 */
using UnityEngine;
using UnityEngine.UI;

public class LiftingGauge : MonoBehaviour {

	public enum GaugeState
	{
		Grow,
		Fill,
		Burst,
		Max
	}

	/// <summary>
	/// All three arrays are indexed by (int)GaugeState: Grow 0, Fill 1, Burst 2.
	/// </summary>
	public GameObject[] eGauge = new GameObject[3];
    public GameObject eGaugeBody;
    public GameObject eBorder;

    public Animator[] eAnimator = new Animator[3];
    public AnimationControler[] eAnimatorCtr = new AnimationControler[3];

    private GaugeState m_state;
	private int m_gauge_val;
	private Button m_gaugeButton;
	private bool m_isTrickMode;

	/// <summary>
	/// m_gauge_val divided by mGuageMax; Update compares it with the Grow animation's normalized
	/// time.
	/// </summary>
	private float m_gauge_normalize_val;
	
	private UIPress m_uiPress;

    public void Init(bool isMaxStart)
    {
		if(isMaxStart)
		{
			m_gauge_normalize_val = 1.0f;
			m_gauge_val = LiftingDefineManager.mInstance.mGuageMax;
			m_state = GaugeState.Fill;
		}
		else
		{
			m_gauge_normalize_val = 0.0f;
			m_gauge_val = 0;
			m_state = GaugeState.Grow;
		}
    
        m_isTrickMode = false;
        for(int i = 0; i < eAnimator.Length; i++)
        {
            Animator anim = eAnimator[i];
            AnimationControler ctr = eAnimatorCtr[i];
            if(ctr != null)
            {
                ctr.m_IsFinish = false;
            }
            if(anim != null)
            {
                anim.gameObject.SetActive(false);
            }
        }

		// The button and UIPress come from the Fill phase's object.
		m_gaugeButton = eGauge[1].GetComponent<Button>();
		m_gaugeButton.enabled = true;
		m_uiPress = eGauge[1].GetComponent<UIPress>();

        int n = (int)m_state;
        eGauge[n].SetActive(true);
        switch(m_state)
        {
        case GaugeState.Grow:
            // Grow starts paused at the start of TrickGaugeUp. Body and border stay hidden until
            // points arrive.
            eAnimator[n].Play("TrickGaugeUp");
            eAnimator[n].speed = 0.0f;
            eAnimatorCtr[n].m_IsFinish = false;
			eGaugeBody.SetActive(false);
			eBorder.SetActive(false);
            break;
        case GaugeState.Fill:

            break;
        case GaugeState.Burst: break;
        }
    }

    void Update()
    {
		if(m_gauge_val > 0)
		{
			eGaugeBody.SetActive(true);
			eBorder.SetActive(true);
		}
		else
		{
			eGaugeBody.SetActive(false);
			eBorder.SetActive(false);
		}
		// The press is polled every frame; OnClickTrickStart ignores it outside Fill or when trick
		// mode is already on.
		if(m_uiPress.IsPress)
		{
			OnClickTrickStart();
		}
		// o keeps the old phase index so its object can be deactivated after n moves on.
		int o = (int)m_state;
        int n = (int)m_state;
        if(eAnimatorCtr[n] != null && eAnimatorCtr[n].m_IsFinish)
        {
            switch(m_state)
            {
            case GaugeState.Grow:
                m_state = GaugeState.Fill;
                n = (int)m_state;
                eGauge[o].SetActive(false);
                eGauge[n].SetActive(true);
                eAnimator[n].Play("Normal");
                eAnimatorCtr[n].m_IsFinish = false;
                break;
            case GaugeState.Burst:
                // The end of Burst resets the points, the fraction and trick mode, so the gauge
                // starts empty.
                m_state = GaugeState.Grow;
                m_gauge_val = 0;
                m_isTrickMode = false;
				m_gauge_normalize_val = 0.0f;
                n = (int)m_state;
                eGauge[o].SetActive(false);
                eGauge[n].SetActive(true);
                eAnimator[n].Play("TrickGaugeUp");
                eAnimatorCtr[n].m_IsFinish = false;
                break;
            case GaugeState.Fill:
                m_state = GaugeState.Burst;
                n = (int)m_state;
                eGauge[o].SetActive(false);
                eGauge[n].SetActive(true);
                eAnimator[n].Play("TrickGaugeDown");
                eAnimatorCtr[n].m_IsFinish = false;
                break;
            }
        }
		else if(m_state == GaugeState.Grow
			&& eAnimator[n] != null)
		{
			// Index 0 is Grow's animator. With mGuageMax 100 and 40 points the fraction is 0.4, so
			// the animation stops once normalizedTime exceeds 0.4.
			Animator anim = eAnimator[0];
			AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo(0);
			if(m_gauge_normalize_val < state.normalizedTime)
			{
				eAnimator[n].speed = 0.0f;
			}
		}
			
    }

    public void SetGaugeButtonEnable(bool enable)
    {
		m_gaugeButton.enabled = enable;
    }

	public void AddGaugePoint(int point)
    {
        // Points outside Grow are dropped. There is no clamp, so the fraction can go past 1.
        if(m_state == GaugeState.Grow)
        {
            m_gauge_val += point;
			m_gauge_normalize_val = (float)m_gauge_val / LiftingDefineManager.mInstance.mGuageMax;
			int n = (int)m_state;
			if(eAnimator[n] != null && eAnimatorCtr[n] != null)
			{
				eAnimator[n].speed = 1.0f;
				eAnimatorCtr[n].m_IsFinish = false;
			}
        }
    }

    public bool IsTrickMode()
    {
        return m_isTrickMode;
    }

    public void OnClickTrickStart()
    {
		// Trick mode can only be entered once per cycle; the Burst reset clears it.
		if(m_state == GaugeState.Fill && !m_isTrickMode)
		{
			m_isTrickMode = true;
			int n = (int)m_state;
	        eAnimator[n].SetTrigger("Pressed");
	        eAnimatorCtr[n].m_IsFinish = false;
		}
    }
}
