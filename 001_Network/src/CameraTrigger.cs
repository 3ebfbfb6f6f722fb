/*
 * Moves and aims the cut-scene camera when this trigger fires. Awake fills the B path and target
 * from A when they are left blank. Start mirrors the camera's yaw and swaps A and B for a reversed
 * cut scene. OnTriggerEnter caches the CutSceneCamera before the base logic can reach
 * afterWaiting. afterWaiting then picks a path by team and half, runs it with iTween, sets one
 * look mode, and fades the black screen in.
 */
using UnityEngine;
using System.Collections;

public class CameraTrigger : CutSceneTriggerBase {
	
	protected override void Start ()
	{
		base.Start ();
		
		if (cutScene.reverseFlag) {
			Vector3 rotation = cutScene.SceneCamera.transform.rotation.eulerAngles;
			// Negating the yaw mirrors the view, e.g. 30 degrees becomes -30, i.e. 330.
			rotation.y = -rotation.y;
			Quaternion rot_rotation = Quaternion.Euler(rotation);
			cutScene.SceneCamera.transform.rotation = rot_rotation;
			//	swap
			string tempName = cameraPathA;
			cameraPathA = cameraPathB;
			cameraPathB = tempName;
			Transform tempTrans = cameraTargetA;
			cameraTargetA = cameraTargetB;
			cameraTargetB = tempTrans;
		}
	}
	
	protected void Awake()
	{
		// Unity runs Awake before Start, so these defaults are in place before Start's swap; with
		// only A set, both slots hold A.
		if( cameraPathB.Length == 0 ){
			cameraPathB = cameraPathA;
		}
		if( cameraTargetB == null ){
			cameraTargetB = cameraTargetA;
		}
	}
	
	#region from CutSceneTriggerBase
	public override IEnumerator OnTriggerEnter (Collider target)
	{
		if( !m_isEnter ){
			m_isEnter = true;
			// Cached before the base coroutine starts, because afterWaiting can run straight from
			// that coroutine when waitTime is 0, and it dereferences cutSceneCamera.
			cutSceneCamera = cutScene.SceneCamera.GetComponent<CutSceneCamera>();
			StartCoroutine(base.OnTriggerEnter(target));
			
			yield return true;
		}
	}
	#endregion
	
	protected string pathName;
	public  string cameraPathA;
	public  string cameraPathB;
	public	float speed;
	public	iTween.EaseType easeType;
	public	bool moveToPath;
	public	bool orientToPath = true;
	
	//	カメラターゲット系
	protected CutSceneCamera cutSceneCamera;
	public	bool lookAtBall;
	public	bool lookAtShooter;
	public 	bool lookAtTarget;
	protected	Transform cameraTarget;
	public 	Transform cameraTargetA;
	public 	Transform cameraTargetB;

	//	カメラ回転系
	public bool rotationOn = false;
	public Vector3 rotateTo;
	public float rotationTime;
	public iTween.EaseType rotationEaseType;
	
	protected override void afterWaiting ()
	{
		base.afterWaiting ();
		
		// パスによってカメラ移動
		if (cutScene.team == cutScene.theResult.m_PlayerTeam) {
			if (!cutScene.is2ndHalf) {
				pathName = cameraPathA;
				cameraTarget = cameraTargetA;
			} else {
				pathName = cameraPathB;
				cameraTarget = cameraTargetB;
			}
		} else {			// CPU
			if (!cutScene.is2ndHalf) {
				pathName = cameraPathB;
				cameraTarget = cameraTargetB;
			} else {
				pathName = cameraPathA;
				cameraTarget = cameraTargetA;
			}
		}
		
		if(pathName.Length != 0 && cutScene!=null && cutScene.SceneCamera!=null){
			/// カメラ移動
			Rigidbody rigidbody = cutSceneCamera.GetComponent<Rigidbody>();
			// With a Rigidbody on the camera, the camera is first placed on the path's first
			// point, so the tween starts there.
			if(rigidbody!=null){
				Vector3[] a=iTweenPath.GetPath(pathName);
				cutSceneCamera.gameObject.transform.position = a[0];
			}
			iTween.MoveTo(cutScene.SceneCamera, iTween.Hash( "path", iTweenPath.GetPath(pathName), "speed", speed, "easeType", easeType, "movetopath", moveToPath, "orienttopath", orientToPath));
			
			//		配置パスが変わったらパラメータ配置を消す処理
			if( cutScene != null ){
				cutScene.ClearParamBoardsAtCameraChange();
			}
		}
		
		//	カメラの動き	ここから
		if( lookAtBall ){
			cutSceneCamera.lookAtBall = true;
			cutSceneCamera.lookAtShooter = false;
			cutSceneCamera.lookAtTarget = false;
		}else{
			cutSceneCamera.lookAtBall = false;
			if( lookAtShooter ){
				cutSceneCamera.lookAtShooter = true;
				cutSceneCamera.lookAtTarget = false;
			}else{
				cutSceneCamera.lookAtShooter = false;
				if( lookAtTarget && cameraTarget != null ){
					cutSceneCamera.lookAtTarget = true;
					cutSceneCamera.target = cameraTarget;
				}else{
					cutSceneCamera.lookAtTarget = false;
					if( rotationOn ){
						if (cutScene.reverseFlag) {
							rotateTo.y = -rotateTo.y;
						}
						if( cutScene!=null  && cutScene.SceneCamera!=null){
							iTween.RotateTo( cutScene.SceneCamera, iTween.Hash("rotation", rotateTo, "time", rotationTime, "easeType", rotationEaseType) );
						}
					}
				}
			}
		}
		//	カメラの動き	ここまで
		
		cutScene.blackScreen.FadeIn();
	}
}
