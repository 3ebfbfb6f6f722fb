/*
 * A hidden, empty scene that waits for any scene change to finish, then redirects once: back to
 * CAREER if it came from there, otherwise into the match scene.
 */
using UnityEngine;

public class CareerBlankScene : SceneBase {
  private bool m_isDone;
  private void Awake() {
    SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.CAREER_BLANK, this);
    ActivateScene(false, false);

    MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.HIDE);
  }

  private void Update() {
    if (SceneChanger.Instance.IsSceneChanging) {
      return;
    }

    if (m_isDone) {
      return;
    }
    // Set before redirecting so later Update calls never start a second scene change.
    m_isDone = true;

    if (SceneChanger.Instance.PrevSceneName == SceneChanger.SceneName.CAREER) {
      SceneChanger.Instance.SceneChange(SceneChanger.SceneName.CAREER, true);
    } else {
      CareerAreaSelect.GotoMatchScene();
    }
  }
}
