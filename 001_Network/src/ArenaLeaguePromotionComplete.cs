/*
 * Plays a class promotion effect. Init loads the before and after class textures and puts them on
 * the main images and every effect image. It shifts them down by offsets taken from a rank table
 * and then activates the object. Update steps through a state machine in this order: wait for the
 * intro animation to finish, wait for OnClickButton, play the out animation, then deactivate the
 * object and invoke the callback passed to StartEffect.
 */
using UnityEngine;

public class ArenaLeaguePromotionComplete : MonoBehaviour {
	
	public GameObject e_Emblem;
	public GameObject e_EmblemEffect;
	public GameObject e_EmblemEffect2;
	public Animator e_Animator;
	public AnimationControler e_AnimCtrl;
	public UnityEngine.UI.RawImage[] e_EffectAfterRankEffects = new UnityEngine.UI.RawImage[0];
	public UnityEngine.UI.RawImage[] e_EffectBeforeRankEffects = new UnityEngine.UI.RawImage[0];
	public UnityEngine.UI.RawImage e_AfterRankImage;
	public UnityEngine.UI.RawImage e_BeforeRankImage;
	public delegate void Callback(ArenaLeaguePromotionComplete instance);
	
	private Callback m_callback;
	/// <summary>
	/// Indexed by rank minus one, so before and after must each be from 1 to 7.
	/// </summary>
	private readonly int[] TBL_POS = new int[] {44, 39, 36, 28, 16, 1, 0};
	private enum STATE {
		IN,
		CLICK_WAIT,
		OUT,
		FINISH,
	}
	private STATE m_state;

	public void Init(int before, int after,ref System.Collections.Generic.Dictionary<int, Texture> class_texture_dict)
	{
		var tmpAfterRank = after -1;
		var tmpBeforeRank = before -1;
		var afterImage = ArenaClassesDataManager.LoadClassImage(after, ref class_texture_dict);
		var beforeImage = ArenaClassesDataManager.LoadClassImage(before, ref class_texture_dict);

		e_AfterRankImage.texture = afterImage;
		e_BeforeRankImage.texture = beforeImage;

		// For example, after=2 reads TBL_POS[1]=39 and lowers the after image and its effects by
		// 39.
		var afterPos = -TBL_POS[tmpAfterRank];
		e_AfterRankImage.transform.AddLocalPositionY(afterPos);

		for (int i = 0; i < e_EffectAfterRankEffects.Length; ++i)
		{
			e_EffectAfterRankEffects[i].texture = afterImage;
			e_EffectAfterRankEffects[i].transform.AddLocalPositionY(afterPos);
		}

		// The before image moves half as far, with integer division truncating toward zero. For
		// example, before=2 gives -39/2 = -19.
		var beforePos = -TBL_POS[tmpBeforeRank]/2;
		e_BeforeRankImage.transform.AddLocalPositionY(beforePos);

		for (int i = 0; i < e_EffectBeforeRankEffects.Length; ++i)
		{
			e_EffectBeforeRankEffects[i].texture = beforeImage;
			e_EffectBeforeRankEffects[i].transform.AddLocalPositionY(beforePos);
		}

		gameObject.SetActive(true);
	}

	public void StartEffect(int before, int after, ref System.Collections.Generic.Dictionary<int, Texture> class_texture_dict, Callback cb)//アニメーションが終わった時に飛んでくるコールバック
	{
		Init(before, after, ref class_texture_dict);
		m_callback = cb;
	}
	public void Awake()
	{
		m_state = STATE.IN;
		// The finish flag is cleared so the IN state waits for the intro animation instead of
		// seeing a flag left set earlier.
		e_AnimCtrl.m_IsFinish = false;
	}
	// Use this for initialization
	public void Start()
	{
		Sound.Play(Sound.JINGLE.ID_003);
	}
	
	// Update is called once per frame
	public void Update()
	{
		switch (m_state)
		{
		case STATE.IN:
			// 終了？
			if (e_AnimCtrl.m_IsFinish)
			{
				m_state = STATE.CLICK_WAIT;
			}
			break;
		case STATE.CLICK_WAIT:
			break;
		case STATE.OUT:
			if (e_AnimCtrl.m_IsFinish)
			{
				m_state = STATE.FINISH;
			}
			break;
		case STATE.FINISH:
			// Once the object is inactive, Unity stops calling Update, so the callback runs in
			// that one frame.
			GameStateManager.DeactivateChildren(gameObject, false);
			gameObject.SetActive(false);

			if (m_callback != null)
			{
				m_callback(this);
			}
			break;
		}
	}
	
	public void OnClickButton()
	{
		if (m_state == STATE.CLICK_WAIT)
		{
			Sound.StopJingle();
			Sound.PlayDecideSE();
			m_state = STATE.OUT;
			e_Animator.Play("ArenaClassRankUpOut");
			// The finish flag is cleared after starting the out animation so OUT waits for that
			// animation, not the intro's finish.
			e_AnimCtrl.m_IsFinish = false;
		}
	}
}
