/*
 * Destroys its game object at start unless the result's shot type matches shotTypeToLive. With
 * excludeSelectedShotType set the rule flips, so that only a matching shot type destroys it.
 */
using UnityEngine;

public class GameObjectSuicide_byShot : MonoBehaviour
{
	public FinishPattern.ShotType shotTypeToLive;
	public bool excludeSelectedShotType;

	void Start()
	{
		CutScene cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;

		//除外フラグが立っていない場合
		if( !excludeSelectedShotType ) {
			//ショットのタイプが生存フラグと異なる場合
			if (shotTypeToLive != cutScene.theResult.m_WhichTypeOfShot)
			{
				//削除
				Destroy(this.gameObject);
			}
		//除外フラグが立っている場合
		} else {
			//ショットのタイプが生存フラグと等しい場合
			if (shotTypeToLive == cutScene.theResult.m_WhichTypeOfShot)
			{
				//削除
				Destroy(this.gameObject);
			}
		}
	}
}
