using UnityEngine;

// スキルリストの詳細表示要素ステータス.
[System.Serializable]
public class SkillElementStatus
{
	/** スキルID.	*/
	public int		ID;

	/** スキル名.	*/
	public string	Name;

	/** スキル説明.	*/
	public string	Description;

	/** 座標.	*/
	public float	Position;

	/** サイズ.	*/
	public float	Size;

	/** 開いている状態.	*/
	public bool		IsOpen;
}
