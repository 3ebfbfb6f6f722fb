/*
 * Places an SNS share button under a marker object. AttachPostTrigger finds the first anchor in
 * the root or its descendants, including inactive ones, and asks it for a trigger; it returns null
 * when there is no anchor.
 */
using UnityEngine;

/// <summary>
/// SNSの投稿ボタン管理コンポネント
/// 
/// 投稿ボタンプレハブを下にぶらさげて、
/// 場所を制御する
/// </summary>
public class SNSPostTriggerAnchor : MonoBehaviour
{
	//--------------------------------------------------------------
	// public
	//--------------------------------------------------------------
    
	/// <summary>
	/// インスタンス化するプレハブが入っているフィールド
	/// </summary>
	public GameObject eSNSPostTriggerPrefab = null;

	/// <summary>
	/// ルートオブジェクトにつけられているSNSポストトリガーアンカーコンポーネントを見つけ、
	/// 投稿ボタントリガーを生成する
	/// </summary>
	/// <param name="root_obj"></param>
	public static SNSPostTrigger AttachPostTrigger( GameObject root_obj )
	{
		SNSPostTrigger result = null;
		
		SNSPostTriggerAnchor anchor = root_obj.GetComponentInChildren<SNSPostTriggerAnchor>(true);
		if(null != anchor)
		{
			result = anchor.createPostTrigger();
		}
		
		return result;
	}

	/// <summary>
	/// ポストトリガーオブジェクトをClone或いは取得して子供につける
	/// </summary>
	SNSPostTrigger createPostTrigger()
	{
		// Creates a button only when the anchor has no children, so repeated calls reuse the first
		// one; any existing child blocks creation.
		if(0 == this.transform.childCount)
		{
			// プレハブ格納がnullの時は、リソースから探す。
			GameObject obj = null;
			if(null != this.eSNSPostTriggerPrefab)
			{
				obj = this.eSNSPostTriggerPrefab;
			}
			else
			{
				// Without an assigned prefab, the prefab is loaded from the Resources path that
				// SNSPostTrigger defines.
				obj = Resources.Load(SNSPostTrigger.SNS_POST_TRIGGER_RESOURCES_PATH) as GameObject;
			}
            
			GameObject clonedPostButton = (GameObject)Instantiate(obj);
			ObjectUtil.AttachChild(this.gameObject, clonedPostButton);
		}

		// Includes inactive children; returns null if no child carries the component.
		return this.GetComponentInChildren<SNSPostTrigger>(true);
	}
}
