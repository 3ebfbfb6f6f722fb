/*
 * Shows one footballer's level-up result as a row and animates the experience count-up from the
 * old level and experience to the new ones. SetParam fills the texts and icons from the footballer
 * tables, then takes one of two paths. A single result requests a rendered face image and counts
 * up frame by frame in Update. A multi-result row jumps straight to the final values and only
 * waits for its animation to end. The dialog polls IsLevelupEnd, and SetGaugeSize draws a yellow
 * gauge for the animated progress and an orange one for the target.
 */
using UnityEngine;
using PlayerAvatar;

public class LevelUpPanel : MonoBehaviour {
	
	public UnityEngine.UI.RawImage eIconImage;
	public UnityEngine.UI.RawImage eIconFlag;
	public UnityEngine.UI.RawImage eIconPosition;
	public UnityEngine.UI.RawImage eIconSpecialty;
	public UnityEngine.UI.RawImage eIconRare;
	public UnityEngine.UI.Text eAwakeText;
	public UnityEngine.UI.Image eGaugeBase;
	public UnityEngine.UI.Image eGaugeOrange;
	public UnityEngine.UI.Image eGaugeYellow;
	public RectTransform e_PanelRect;

	public UnityEngine.UI.Text eNameText;
	public UnityEngine.UI.Text eLevelText;
	public UnityEngine.UI.Text eArrowText;
	public UnityEngine.UI.Text eLevelUpText;
	public UnityEngine.UI.Text eLevelUpTextFlash; // 表記ぶれ（同じ文章が入り込む）
	public UnityEngine.UI.Text eTotalExpText;
	public UnityEngine.UI.Text eTotalNumExpText;
	public UnityEngine.UI.Text eNextLevelText;
	public UnityEngine.UI.Text eNextLevelNumText;
	public UnityEngine.UI.Text eGetExpText;
	public UnityEngine.UI.Text eGetExpNumText;
	public UnityEngine.UI.Text eTitleText;
	
	/// <summary>
	/// Count-up speed in experience per second before eGuageRate; set to the current level's
	/// threshold, so at rate 1 a full level fills in about one second.
	/// </summary>
	private int addExperience = 1;
	/// <summary>
	/// Speed multiplier for the count-up; a value of 2 fills each level in about half a second.
	/// </summary>
	public float eGuageRate = 1.0f;
	
	/// <summary>
	/// Avatar created only as a render source for the face image; SetActive(false) cleans and
	/// destroys it.
	/// </summary>
	private PlayerAvatar.AvatarController m_avatar;
	
	// 初期化
	void Start(){ 
		if(eTitleText != null)
			eTitleText.text = TextDataManager.Change("MSG_COACHING_T_RESULT_PLAYER_INFO_HEADLINE");
		if(eIconImage != null) eIconImage.gameObject.SetActive(false);
	}

	public void SetActive(bool active)
	{
		this.gameObject.SetActive (active);

		if( !active && m_avatar != null )
		{
			m_avatar.CleanAvatar( AvatarController.AccessFlag.Normal );

			Destroy (m_avatar.gameObject);
			m_avatar = null;
		}
	}

	public Animator e_Anim;
	public AnimationControler e_AnimCtrl;
	
	private LevelUpReportData.ListItemParam mParam;
	/// <summary>
	/// Level shown during the count-up; it moves from m_OldLevel toward m_NewLevel, at most one
	/// step per frame.
	/// </summary>
	private int drawLevel;
	/// <summary>
	/// Whole-number experience inside drawLevel, copied from experienceFloat each frame and capped
	/// at the level threshold.
	/// </summary>
	private long levelExperience;

	/// <summary>
	/// Fractional experience inside the current level; it drives the yellow gauge and restarts at 0
	/// on each level-up.
	/// </summary>
	private float experienceFloat;

	/// <summary>
	/// Shown as the gained amount and added to m_OldExperience for the held total; on a tap or at
	/// the end it is set to m_Experience minus m_OldExperience.
	/// </summary>
	private float totalExperienceFloat; // 加算経験値

	/// <summary>
	/// Level table row for the rarity and drawLevel. Its experience is the threshold for leaving
	/// that level and the gauge maximum, so SetGaugeSize needs it to be non-null.
	/// </summary>
	private FootballerLevelData levelData;
	private CommonFootballerData footballerData;

	/// <summary>
	/// Text key for the arrow label, set in the inspector.
	/// </summary>
	public string e_ArrowTextKey;
	
	enum STATE
	{
		/// <summary>
		/// The order matters: IsLevelupEnd treats WAIT and every later value as finished.
		/// </summary>
		NONE = 0,
		UP_WAIT,
		WAIT,
		WAIT_ANIME_OFF,	// レべルアップ エフェクト演出終了待ち
	}
	
	/// <summary>
	/// Starts at NONE and stays there if SetFootBaller returns early, in which case IsLevelupEnd
	/// stays false.
	/// </summary>
	private STATE mState;
	
	/// <summary>
	/// レベルアップ終了判定
	/// </summary>
	public bool IsLevelupEnd()
	{
		// WAIT_ANIME_OFF also counts as finished, so multi-result rows report done before their
		// animation ends.
		if( (int)mState >= (int)STATE.WAIT ){
			return true;
		}
		return false;
	}

	// ゲージの最後の目盛りで止まるとは限らない
	void Update()
	{
		switch (mState) {
		case STATE.NONE:
				break;
			case STATE.UP_WAIT:
			{
				// Example: with a threshold of 500, rate 1 and a 0.02 second frame, addExp is 10
				// per frame.
				float addExp = addExperience * Time.deltaTime * eGuageRate;
				experienceFloat += addExp;
				// 可視化できるように加算経験値はわける
				totalExperienceFloat += addExp;
				
				// レベルアップしたか
				bool bLvUp = false;
				// タップしたか
				bool bTab = false;

				// A new first touch jumps to the final level and experience; the sounds play only
				// if a level was still to be gained. Every row still counting reads the same
				// touch, so one tap finishes them all.
				if(IsTouchBegan()){
					// まだレベルアップが残っていれば音を鳴らす
					if(drawLevel < mParam.m_NewLevel){
						Sound.Play(Sound.SE.ID_008);
						Sound.Play(Sound.JINGLE.ID_004);
					}
					drawLevel = mParam.m_NewLevel;
					levelExperience = mParam.m_LevelExperience;
					
					experienceFloat = mParam.m_LevelExperience;

					totalExperienceFloat = mParam.m_Experience - mParam.m_OldExperience;

					bTab = true;
				}

				levelExperience = (long)experienceFloat;
				
				if(bTab == false){
					// The level row for drawLevel is loaded here if it was not set yet.
					if(levelData == null){
						levelData = FootballerLevelDataManager.Get(footballerData.rarity_id, drawLevel);
					}					
					// Only one level is gained per frame. Example: 520 against a threshold of 500
					// takes 20 off the gained total, caps the level amount at 500 and raises
					// drawLevel by one; further down the new level restarts at 0.
					if(drawLevel < mParam.m_NewLevel && levelExperience >= levelData.experience){
						bLvUp = true;
						// 超過分は加算経験値から差し引く
						float over = levelExperience - levelData.experience;
						totalExperienceFloat -= over;
						
						levelExperience = levelData.experience;
						drawLevel++;
					}
				}

                // 目標のレベルと経験値に到達した場合
				if( mParam != null && drawLevel >= mParam.m_NewLevel && levelExperience >= mParam.m_LevelExperience ){
					levelExperience = mParam.m_LevelExperience;
					experienceFloat = mParam.m_LevelExperience;
					totalExperienceFloat = mParam.m_Experience - mParam.m_OldExperience;
				}

				// 所持経験値
				eTotalNumExpText.text = TextDataManager.Change("MSG_COMMON_T_NOWEXP_NUM").FormatWith((int)(mParam.m_OldExperience + totalExperienceFloat));

				// 次のレベルまで
				long nextExperience = 0;
				// Remaining amount is threshold minus current experience; a level-up or a tap
				// below may replace it.
				if( levelData != null ){
					nextExperience = levelData.experience - levelExperience;
				}

				// 今回得た分
				if(eGetExpNumText != null){
					eGetExpNumText.text = TextDataManager.Change("MSG_COMMON_T_GOTEXP_NUM_PLUS").FormatWith((int)totalExperienceFloat);
				}

				if(bTab == false){
					// レベルアップした瞬間
					if(bLvUp == true){
						Sound.Play(Sound.SE.ID_008);
						Sound.Play(Sound.JINGLE.ID_004);
						
						// レベルアップ矢印
						eArrowText.gameObject.SetActive(true);
						
						{
								string mae = TextDataManager.Change("MSG_COMMON_T_LEVEL");
								string ushiro = TextDataManager.Change("MSG_COMMON_T_LEVELNUM").FormatWith(drawLevel);
								
							eLevelUpText.text = mae + ushiro;
							if(eLevelUpTextFlash != null) eLevelUpTextFlash.text = mae + ushiro;
						}

						// テキストを緑にする
						eLevelUpText.color = new Color(0.0f,1.0f,0.0f,1.0f);
						
						SetAnimation("LevelUp");
						
						levelData = FootballerLevelDataManager.Get( footballerData.rarity_id, drawLevel );
						
						if( levelData != null  ){
							// 次のレベルまでの経験値
							int maxLv = FootballerLevelDataManager.GetLevelMax(footballerData.rarity_id,mParam.m_LimitBreak);
							// 次のレベルがあるなら。
							if(drawLevel < maxLv){
								nextExperience = levelData.experience - levelExperience;
								if(nextExperience < 0){
									nextExperience = 0;
								}
							}else{
								nextExperience = 0;
							}

							addExperience = levelData.experience;
						}
						
						// ゲージ演出
						SetGaugeSize(STATE.UP_WAIT);
						
						// 経験値を0
						levelExperience = 0;
						experienceFloat = 0;
					}
				}else{
					// タップしたとき
					{
						// レベルアップ矢印
						eArrowText.gameObject.SetActive(true);

						string mae = TextDataManager.Change("MSG_COMMON_T_LEVEL");
						string ushiro = TextDataManager.Change("MSG_COMMON_T_LEVELNUM").FormatWith(drawLevel);

						eLevelUpText.text = mae + ushiro;
						if(eLevelUpTextFlash != null) eLevelUpTextFlash.text = mae + ushiro;
					}
					
					// テキストを緑にする
					eLevelUpText.color = new Color(0.0f,1.0f,0.0f,1.0f);

					// After a tap drawLevel already equals m_NewLevel, so the row loaded and the
					// remaining amount belong to the final level.
					levelData = FootballerLevelDataManager.Get( footballerData.rarity_id, drawLevel );

					if( levelData != null  ){
						// 次のレベルまでの最大経験値
						int maxLv = FootballerLevelDataManager.GetLevelMax(footballerData.rarity_id,mParam.m_LimitBreak);
						
						// 次のレベルがあるなら。
						if(drawLevel < maxLv){
							nextExperience = levelData.experience - levelExperience;
							if(nextExperience < 0){
								nextExperience = 0;
							}
						}else{
							nextExperience = 0;
						}
						
						addExperience = levelData.experience;
					}
					
					// ゲージ演出
					SetGaugeSize(STATE.UP_WAIT);
				}
				
				// The yellow gauge is redrawn every frame from experienceFloat.
				SetGaugeSize(STATE.NONE);
				// 次のレベルまで
				eNextLevelNumText.text = TextDataManager.Change("MSG_COMMON_T_NEXTEXP_NUM").FormatWith(nextExperience);

				// 目標に到達したら終了
				if( mParam != null && drawLevel >= mParam.m_NewLevel && levelExperience >= mParam.m_LevelExperience ){
					SetGaugeSize(STATE.NONE);
					
					// ゲージ演出
					SetGaugeSize(STATE.UP_WAIT);
					mState = STATE.WAIT;
				}
				break;
			}
			// 待ち状態
			case STATE.WAIT:
				break;
		// アップエフェクト
		case STATE.WAIT_ANIME_OFF:
			// Waits until the animation controller sets m_IsFinish, then stops the animator, moves
			// to WAIT and makes the level text and the arrow fully opaque.
			if (e_AnimCtrl.m_IsFinish) {
				// animatorを切る
				e_Anim.enabled = false;
				mState = STATE.WAIT;
				// テキストと矢印を不透明にする
				Color col = eLevelUpText.color;
				col.a = 1;
				eLevelUpText.color = col;
				
				col = eArrowText.color;
				col.a = 1;
				eArrowText.color = col;
			}
			break;
		}

	}
	
	/// <summary>
	/// Checks only the first touch and only its Began phase, so it is true on a single frame per
	/// tap; mouse input is not read.
	/// </summary>
	public static bool IsTouchBegan()
	{
		bool ret = false;
		if( Input.touchCount > 0 ){
			
			// タッチ情報を取得
			Touch t = Input.GetTouch(0);
			switch(t.phase){
				case TouchPhase.Began:	
					ret = true;
					break;
			}
		}
		
		return ret;
	}
	

	/// <summary>
	/// パラメータを設定する
	/// </summary>
	/// <param name="param">Parameter.</param>
	public void SetParam(LevelUpReportData.ListItemParam param ){
		// Clears the finish flag before setup, so WAIT_ANIME_OFF waits for a new finish signal.
		e_AnimCtrl.m_IsFinish = false;
		
		SetFootBaller(param);
		
		SetAnimation("Wait");
	}
	
	/// <summary>
	/// 選手により登録情報をセット
	///   レべルアップダイアログの一個一個の設定
	/// </summary>
	/// <param name="param">Parameter.</param>
	void SetFootBaller(LevelUpReportData.ListItemParam param){
		// A null param or an unknown footballer id stops setup early, leaving the state at NONE.
		if( param == null ){
			return;
		}
		
		// アップ情報を保持しておく
		mParam = param;
		
		// 選手情報を元にテキスト設定を行います。
		footballerData = PcFootballerDataManager.Get((int)param.m_Id);
		if( footballerData == null ){
			return;
		}
			
		// 単体ならアバターを表示する
		if(param.m_IsSingle == true){
			// アバターを生成して追加
			CreateAvatarImage((int)param.m_Id);
		}
		
		// 年齢文字列作成
		string playAgeText = string.Empty;
		if( footballerData.playing_year != null ){
			playAgeText = footballerData.playing_year;
		}

		// 特徴
		if( eIconSpecialty != null ){
			// The specialty icon is hidden when SetRarityShortImage returns false.
			if (!GameCommonManager.SetRarityShortImage (eIconSpecialty.gameObject, footballerData.other_pc_footballers_specialty_id)) {
				eIconSpecialty.gameObject.SetActive (false);
			}
		}
			
		// ポジション
		if( eIconPosition != null ){
			GameCommonManager.SetPositionImage(eIconPosition.gameObject,footballerData.position_id);
		}

		// レアリティ
		if( eIconRare != null ){
			GameCommonManager.SetRareStarImage(eIconRare.gameObject,footballerData.rarity_id);
		}

		// 国籍
		if( eIconFlag != null ){
			GameCommonManager.SetNationalityImage(eIconFlag.gameObject,footballerData.nationality_id,true);
		}
			
		OwnedFootballerData ownerdata = GameStateManager.SearchOwnedFootballerData(OwnedFootballerType.Pc, (int)param.m_Id);
		
		// 選手名（＋現在年齢）
		if(ownerdata != null && ownerdata.other_user_footballer_name != null){
			eNameText.text = TextDataManager.Change("MSG_COMMON_T_PLAYERNAME").FormatWith(ownerdata.other_user_footballer_name,playAgeText);
		}else{
			eNameText.text = TextDataManager.Change("MSG_COMMON_T_PLAYERNAME").FormatWith(footballerData.name,playAgeText);
		}

		// 素質表記
        if( eAwakeText != null && ownerdata != null ){
            eAwakeText.text = TextDataManager.Change("MSG_COMMON_T_PLAYER_AWAKE").FormatWith(ownerdata.awake_level);
            // The awake text is shown only for an awake level above 0; without owned data it keeps
            // its prefab state.
            eAwakeText.gameObject.SetActive((ownerdata.awake_level>0));
        }
        
        // レベル
        string textLevelWord = TextDataManager.Change("MSG_COMMON_T_LEVEL");
		eLevelText.text = textLevelWord + TextDataManager.Change("MSG_TEAMTRAINING_T_PLEVEL_RESULTNUM").FormatWith(param.m_OldLevel);
		eArrowText.text = TextDataManager.Change(e_ArrowTextKey);
		eLevelUpText.text = textLevelWord + TextDataManager.Change("MSG_TEAMTRAINING_T_PLEVEL_RESULTNUM_AFTER").FormatWith(param.m_NewLevel);
		if(eLevelUpTextFlash != null) eLevelUpTextFlash.text = textLevelWord + TextDataManager.Change("MSG_TEAMTRAINING_T_PLEVEL_RESULTNUM_AFTER").FormatWith(param.m_NewLevel);

		// 所持経験値
		eTotalExpText.text = TextDataManager.Change("MSG_COMMON_T_NOWEXP");
		eTotalNumExpText.text = TextDataManager.Change("MSG_COMMON_T_NOWEXP_NUM").FormatWith(param.m_OldExperience);

		// 経験値テキスト
		eNextLevelText.text = TextDataManager.Change("MSG_COMMON_T_NEXTEXP");

		if(eGetExpText != null)
			eGetExpText.text = TextDataManager.Change("MSG_COMMON_T_GETEXP");

		if(eGetExpNumText != null)
			eGetExpNumText.text = TextDataManager.Change("MSG_COMMON_T_GOTEXP_NUM_PLUS").FormatWith(0);

		levelData = FootballerLevelDataManager.Get( footballerData.rarity_id, param.m_NewLevel );
		// The old level row gives the pre-level-up remaining amount, threshold minus
		// m_OldLevelExperience; for example 500 minus 320 shows 180.
		FootballerLevelData levelData_before = FootballerLevelDataManager.Get( footballerData.rarity_id, param.m_OldLevel );
		// 次のレベルまで（アップ前の数値を出す）
		if(levelData_before != null){
			eNextLevelNumText.text = TextDataManager.Change("MSG_COMMON_T_NEXTEXP_NUM").FormatWith(levelData_before.experience - param.m_OldLevelExperience);
		}

		// 単体、複数によって演出を分ける
		if(param.m_IsSingle == false){
			// レベルアップ後の経験値
			drawLevel = param.m_NewLevel;
			// Multi-result rows skip the count-up. They show the new level and total experience at
			// once, and the remaining amount is 0 at or past the max level or when it would be
			// negative.
			levelExperience = param.m_LevelExperience;
			
			experienceFloat = param.m_LevelExperience;

			// 完了状態にして終了
			mState = STATE.WAIT_ANIME_OFF;
			eLevelUpText.text = textLevelWord + TextDataManager.Change("MSG_COMMON_T_LEVELNUM").FormatWith(param.m_NewLevel); // アップ後なので、昇格後の値。
			eTotalNumExpText.text = TextDataManager.Change("MSG_COMMON_T_NOWEXP_NUM").FormatWith(param.m_Experience);
			if(eLevelUpTextFlash != null) eLevelUpTextFlash.text = textLevelWord + TextDataManager.Change("MSG_COMMON_T_LEVELNUM").FormatWith(param.m_NewLevel);

			
			// マックスか判定する
			levelData = FootballerLevelDataManager.Get(footballerData.rarity_id, param.m_NewLevel);
			if(levelData != null){
				int next_exp = levelData.experience - param.m_LevelExperience;	// 上昇後が足りてない分だ。
				int maxLv = FootballerLevelDataManager.GetLevelMax(footballerData.rarity_id,param.m_LimitBreak);
				if(param.m_NewLevel >= maxLv || next_exp < 0){
					next_exp = 0;
				}
				eNextLevelNumText.text = TextDataManager.Change("MSG_COMMON_T_NEXTEXP_NUM").FormatWith(next_exp);
			}
		}else{
			// レベルアップ前の経験値
			drawLevel = param.m_OldLevel;
			// Single results start from the old level and experience and count up in Update. The
			// main level text shows the old level in white, while the flash text already holds the
			// new level.
			levelExperience = param.m_OldLevelExperience;

			experienceFloat = param.m_OldLevelExperience;

			mState = STATE.UP_WAIT;

			eLevelUpText.text = textLevelWord + TextDataManager.Change("MSG_COMMON_T_LEVELNUM").FormatWith(drawLevel);
			if(eLevelUpTextFlash != null) eLevelUpTextFlash.text = textLevelWord + TextDataManager.Change("MSG_COMMON_T_LEVELNUM").FormatWith(param.m_NewLevel);

			SetAnimation("LevelUpWait");

			// テキストを白にする
			eLevelUpText.color = new Color(1.0f,1.0f,1.0f,1.0f);

			levelData = FootballerLevelDataManager.Get( footballerData.rarity_id, drawLevel );
			if( levelData != null ){
				// addExperience is set to the old level's threshold, so the first level fills in
				// about one second at rate 1.
				addExperience = levelData.experience;
			}
		}
		
		// levelData is reloaded for drawLevel, which the count-up and both gauges read; the gauge
		// calls below need it to be non-null.
		levelData = FootballerLevelDataManager.Get(footballerData.rarity_id, drawLevel);
		SetGaugeSize( STATE.NONE );
		// ゲージ更新
		SetGaugeSize( STATE.UP_WAIT );

	}

	/// <summary>
	/// ゲージサイズを経験値　パーセンテージに応じて設定変更
	/// </summary>
	/// <returns><c>true</c>, if gauge size was set, <c>false</c> otherwise.</returns>
	bool SetGaugeSize(STATE type){
		// NONE draws the yellow gauge as experienceFloat divided by the threshold. Any other value
		// draws the orange gauge, full while levels remain to be gained, otherwise
		// m_LevelExperience divided by the threshold; 300 of 500 gives 0.6. A zero threshold gives
		// 0, results are clamped to 0 to 1, and the return value is always true.
		float nowExp = 0;
		float maxExp = 1;

		UnityEngine.UI.Image gaugeImage = eGaugeYellow;

		if( type == STATE.NONE )
		{
			gaugeImage = eGaugeYellow;
			nowExp = experienceFloat;
			maxExp = levelData.experience;
		}else{

			gaugeImage = eGaugeOrange;
			if( mParam.m_NewLevel > drawLevel ){
				nowExp = levelData.experience; // レベルアップ途中はフルにしている
			}else{
				nowExp = mParam.m_LevelExperience;
			}
			maxExp = levelData.experience;
		}
	
		float gauge = 0;
		
		if( maxExp != 0 ){
			gauge = nowExp / maxExp;
		}
		
		if( gauge < 0 ){
			gauge = 0;
		}
		
		if( gauge > 1 ){
			gauge = 1;
		}
		
		gaugeImage.fillAmount = gauge;
		
		return true;
	}
	
	
	/// <summary>
	/// アバターの生成
	///		レベルアップに置く顔画像を出す
	/// </summary>
	/// <param name="player_id">Player identifier.</param>
	void CreateAvatarImage( int player_id ){
		
		// Unknown ids fall back to footballer 1.
		CommonFootballerData padata = PcFootballerDataManager.Get(player_id);
		if( padata == null ){
			// ディフォルトとして1番を
			padata = PcFootballerDataManager.Get(1);
		}

		// アバター作成
		AvatarInfomation info = new AvatarInfomation();
		info.SetInfomation(padata.GetPersonAvatarInfomation());
		
		// ユニフォーム設定
		UniformAvatarInfomation uniform = new UniformAvatarInfomation();
		info.SetInfomation(uniform,padata.position_id);

		// ポジションごとの背番号
		switch(padata.position_id){
			// Shirt number by position; any other position keeps the default number.
			case A.FootballerPosition.FW: info.uniformNumber = 9; break;
			case A.FootballerPosition.MF: info.uniformNumber = 7; break;
			case A.FootballerPosition.DF: info.uniformNumber = 5; break;
			case A.FootballerPosition.GK: info.uniformNumber = 1; break;
		}
		
		// The avatar serves only as a render source: parented to the row, hidden, moved 1000 units
		// down, then rendered at size 128 in the StatusStandA motion at its midpoint.
		m_avatar = AvatarController.Create( info, true, false );
		m_avatar.transform.SetParent(transform,false);
		
		m_avatar.PlayAnimation(AnimationId.F_Halfspeed, PlayMode.StopSameLayer);
		
		m_avatar.gameObject.name = padata.name;
		
		// レンダリング用なので非表示にしておく
		m_avatar.SetVisible(false);
		
		var t = m_avatar.GetComponent<Transform>();
		t.localPosition = new Vector3(0,-1000f,0);
		
		RenderPlayer.RenderSetting setting = new RenderPlayer.RenderSetting();
		setting.mMotion = "StatusStandA";
		setting.mMotionNormalizedTime = 0.5f;
		setting.mCameraType = RenderPlayer.CameraType.TRANING;
		setting.mSize = RenderPlayer.ResolutionSize.SIZE_128;
		
		// The render is requested only when there is an icon to receive it; SetFaceImage is the
		// callback, queued with Priority.LAST.
		if(eIconImage != null){
			eIconImage.gameObject.SetActive(false);
			RenderPlayer.mInstance.RenderRequest(m_avatar,setting,SetFaceImage,false,RenderPlayer.Priority.LAST);
		}
	}
	
	/// <summary>
	/// レンダリングした顔を設定
	/// </summary>
	/// <param name="_texture">_texture.</param>
	public void SetFaceImage(Texture2D _texture){
		// The icon becomes visible only when a texture arrives; until then it stays hidden.
		if(eIconImage != null){
			eIconImage.texture = _texture;
			eIconImage.gameObject.SetActive(true);
		}
	}
	
	
	/// <summary>
	/// 登録名でアニメーションさせる
	/// </summary>
	public void SetAnimation( string str )
	{
		// Does nothing without an animator or a name. Otherwise it re-enables the animator, which
		// WAIT_ANIME_OFF turns off, and clears the finish flag that state waits on.
		if( e_Anim != null && str != null ){
			e_Anim.enabled = true;
			e_Anim.Play(str);
			e_AnimCtrl.m_IsFinish = false;
		}
	}
}
