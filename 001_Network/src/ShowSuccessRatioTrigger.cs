/*
 * On trigger entry, picks an option number for the cut scene's success-rate update of the attack
 * parameter. The number is 1 by default and 11 for a branch scene. For a short-range free kick
 * with a FreeKick shot it is 12, unless the entering object is the shooter, or the second free
 * kicker in a ShortRangeFK shot.
 */
using UnityEngine;

public class ShowSuccessRatioTrigger : MonoBehaviour {

	//OPに変形が入った場合
    public bool e_IsBranchScene;    
    public CutScene e_CutScene;

	//OPの種類が追加されたときはここに追加する
	static int SHOW_ATTACK_STEP;
	static int SHOW_ATTACK_STEP_BRANCH;
	static int SHOW_ATTACK_STEP_SECOND_KICKER;	//第二FK

	//gizmoの色
	public Color e_GizmoColor;

    //成功確率を変動させるトリガー
    public void OnTriggerEnter(Collider target)
    {
        int OP = 1;
        if (e_IsBranchScene)
        {
			OP = 11;
        }

		//前回接触したコライダーがシューターでFK又はOF5でOF6が第二FKのとき
		if(e_CutScene is ShortRange_FreeKick){
			if(target.gameObject == e_CutScene.shooter && e_CutScene.shotType == FinishPattern.ShotType.FreeKick){
				return;
			}
			if(target.gameObject == e_CutScene.secondFreeKicker && e_CutScene.shotType == FinishPattern.ShotType.ShortRangeFK){
				return;
			}

			//OF5のときだけ別のコライダーにより切り替える
			if(e_CutScene.shotType == FinishPattern.ShotType.FreeKick){
				// This replaces 11 too, so a branch scene with a FreeKick shot still sends 12.
				OP = 12;
			}
		}

		if(e_CutScene != null)
		{
			e_CutScene.UpdateSuccessRate( FinishPattern.SuccessRateType.ATTACK_PARAM, OP );
		}
    }

	//OP中のコライダーをゲーム画面に表示
	void OnDrawGizmos()
	{
		// Expects a BoxCollider on this object; the collider's size is drawn as a cube at the
		// object's world position.
		Vector3 size = gameObject.GetComponent<BoxCollider>().size;
		Gizmos.color = e_GizmoColor;
		Gizmos.DrawCube(transform.position,size);
	}
}
