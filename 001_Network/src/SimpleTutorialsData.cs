/*
 * Holds rows of the simple_tutorials table, each one step of a tutorial group with a sequence
 * number, an image name, an asset bundle number and display text. After setup, each row's text has
 * literal backslash-n pairs turned into line breaks, and LoadIcon pulls the step's image out of a
 * locally stored bundle chosen by assetbundle_no. The manager's GetSimpleTutorialsDataGroup
 * gathers every row of one group and orders them by seq for display.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;
using Ionic.Zlib;

[System.Serializable]
public class SimpleTutorialsData : DataBase.DataBasis
{
	private static string BUNDLE_FILE_NAME = "simple_tutorials_icons01.assets";

	// コラム定義

	public readonly int id;					// ID
	public readonly int group;				// チュートリアルグループID
	public readonly int seq;				// シーケンス
	public readonly string image;			// イメージファイル名
	public readonly int assetbundle_no;
	public string text;						// テキスト

	//------------------------------------------------------------------
	//========================
	// コンストラクタ
	//========================
	//------------------------------------------------------------------
	private SimpleTutorialsData()
	{
	}

	//------------------------------------------------------------------
	//========================
	// デシリアライズに使用
	//========================
	//------------------------------------------------------------------
	protected SimpleTutorialsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	//------------------------------------------------------------------
	//========================
	// 初期化後処理
	//========================
	//------------------------------------------------------------------
	public override void AfterSetup()
	{
		base.AfterSetup();

		// Rows with no text stay null. The replace turns the two characters backslash and n into a
		// real line break, so a stored "Tap\nhere" shows on two lines.
		if (this.text != null)
		{
			// \nを改行に置き換え
			this.text = this.text.Replace("\\n", "\n");
		}
	}

	//------------------------------------------------------------------
	//========================
	// アイコンロード
	//========================
	//------------------------------------------------------------------
	public Texture LoadIcon()
	{
		Texture tex = null;

		// The bundle name comes from assetbundle_no, e.g. 3 gives simple_tutorials_image3, while
		// the asset inside it is looked up by the image column.
		string file_name = StringUtility.Format("simple_tutorials_image{0}",this.assetbundle_no);
		AssetBundle assetBundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(file_name);
		if (assetBundle != null)
		{
			tex = assetBundle.LoadAsset(image) as Texture;
		}

		// Null when the bundle can't be loaded locally or the asset is not a Texture, since the as
		// cast yields null.
		return tex;
	}
}

//#####################################################################################
//#####################################################################################

// マネージャークラス
public class SimpleTutorialsDataManager : DataBase.ManagerBase<SimpleTutorialsDataManager, SimpleTutorialsData>
{
	//------------------------------------------------------------------
	//========================
	// コンストラクタ
	//========================
	//------------------------------------------------------------------
	public SimpleTutorialsDataManager()
		: base("simple_tutorials", 1, false, false, true)
	{
	}

	//------------------------------------------------------------------
	//========================
	// 簡易版チュートリアルグループ指定で、該当するデータを取得
	//========================
	//------------------------------------------------------------------
	public static List<SimpleTutorialsData> GetSimpleTutorialsDataGroup( SimpleTutorial.Define.SimpleTutorialGroup simple_tutorial_group)
	{
		List<SimpleTutorialsData> data = new List<SimpleTutorialsData>();

		int group = (int)(simple_tutorial_group);

		foreach(SimpleTutorialsData d in DataBase.ManagerBase<SimpleTutorialsDataManager, SimpleTutorialsData>.AllData)
		{
			if(d.group == group)
			{
				data.Add(d);
			}
		}

		// シーケンス順にソート
		data.Sort( (SimpleTutorialsData a, SimpleTutorialsData b) => 
		{
			// Ascending by seq: for seq 3 against seq 1 the result is 2, so the seq 1 step comes
			// first; List.Sort is not stable, so steps sharing a seq may come out in any order.
			return a.seq - b.seq;		// 昇順ソート
		}
		);

		// A group with no rows gives an empty list, never null.
		return data;
	}



}
