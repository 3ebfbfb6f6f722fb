/*
 * Plays the trophy ceremony. Init stores the rank, stadium, cup name and optional guild uniforms,
 * then asks SceneChanger to load the Championship_01 scene. Update polls until that scene is
 * loaded, activates it and starts it, using the guild variant only when both uniforms are given.
 * It then waits for the scene to report its end. At the end it deactivates and deletes the scene
 * and calls the saved callback once. IsInitEnd tells callers when the ceremony scene has started.
 */
using System;
using UnityEngine;

/// <summary>
/// 優勝演出のコントローラ. リーグ・カップ・ギルド戦・アリーナの表彰から Init され、
/// 演出シーン(Championship_01)を読み込んで始め、終わったら呼び出し元のコールバックを呼ぶ.
/// </summary>
public class ChampionshipController : SceneBase
{
	public enum PHASE
	{
		CHAMPION,
		FINAL,
	}

	// A: 優勝、B: 2位以下
	public enum PART
	{
		A,
		B,
	}

	/// <summary>
	/// メダルを選手の胸に付けるときの位置と向き
	/// </summary>
	[Serializable]
	public class ChampPosRotData
	{
		public Vector3 position;
		public Quaternion rotation;
	}

	public const string ANIMATOR_ASSET_NAME = "championship_animator";

	// 順位(1～3)ごとのメダルのテクスチャ
	public static readonly string[] TROPHY_MEDAL_TEX_NAME = { "medal_gold", "medal_silver", "medal_bronze" };

	// 演出に出る選手: 0 がキーパー、n がデッキの n 番目のフィールドプレイヤー
	private static readonly int[] POSITIONS = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

	/// <summary>
	/// Also works as the running flag: Update does nothing while this is null, and it is cleared
	/// before being invoked, so the end is handled only once.
	/// </summary>
	private Action m_endCallback;
	private int m_rank;
	private int m_stadiumId;
	private string m_cupName;
	private FieldGuildUniformItems m_fieldGuildUniform;
	private KeeperGuildUniformItems m_keeperGuildUniform;
	private Championship_01_Scene m_scene;
	private bool m_isInitEnd;

	void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER, this);
	}

	public void Init(Action end_callback, int rank, PART part, int stadium_id, string cup_name,
		FieldGuildUniformItems field_guild_uniform, KeeperGuildUniformItems keeper_guild_uniform)
	{
		m_endCallback = end_callback;
		m_rank = rank;
		m_stadiumId = stadium_id;
		m_cupName = cup_name;
		m_fieldGuildUniform = field_guild_uniform;
		m_keeperGuildUniform = keeper_guild_uniform;
		// Cleared so that a repeated Init waits for the freshly loaded scene instead of reusing
		// the previous one.
		m_scene = null;
		m_isInitEnd = false;
		SceneChanger.Instance.SceneLoad(SceneChanger.SceneName.CHAMPIONSHIP_01);
	}

	public bool IsInitEnd()
	{
		return m_isInitEnd;
	}

	void Update()
	{
		if (m_endCallback == null)
		{
			return;
		}
		SceneChanger changer = SceneChanger.Instance;
		if (m_scene == null)
		{
			// 演出シーンの読み込みを待って始める
			GameObject go = changer.GetScene(SceneChanger.SceneName.CHAMPIONSHIP_01);
			if (go == null || !changer.IsLoaded(SceneChanger.SceneName.CHAMPIONSHIP_01))
			{
				return;
			}
			m_scene = go.GetComponent<Championship_01_Scene>();
			changer.SceneSetActive(SceneChanger.SceneName.CHAMPIONSHIP_01, true);
			if (m_fieldGuildUniform != null && m_keeperGuildUniform != null)
			{
				m_scene.InitChampGuild(m_rank, POSITIONS, m_stadiumId, m_cupName, m_fieldGuildUniform, m_keeperGuildUniform);
			}
			else
			{
				m_scene.InitChamp(m_rank, POSITIONS, m_stadiumId, m_cupName);
			}
			m_isInitEnd = true;
			return;
		}
		if (m_scene.IsEnd())
		{
			// Copied to a local and cleared first, so that if the callback calls Init again, the
			// new callback it stores is not wiped afterwards.
			Action callback = m_endCallback;
			m_endCallback = null;
			changer.SceneSetActive(SceneChanger.SceneName.CHAMPIONSHIP_01, false);
			changer.DeleteScene(SceneChanger.SceneName.CHAMPIONSHIP_01);
			callback();
		}
	}
}
