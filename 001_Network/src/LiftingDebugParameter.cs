/*
 * Inspector tool that overrides cross-fade timings and plays a fixed list of motions. Each
 * MotionSetting names a pair of motions. While Start has not yet run, OnValidate stores a copy of
 * that pair's current LiftingDefineManager.FadeList entry. InitMotion first writes each setting
 * into FadeList, or restores the stored copy for inactive settings. It then loads the first two
 * entries of eMotionList, and SetNextMotionDebug steps through the rest.
 */
using UnityEngine;
using Lifting;

[System.Serializable]
public class MotionSetting
{
	public PlayerAnim preAnim;
	public PlayerAnim nextAnim;
	public int start;
	public int fade;
	public int offset;
	public int hit;
	public bool active = true;
	/// <summary>
	/// Copy of the FadeList entry taken in OnValidate, put back when the setting is made inactive.
	/// </summary>
	CrossFadeInfo m_info;

	public CrossFadeInfo GetBaseInfo()
	{
		return m_info;
	}

	public void SetBaseInfo(CrossFadeInfo _info)
	{
		// A copy is stored rather than the reference, so it stays independent of the table entry.
		m_info = new CrossFadeInfo(_info);
	}
}

public class LiftingDebugParameter : MonoBehaviour {

	[Range(0.0f,5.0f)]
	public float eTimeScale;

	public PlayerAnim[] eMotionList;

	private int m_id;

	private PlayerAnim m_anim = PlayerAnim.Invalid;
	public PlayerAnim mAnim
	{
		get{return m_anim;}
	}
	private PlayerAnim m_nextAnim = PlayerAnim.Invalid;
	public PlayerAnim mNextAnim
	{
		get{return m_nextAnim;}
	}

	public MotionSetting[] eMotionSetting;

	private bool m_isRunning;

	// Use this for initialization
	void Start () {
		m_isRunning = true;
	}

	void OnValidate()
	{
		// Snapshots are taken only until Start sets m_isRunning.
		if(!m_isRunning && eMotionSetting != null)
		{
			int length = LiftingDefineManager.FadeList.Length;
			foreach ( var setting in eMotionSetting ) {
				if(setting.preAnim == PlayerAnim.Invalid || setting.nextAnim == PlayerAnim.Invalid) continue;
				int preMotion = (int)setting.preAnim;
				// Left-side motions fold back to their right-side row through mReverseID, because
				// the table only has right-side rows.
				if(preMotion >= (int)PlayerAnim.Reverse_Start)
				{
					AnimData data = LiftingDefineManager.MotionList[(int)preMotion];
					preMotion = data.mReverseID;
				}
				int nextMotion = (int)setting.nextAnim;
				if(nextMotion >= (int)PlayerAnim.Reverse_Start)
				{
					AnimData data = LiftingDefineManager.MotionList[(int)nextMotion];
					nextMotion = data.mReverseID;
				}
				// The table is Reverse_Start (33) columns wide. For example, Failed (31) followed
				// by Stand (0) gives 31*33+0 = 1023.
				int index = preMotion * (int)PlayerAnim.Reverse_Start + nextMotion;
				if(index < 0 || index > length) continue;
				setting.SetBaseInfo(LiftingDefineManager.FadeList[index]);
			}
		}
	}

	void SetCrossFadeSetting()
	{
		if(eMotionSetting != null)
		{
			int length = LiftingDefineManager.FadeList.Length;
			foreach ( var setting in eMotionSetting ) {
				bool restore = false;
				// An inactive setting with a snapshot restores it. An inactive setting without one
				// is skipped.
				if(!setting.active && setting.GetBaseInfo() != null)
				{
					restore = true;
				}
				else if(!setting.active || setting.preAnim == PlayerAnim.Invalid || setting.nextAnim == PlayerAnim.Invalid)
					continue;

				int preMotion = (int)setting.preAnim;
				if(preMotion >= (int)PlayerAnim.Reverse_Start)
				{
					AnimData data = LiftingDefineManager.MotionList[(int)preMotion];
					preMotion = data.mReverseID;
				}
				int nextMotion = (int)setting.nextAnim;
				if(nextMotion >= (int)PlayerAnim.Reverse_Start)
				{
					AnimData data = LiftingDefineManager.MotionList[(int)nextMotion];
					nextMotion = data.mReverseID;
				}
				int index = preMotion * (int)PlayerAnim.Reverse_Start + nextMotion;

				if(index < 0 || index > length) continue;
				if(restore)
				{
					LiftingDefineManager.FadeList[index] = setting.GetBaseInfo();
				}
				else
				{
					//次のアニメのtimeが今は使われてない.
					CrossFadeInfo info = LiftingDefineManager.FadeList[index];
					// The existing mTime is kept. The other four values come from the setting in
					// hundredths, so fade 25 becomes 0.25.
					float time = info.mTime;
					float start = setting.start / 100f;
					float fade = setting.fade / 100f;
					float offset = setting.offset / 100f;
					float hit = setting.hit / 100f;
					CrossFadeInfo temp = new CrossFadeInfo(time,start,fade,offset,hit);
					LiftingDefineManager.FadeList[index] = temp;
				}
			}
		}
	}

	public void InitMotion()
	{
		m_id = 0;
		m_anim = PlayerAnim.Invalid;
		m_nextAnim = PlayerAnim.Invalid;
		// Settings are applied to the table on every InitMotion, before the motion list is read.
		SetCrossFadeSetting();

		if(eMotionList != null && eMotionList.Length > 0)
		{
			// m_anim takes the first entry and m_nextAnim the second if there is one. m_id is left
			// at the index of m_nextAnim.
			m_anim = eMotionList[m_id];
			if(m_id + 1 < eMotionList.Length)
			{
				m_id++;
				m_nextAnim = eMotionList[m_id];
			}
		}
	}

	public bool SetNextMotionDebug()
	{
		// The next motion becomes current. Once the list is exhausted this returns false and
		// leaves m_nextAnim at the last entry, so both fields then hold the same motion.
		m_anim = m_nextAnim;
		m_id++;
		if(m_id < eMotionList.Length)
		{
			m_nextAnim = eMotionList[m_id];
			return true;
		}
		else
		{
			return false;
		}
	}
}
