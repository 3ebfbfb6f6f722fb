/*
 * Drives a 2D acquisition presentation. Awake registers the object with SceneChanger, and Init
 * picks the player or item view and loads a background chosen by rare. SetTime forwards a time to
 * both views. Deactivation hides the views, unloads the background and, when m_destroy is set,
 * deletes the scene.
 */
using UnityEngine;
using UnityEngine.UI;

using Scout;

public class ScoutDirector2DScene : SceneBaseInMenuCommon
{
	static readonly string FILE_PATH = "Scene/Scout/Sprite/";
	static readonly string[] SCOUT_BG_FILE = new string[] { "scout_bg_00", "scout_bg_10" };

	public AcquisitionPlayer ePlayer;
	public AcquisitionItem eItem;
	public RawImage eImageBg;

	/// <summary>
	/// Set by SuicidePermit, by Finish and by Update on every frame, so once the object has run one
	/// frame, deactivating it deletes the scene.
	/// </summary>
	bool m_destroy = false;

    // Use this for initialization
    void Awake () 
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.SCOUT_DIRECTOR_2D, this);
		ActivateScene(false, false);
    }

	void Start ()
	{
	}

	public override void SetActive(bool active)
	{
		gameObject.SetActive(active);
		if (active == false)
		{
			clear();
			if( m_destroy == true)
			{
				m_destroy = false;
				SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.SCOUT_DIRECTOR_2D);
			}
		}
	}

	public void Init(int target_type, int target_value, int rare)
	{
		if (GameConstantDataManager.IsExistInstance == true)
		{
			if (ScoutScene.IsCategoryFootballer(target_type) == true)
			{
				if (ePlayer != null)
				{
					ePlayer.Init(target_type, target_value);
					ePlayer.SetActive(true);
				}

				if (eItem != null)
				{
					eItem.SetActive(false);
				}
			}
			else if (target_type == ScoutScene.TargetTypeItem)
			{
				if (ePlayer != null)
				{
					ePlayer.SetActive(false);
				}

				if (eItem != null)
				{
					eItem.Init(target_type, target_value);
					eItem.SetActive(true);
				}

			}
		}

		// rare indexes SCOUT_BG_FILE: 0 loads scout_bg_00, 1 loads scout_bg_10, and larger values
		// keep the current texture.
		if (eImageBg != null && rare < SCOUT_BG_FILE.Length)
		{
			Texture texture = Resources.Load(FILE_PATH + SCOUT_BG_FILE[rare]) as Texture;
			eImageBg.texture = texture;
		}
	}

	public void SetTime(float time)
	{
		if(ePlayer != null) { ePlayer.SetTime(time); }
		if (eItem != null) { eItem.SetTime(time); }
	}

	public void SuicidePermit()
	{
		m_destroy = true;
	}

	// Update is called once per frame
	void Update () 
	{
		m_destroy = true;
	}

	public void Finish()
	{
		m_destroy = true;
	}

	public void Clear()
	{
		clear();		
	}

	void clear()
	{
		if (ePlayer != null) { ePlayer.SetActive(false); }
		if (eItem != null) { eItem.SetActive(false); }
		if (eImageBg != null)
		{
			if (eImageBg.texture)
			{
				// The background came from Resources.Load in Init, so it is unloaded before the
				// reference is dropped.
				Resources.UnloadAsset(eImageBg.texture);
			}
			eImageBg.texture = null;
		}
	}
}
