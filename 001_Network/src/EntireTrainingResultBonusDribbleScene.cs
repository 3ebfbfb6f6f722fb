/*
 * Sets up the dribble bonus clip. Awake registers the scene with SceneChanger and deactivates it,
 * then stores it in EntireTraining's scene slot 2 and sets the stadium. Players are shown while
 * the user's slot footballer becomes the attacker and two opponent defenders copy positions 1 and
 * 2. Shadows are then wired and the players hidden again. Start sets a two-second timer that
 * Update counts down while the object is active.
 */
using UnityEngine;

public class EntireTrainingResultBonusDribbleScene : EntireTrainingBaseScene{

	public EntireTrainingPlayer eAttacker;
	public EntireTrainingPlayer[] eDifender = new EntireTrainingPlayer[2];
	public GameObject eBallObject;
	public EntireTrainingPlayer[] eShadowObject = new EntireTrainingPlayer[3];
	private float m_timer = 0.0f;
	//------------------------------------------------------------------------
	//生成
	//------------------------------------------------------------------------
	void Awake(){
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.BONUS_DRIBBLE, this);
		ActivateScene(false, false);

		EntireTraining.GetInstance().sceneObject[2] = gameObject;
		EntireTraining.GetInstance().SetStadium();

		TeamManager.ShowPlayers();

		eAttacker.Init(EntireTraining.GetInstance().mSlotUserFootballerId, 0, false, false);
		eDifender[0].Init(0, 1, false, true);
		eDifender[1].Init(0, 2, false, true);

		PlaneShadow.changeLight();
		PlaneShadow.setReceiver("Field 1");
		if(eBallObject != null){
			// PlaneShadow receives the name of the ball's parent object, not the ball itself.
			PlaneShadow.setBallCaster(eBallObject.transform.parent.name);
		}
		for(int i = 0; i < eShadowObject.Length; ++i){
			if(eShadowObject[i] != null){
				PlaneShadow.setCaster(eShadowObject[i].GetShadowObject());
			}
		}

		TeamManager.HidePlayers();
	}

	//------------------------------------------------------------------------
	//起動
	//------------------------------------------------------------------------
	void Start(){
		mScene = SceneChanger.SceneName.BONUS_DRIBBLE;
		m_timer = 2.0f;
	}

	//------------------------------------------------------------------------
	//更新
	//------------------------------------------------------------------------
	void Update () {
		if(!gameObject.activeInHierarchy){
			return;
		}

		// Once the timer drops below zero it is no longer decremented, so NextScene fires at most
		// once; if mIsAllSkip is set on that frame, this script never advances.
		if(m_timer >= 0.0f){
			m_timer -= Time.deltaTime;
			if(m_timer < 0.0f && !mIsAllSkip){
				EntireTraining.GetInstance().NextScene();
			}
		}
	}
}
