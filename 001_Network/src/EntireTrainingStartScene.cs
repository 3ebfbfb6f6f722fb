/*
 * Sets up a training start scene. Awake registers the scene with SceneChanger and hides it, stores
 * it as sceneObject[0], initializes three attackers and three defenders, and registers plane
 * shadows for the field, ball and players. Players are shown only for the time that setup takes.
 * Update counts down a two-second timer and then reveals sceneObject[1], and init restores the
 * timer and skip flag.
 */
using UnityEngine;

public class EntireTrainingStartScene : EntireTrainingBaseScene
{
	// ------ POSITIVE METHODS ------

	// Use this for initialization
	void Awake() 
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.ENTIRE_TRAINING_START , this );
		ActivateScene( false , false );

		EntireTraining.GetInstance().sceneObject[ 0 ] = gameObject;
		EntireTraining.GetInstance().SetStadium();

		TeamManager.ShowPlayers();

		// Attackers get second arguments 9, 8 and 7 and a false last flag. Defenders get 1, 2 and
		// 3 and a true last flag.
		eAttacker[ 0 ].Init( 0 , 9 , false , false );
		eAttacker[ 1 ].Init( 0 , 8 , false , false );
		eAttacker[ 2 ].Init( 0 , 7 , false , false );

		eDifender[ 0 ].Init( 0 , 1 , false , true );
		eDifender[ 1 ].Init( 0 , 2 , false , true );
		eDifender[ 2 ].Init( 0 , 3 , false , true );


		//モブシャドウ設定-----------------------

		//ライト基本設定
		PlaneShadow.changeLight();

		//メインフィールドの設定
		PlaneShadow.setReceiver( "Field 1" );

		//ボール
		if( (Object)eBallObject != null )
		{
			PlaneShadow.setBallCaster( eBallObject.transform.parent.name );
		}

		//キャラ
		foreach( EntireTrainingPlayer player in eShadowObject )
		{
			// Casting to UnityEngine.Object uses Unity's overloaded comparison, so destroyed
			// players are skipped as well as empty slots.
			if( (Object)player != null )
			{
				PlaneShadow.setCaster( player.GetShadowObject() );
			}
		}

		//---------------------------------------

		TeamManager.HidePlayers();
	}

	void Start () 
	{
		mScene = SceneChanger.SceneName.ENTIRE_TRAINING_START;

		m_timer = 2.0f;	//最初に表示させないために追加

		Sound.Play( Sound.BGM.ID_001 , true );
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( gameObject.activeInHierarchy == false )
		{
			return;
		}

		// This block runs only while the timer is non-negative, so sceneObject[1] is activated
		// once, on the frame the timer first drops below zero, unless mIsAllSkip is set. A
		// finished touch inside that window calls OnButtonClickSkip.
		if( m_timer >= 0 )
		{
			m_timer -= Time.deltaTime;

			if( m_timer < 0 && mIsAllSkip == false )
			{
				EntireTraining.GetInstance().sceneObject[ 1 ].SetActive( true );
			}

			if( Input.touchCount > 0 )
			{
				if( Input.GetTouch( 0 ).phase == TouchPhase.Ended )
				{
					OnButtonClickSkip();
				}
			}
		}
	}

	// ------ OVERRIDE METHODS ------
	protected override void init()
	{
		m_timer			= 2.0f;	//最初に表示させないために追加
		mIsAllSkip		= false;

		PlayerAvatar.AvatarGenerator.Instance.GenerateEnable = false;
		EntireTraining.GetInstance().SetStadium();
	}

	//------ MEMBER VARIABLE -------

	public EntireTrainingPlayer[] eAttacker = new EntireTrainingPlayer[ 3 ];
	public EntireTrainingPlayer[] eDifender = new EntireTrainingPlayer[ 3 ];

	public EntireTrainingPlayer[] eShadowObject = new EntireTrainingPlayer[ 6 ];
	//7人は６ちゃんでGKのシャドウは挙げない

	public GameObject eBallObject;

	private float m_timer;
}
