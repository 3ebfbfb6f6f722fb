/*
 * Holds inspector-assigned scene references that are handed to FormationTutorial.Create;
 * FormationScene.init sets Game just before that call.
 */
using UnityEngine;

[System.Serializable]
public class FormationTutorialParam {
	[SerializeField]
	protected FormationScene m_SceneRoot;

	[SerializeField]
	protected FormationMenu.FormationEditMenu m_MenuRoot;

	[SerializeField]
	protected GameObject m_StartingRoot;

	[SerializeField]
	protected GameObject m_BenchRoot;

	[SerializeField]
	protected FormationMenu.Tutorial.TutorialCanvas m_TutorialCanvas;

	public FormationScene SceneRoot {
		get {
			return m_SceneRoot;
		}
	}

	public FormationMenu.FormationEditMenu MenuRoot {
		get {
			return m_MenuRoot;
		}
	}

	public GameObject StartingRoot {
		get {
			return m_StartingRoot;
		}
	}

	public FieldPlayerManager StartingManager {
		get {
			// Looked up on every read; null when no starting root is assigned or it has no
			// FieldPlayerManager.
			return m_StartingRoot != null? m_StartingRoot.GetComponent<FieldPlayerManager>(): null;
		}
	}

	public GameObject BenchRoot {
		get {
			return m_BenchRoot;
		}
	}

	public FormationMenu.Tutorial.TutorialCanvas TutorialCanvas {
		get {
			return m_TutorialCanvas;
		}
	}

	public TheGame Game {
		get;
		set;
	}
}
