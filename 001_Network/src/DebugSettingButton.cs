/*
 * Toggles one debug flag keyed by the parent GameObject's name. Start reads the flag's state from
 * DebugMenu, and each Click flips it, writes it back and sets the child Text to ON or OFF.
 */
using UnityEngine;

public class DebugSettingButton : MonoBehaviour {
    bool enable = true;
    // Use this for initialization
    void Start () {
        var paramName = transform.parent.gameObject.name;
        enable = DebugMenu.IsDebugEnable(paramName);
    }
	public void Click () {
        enable = !enable;
        var paramName = transform.parent.gameObject.name;
        DebugMenu.SetDebugEnable(paramName, enable);
         var obj = transform.Find("Text").gameObject;
        var debugComp = obj.GetComponent<UnityEngine.UI.Text>();
        if (enable)
        {
            debugComp.text = "ON";
        }
        else
        {
            debugComp.text = "OFF";
        }
    }
}
