using UnityEngine;

/// <summary>
/// アニメーションの名前.
/// </summary>
public class TestAnimNameAttribute : LabelAttributeBase {
	

	//-----------------------------------------------
	// コンストラクタと初期化
	//-----------------------------------------------
	public TestAnimNameAttribute(string animName) : base(animName)
	{

	}

}
