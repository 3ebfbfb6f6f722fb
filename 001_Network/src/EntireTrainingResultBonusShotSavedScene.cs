/*
 * Sets up the shot-saved bonus clip, where the user's slot footballer is the goalkeeper. Awake
 * registers with SceneChanger, deactivates the scene, takes EntireTraining's scene slot 2 and sets
 * the stadium. With team players shown, it sets up an opponent attacker and a home-side defender,
 * wires plane shadows, and hides the players again. After Start sets two seconds, Update counts
 * down while active and then advances to the next scene unless all are skipped.
 */
using UnityEngine;

public class EntireTrainingResultBonusShotSavedScene : EntireTrainingBaseScene{
	
	public EntireTrainingPlayer eAttacker;
	public EntireTrainingPlayer eKeeper;
	public EntireTrainingPlayer eDifender;
	public GameObject eBallObject;
	public EntireTrainingPlayer[] eShadowObject = new EntireTrainingPlayer[3];
	private float m_timer = 0.0f;
	//------------------------------------------------------------------------
	//生成
	//------------------------------------------------------------------------
	void Awake(){
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.BONUS_SHOTSAVED, this);
		ActivateScene(false, false);

		EntireTraining.GetInstance().sceneObject[2] = gameObject;
		EntireTraining.GetInstance().SetStadium();
		
		TeamManager.ShowPlayers();

		// Position 9 falls back to slot 0 when the team has nine or fewer field players.
		eAttacker.Init(0, 9, false, true);
		eKeeper.Init(EntireTraining.GetInstance().mSlotUserFootballerId, 0, true, false);
		// As a non-opponent with ID 0, this defender keeps ID 0 and borrows only position 1's
		// index.
		eDifender.Init(0, 1, false, false);

		PlaneShadow.changeLight();
		PlaneShadow.setReceiver("Field 1");
		if(eBallObject != null){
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
		mScene = SceneChanger.SceneName.BONUS_SHOTSAVED;
		m_timer = 2.0f;
	}
	
	//------------------------------------------------------------------------
	//更新
	//------------------------------------------------------------------------
	void Update () {
		if(!gameObject.activeInHierarchy){
			return;
		}
		
		// The guard stops the countdown after it goes negative, so NextScene is called at most
		// once and not at all if mIsAllSkip is set at expiry.
		if(m_timer >= 0.0f){
			m_timer -= Time.deltaTime;
			if(m_timer < 0.0f && !mIsAllSkip){
				EntireTraining.GetInstance().NextScene();
			}
		}
	}
}
