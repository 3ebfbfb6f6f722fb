/*
 * Holds the master-disciple roster state from the server as a process-wide singleton that panels
 * and screens read and overwrite. The first access creates a GameObject whose Awake registers it,
 * keeps it across scene loads and moves it under the common object.
 */
using UnityEngine;
using System.Collections.Generic;

//===========================================================
// <summary>弟子名簿マネージャクラス</summary>
//===========================================================
public class InviteManager : MonoBehaviour {

	public string mReStudiedTime = "0000-00-00 00:00:00";	// 再弟子入り日時

	public OtherUser mTeacherUser = null;	// 師匠情報
	public int mStudentCount = 0;			// 弟子保持数

	public CheeringHistory mCheeringHistory = null;	// 応援履歴情報

	public List<StudentUser> mStudentUsers = null;	// 弟子情報

	public int mStudentGraduateCount = 0;	// 弟子卒業人数
	public int mStudentTotalCount = 0;		// 弟子累計人数

	public SpreadTime mSpreadTime;			// 普及会切替メッセージ表示時間

	public List<AwardItem> mAwardItems = null;	// 獲得アイテム
	public List<AwardItem> mAwardResults = null;	// 獲得できなかったアイテム

	public List<GetItem> mCheerAwardResults = null;	// 獲得できなかった応援報酬

	// 変更フラグ.
	public bool m_IsChange = false;

	//---------------------------------
	/// <summary>シングルトンインスタンス.</summary>
	private static InviteManager s_instance = null;
	public static InviteManager Instance {
		get {
			if(s_instance==null) {
				GetInstance();
			}
			return s_instance;
		}
	}
	/// <summary>
	/// Adding the component runs Awake at once, which assigns s_instance, so the return after
	/// creation gives the new instance.
	/// </summary>
	public static InviteManager GetInstance() {
		if(s_instance==null) {
			GameObject go = new GameObject();
			go.AddComponent<InviteManager>();
			go.name = "InviteManager";
		}

		return s_instance;
	}
	public void Awake() {
		// A second copy destroys its own GameObject before registering, so the first instance
		// stays the only one.
		if(s_instance!=null) {
			GameObject.Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);	// 応援履歴画面から「ＴＯＰ」に戻ったとき、キャプションが下がったままになっています。

		// インスタンスを保存.
		s_instance = this;

		// CommonObject配下に移動.
		CommonObject.Instance.Attach(gameObject);
	}
}
