/*
 * Lets the player skip a training scene straight to its result, and releases the scene's UI parts
 * on teardown. A skip click is accepted only once, and only while no fade or scene change is
 * running; a coroutine then asks EntireTraining for the target scene ID and plays that result
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EntireTrainingBaseScene : SceneBase
{
	protected static SceneChanger.SceneName mScene;

	protected bool mIsAllSkip;

    public Skip e_SkipButton;
    public EntireTlop e_EntireTelop;
    public ExplanationTlop e_ExplantionTelop;
    public ShowingName e_ShowingName;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void OnButtonClickSkip()
	{
		if( !mIsAllSkip && !Fader.Instance.IsFade() && !SceneChanger.Instance.IsSceneChanging )
		{
			// Set before the coroutine starts, so repeated clicks cannot start a second skip.
			mIsAllSkip = true;
			
			Sound.PlayDecideSE();
			
			StartCoroutine( AllSkipScene() );
		}
	}
	
	public IEnumerator AllSkipScene()
	{
		int sceneID = EntireTraining.GetInstance().GetAllSkipSceneID();

		yield return StartCoroutine(EntireTraining.GetInstance().PlayResultScene(sceneID));
    }
    #region RELEASE

    /// <summary>
    /// Unassigned parts are skipped; each released one is nulled before the base teardown.
    /// </summary>
    protected override void terminate()
    {
        if (e_SkipButton != null)
        {
            e_SkipButton.Release();
            e_SkipButton = null;
        }

        if (e_EntireTelop != null)
        {
            e_EntireTelop.Release();
            e_EntireTelop = null;
        }

        if (e_ExplantionTelop != null)
        {
            e_ExplantionTelop.Release();
            e_ExplantionTelop = null;
        }

        if (e_ShowingName != null)
        {
            e_ShowingName.Release();
            e_ShowingName = null;
        }

        base.terminate();
    }

    #endregion
}
