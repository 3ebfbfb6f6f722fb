/*
 * Inspector-set slot for one demo character: the prefab and animation names to load, and the
 * spawned model.
 */
using UnityEngine;
using DataTable;

//------------------------------------------------------------

/// <summary>
/// デモプレイヤー
/// </summary>
public class OpeningDemoPlayer : MonoBehaviour
{
	public string e_ModelPrefabName = null;
	public string e_AnimationName = null;

	public GameObject e_Object = null;
}

//EOF
