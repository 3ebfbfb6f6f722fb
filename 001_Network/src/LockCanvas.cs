/*
 * Blocks pointer input on an object and its children by toggling a CanvasGroup's blocksRaycasts,
 * without changing any colors. Init uses an existing CanvasGroup and saves its blocksRaycasts, or
 * adds a new group. OnDestroy then restores the saved value or destroys the group it added.
 */
using UnityEngine;

public class LockCanvas : MonoBehaviour {
	private bool m_locked;
	private CanvasGroup m_group;

	private bool m_is_create;
	private bool m_backup_block_raycast;

	public bool mLocked {
		get {
			return m_locked;
		}
		set {
			if(value != m_locked){
				m_locked = value;
				Locked(m_locked);
			}
		}
	}

	void Awake(){
		Init();
	}

	void OnDestroy()
	{
		if(mLocked){
			m_locked = false;
			Locked(m_locked);
		}

		// 生成したオブジェクトなら解放する
		if(m_is_create == false){
			m_group.blocksRaycasts = m_backup_block_raycast;
		}
		else{
			Object.Destroy(m_group);
		}
	}

	protected virtual void Init(){
		m_group = gameObject.GetComponent<CanvasGroup>();
		if(m_group == null){
			m_is_create = true;
			m_group = gameObject.AddComponent<CanvasGroup>();
		}
		else{
			m_backup_block_raycast = m_group.blocksRaycasts;
		}
	}

	protected virtual void Locked(bool _lock){
		if(_lock){
			m_group.blocksRaycasts = false;
		} else {
			// Unlocking always sets true; the saved value is put back only in OnDestroy.
			m_group.blocksRaycasts = true;
		}
	}
}
