/*
 * Collects animations from local asset bundles into a list of playable entries for a viewer. On
 * Awake it scales a bold white GUI style to the screen width, takes the Animation on this object
 * or its children, and loads each bundle in AssetBundleFiles whose IsLoad flag is set. Legacy
 * clips are registered on that Animation under the asset's full name, while animator controllers
 * are kept with a text listing of their clips, and both kinds are added to playInfos.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TestAnimViewer : MonoBehaviour
{
	public GameObject OrbitCamera = default( GameObject );
	[Serializable]
	public class AssetElement
	{
		public bool IsLoad;
		public string FileName;
	}
	[Serializable]
	public class AnimationElement
	{
		public string AnimName;
		public RuntimeAnimatorController AnimatorCtrl;
	}
	
	public List<AssetElement> AssetBundleFiles = new List<AssetElement>();
	private Animation animationCtrl;

	private List<AnimationElement> playInfos = new List<AnimationElement>();
	
	private GUIStyle guiStyle = new GUIStyle();
	private float guiScale = 1.0f;
	
	private void Awake()
	{
		Application.targetFrameRate = 60;
		
		// A 960-pixel-wide screen gives a scale of 1.0, so a 1920-wide screen gives 2.0 and a
		// 48-point font.
		this.guiScale = Screen.width / 960f;
		guiStyle.normal.textColor = Color.white;
		guiStyle.fontSize = ( int )( 24 * guiScale );
		guiStyle.fontStyle = FontStyle.Bold;
		
		animationCtrl = this.GetComponentInChildren<Animation>();
		foreach( AssetElement element in AssetBundleFiles )
		{
			if( element.IsLoad )
			{
				this.loadAnimFromAssetBundle( element.FileName );
			}
		}
	}
	
	private void loadAnimFromAssetBundle( string assetBundleName )
	{
		AssetBundle assetBundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal( assetBundleName );
		// A bundle that fails to load is skipped.
		if ( assetBundle == null || assetBundle == default( AssetBundle ) )
		{
			return;
		}
		var allAssets = assetBundle.LoadAllAssets();
		foreach( var assetObj in allAssets )
		{
			// Only assets whose name contains '@', or that are animator controllers, are
			// processed. For "model@run" the clip name becomes "run", while a name without '@' is
			// kept whole.
			if( !( assetObj.name.Contains( "@" ) || assetObj is RuntimeAnimatorController ) ) {
				continue;
			}
			string[] splitResult = assetObj.name.Split( new char[]{'@'} );
			string clipName = splitResult.Length > 1 ? splitResult[ 1 ] : splitResult[ 0 ];
			if( assetObj is GameObject )
			{
				Animation animation = ( ( GameObject )assetObj ).GetComponent< Animation >();
				if( animation == null ) {
					continue;
				}
				foreach ( AnimationState anim in animation)
				{
					// A clip is taken when its name matches the part after '@' or when the
					// Animation holds a single clip; only the first match is added.
					if ( anim.name == clipName || animation.GetClipCount() == 1 )
					{
						string staticAnimName = assetObj.name;
						int beforeClipNum = animationCtrl.GetClipCount();
						animationCtrl.AddClip( anim.clip, staticAnimName );
						// An entry is listed only when the clip count grew, which keeps a name
						// already present from being listed again.
						if( beforeClipNum < animationCtrl.GetClipCount() )
						{
							playInfos.Add( new AnimationElement(){
								AnimatorCtrl = null,
								AnimName = staticAnimName
							} );
						}
						break;
					}
				}
				
			}
			else if ( assetObj is RuntimeAnimatorController )
			{
				RuntimeAnimatorController controller = ( RuntimeAnimatorController )assetObj;
				string clips = string.Empty;
				foreach ( AnimationClip clip in controller.animationClips ) {
					clips += string.Format( "- {0}{1}", clip.name, System.Environment.NewLine );
				}
				// A controller's entry name is the asset name followed by one "- clip" line per
				// clip, each ending in the platform newline.
				string animName = string.Format( "{0}{1}{2}", assetObj.name, System.Environment.NewLine, clips );
				playInfos.Add( new AnimationElement(){
					AnimatorCtrl = controller,
					AnimName = animName
				} );
			}
		}
	}
	
	private void LayoutSpace( float mag = 1.0f )
	{
		GUILayout.Space( guiStyle.fontSize * mag );
	}

}
