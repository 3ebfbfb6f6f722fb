/*
 * Skips the cut scene once per Awake: the first allowed click sets the static pushed flag and runs
 * SkipAllScenes on the CutScene found at Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// カットシーンの「スキップ」ボタン. 押されると残りのシーンを飛ばす(CutScene.SkipAllScenes).
/// pushed は押された(またはシーンの終わりに入った)ことを示し、EndTrigger やスキル演出が見る.
/// カットシーンが始まるたびに下ろす.
/// </summary>
public class SceneSkipButton : MonoBehaviour, IPointerClickHandler
{
	public static bool pushed;

	private CutScene m_cutScene;

	void Awake()
	{
		// pushed is static and shared by all instances, so this reset affects every reader.
		pushed = false;
		m_cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		OnClick();
	}

	public void OnClick()
	{
		// フェードインが始まるまでと、二度目以降は飛ばせない
		if (pushed || m_cutScene == null || m_cutScene.canNotSkip)
		{
			return;
		}
		pushed = true;
		m_cutScene.StartCoroutine(m_cutScene.SkipAllScenes());
	}
}
