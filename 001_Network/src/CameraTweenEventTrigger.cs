/*
 * Replaces the camera's tweens with those stored on a path object when this trigger fires. Start
 * defaults path B to A and swaps the two for a reversed cut scene. afterWaiting picks A or B by
 * team and half, removes every existing iTweenEvent and iTween from eCamera, and clones each
 * template's type and Values onto it. It then deactivates the trigger's own object and fades the
 * screen in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraTweenEventTrigger : CutSceneTriggerBase
{
	public GameObject eCamera;
	public GameObject cameraPathA;
	public GameObject cameraPathB;
	public LookTarget eLookTarget;

	protected override void Start()
	{
		base.Start();

		if ( cameraPathB == null )
		{
			cameraPathB = cameraPathA;
		}

		//	逆リプレイなら後でReverseする
		if ( cutScene.reverseFlag )
		{
			//	swap
			GameObject camPathNum = cameraPathA;
			cameraPathA = cameraPathB;
			cameraPathB = camPathNum;
		}
	}

	#region from CutSceneTriggerBase
	public override IEnumerator OnTriggerEnter( Collider target )
	{
		if ( !m_isEnter )
		{
			m_isEnter = true;

			StartCoroutine(base.OnTriggerEnter(target));

			yield return true;
		}
	}
	#endregion

	protected override void afterWaiting()
	{
		base.afterWaiting();

		GameObject cameraPath;
		// パスによってカメラ移動
		if ( cutScene.team == cutScene.theResult.m_PlayerTeam )
		{
			if( !cutScene.is2ndHalf )
			{
				cameraPath = cameraPathA;
			}
			else
			{
				cameraPath = cameraPathB;
			}
		}
		else		// CPU
		{
			if ( !cutScene.is2ndHalf )
			{
				cameraPath = cameraPathB;
			}
			else
			{
				cameraPath = cameraPathA;
			}
		}

		// アニメーション削除
		iTweenEvent[] cameraEvent = eCamera.GetComponents<iTweenEvent>();
		for ( int i = 0; i < cameraEvent.Length; i++ )
		{
			// Unity defers Destroy to the end of the frame.
			Destroy(cameraEvent[i]);
		}
		iTween[] iTweens = eCamera.GetComponents<iTween>();
		for ( int i = 0; i < iTweens.Length; i++ )
		{
			Destroy(iTweens[i]);
		}

		if ( cameraPath != null )
		{
			// オブジェクトのiTween設定を取得
			iTweenEvent[] ites = cameraPath.GetComponents<iTweenEvent>();
			// Cameraオブジェクトのリジットボディを取得
			Rigidbody cameraRigidbody = eCamera.GetComponent<Rigidbody>();

			for ( int i = 0; i < ites.Length; i++ )
			{
				iTweenEvent ite = eCamera.AddComponent<iTweenEvent>();
				ite.type = ites[i].type;
				// Only a MoveTo with no delay snaps the camera to the first point of its named
				// path; a delayed one leaves the camera where it is.
				if ( cameraRigidbody != null
					 && ite.type == iTweenEvent.TweenType.MoveTo
					 && ites[i].delay == 0f )
				{
					foreach ( KeyValuePair<string, object> items in ites[i].Values )
					{
						if ( items.Key == "path" )
						{
							Vector3[] a = iTweenPath.GetPath((string)items.Value);
							eCamera.transform.position = a[0];
						}
					}
				}

				// A "looktarget" key left null in the template is filled from eLookTarget, and the
				// value is written into the template's Values before they are assigned to the
				// clone.
				if ( eLookTarget != LookTarget.None && ites[i].Values.ContainsKey("looktarget") && ites[i].Values["looktarget"] == null )
				{
					ites[i].Values["looktarget"] = GetLookTargetTransform();
				}

				ite.Values = ites[i].Values;
			}

			//		配置パスが変わったらパラメータ配置を消す処理
			if ( cutScene != null )
			{
				cutScene.ClearParamBoardsAtCameraChange();
			}
		}

		//	自分（triggerオブジェクト）を消す
		gameObject.SetActive(false);

		cutScene.blackScreen.FadeIn();
	}

	Transform GetLookTargetTransform()
	{
		// Maps each named target to its cut-scene object; any other value, including None, yields
		// the ball.
		switch ( eLookTarget )
		{
		case LookTarget.Initiator:
			return cutScene.initiator.transform;
		case LookTarget.LastPasser:
			return cutScene.lastPasser.transform;
		case LookTarget.Shooter:
			return cutScene.shooter.transform;
		default:
			return cutScene.theBall.transform;
		}
	}

	public enum LookTarget
	{
			None,
			Initiator,
			LastPasser,
			Shooter
	}
}
