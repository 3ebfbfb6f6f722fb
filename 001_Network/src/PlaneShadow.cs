/*
 * Gives players and a ball flat shadow objects on devices where SystemInfo.supportsShadows is
 * false; each static entry point and Start return at once when shadows are supported. setReceiver
 * moves the ground forward in the render order, setCaster and setBallCaster instantiate one prefab
 * that loadPrefab caches in the shared sPlaneShadowPrefab, and Update then pins each instance to
 * the ground under its target. terminate destroys all instances and clears the shared statics.
 */
using UnityEngine;

/// <summary>
/// 平面影コンポーネント
/// </summary>
public class PlaneShadow : MonoBehaviour
{
	/// <summary>
	/// Target followed by the instance named BALL_SHADOW_NAME; one per process, overwritten by each
	/// successful setBallCaster.
	/// </summary>
	private static Transform				sBallTransform					= null;

	/// <summary>
	/// Update treats null here as no active shadows, so instances stop moving once terminate clears
	/// it.
	/// </summary>
	private static Object					sPlaneShadowPrefab				= null;

	/// <summary>
	/// ハードシャドウを利用できるかどうか
	/// </summary>
	/// <value>If perform the hard shadwo true, otherwise false</value>
	private static bool m_isUseHardShadow
	{
		get
		{
			return SystemInfo.supportsShadows;
		}
	}

	private static int						RENDER_QUEUE_GEOMETRY			= 2000;
	/// <summary>
	/// 2000 - 10 = 1990, so the ground draws before geometry-queue objects and shadows can draw
	/// over it.
	/// </summary>
	private static int						GROUND_RENDER_QUEUE				= RENDER_QUEUE_GEOMETRY - 10;
	private static string					PREFAB_PATH						= "Scene/CutScene/Prefab/PlaneShadow";
	private static string					BALL_SHADOW_NAME				= "BallShadow";
	private static float					BALL_SCALE_FACTOR				= 0.5f;
	private static float					DROP_COORD_Y					= 0.0f;

	private Transform						m_playerRoot					= null;

	/// <summary>
	/// 全てのライトのレンダーモードを頂点ライティングに変更する
	/// </summary>
	public static void changeLight()
	{
		if (m_isUseHardShadow)
		{
			return;
		}

		Light[] lights = (Light[])GameObject.FindObjectsOfType( typeof( Light ) );

		foreach (Light light in lights)
		{
			light.renderMode = LightRenderMode.ForceVertex;
		}
	}

	/// <summary>
	/// シャドウ受け手オブジェクトをセットする
	/// </summary>
	/// <param name="objectName">Object name.</param>
	public static void setReceiver(string objectName)
	{
		if (m_isUseHardShadow)
		{
			return;
		}

		// 名前から探して描画順を変更.
		Object[] gameObjects = GameObject.FindObjectsOfType( typeof( GameObject ) );

		foreach (Object obj in gameObjects)
		{
			if (obj.name.Equals(objectName))
			{
				GameObject	gameObject = (GameObject)obj;
				Material[]	retMaterials = gameObject.GetComponent<Renderer>().materials;
				// Only the first material of each object with a matching name is changed.
				retMaterials[0].renderQueue = GROUND_RENDER_QUEUE;
			}
		}
	}

	/// <summary>
	/// ボールシャドウを登録する
	/// 外部から明示的に呼び出さないと平面影として機能しない
	/// </summary>
	/// <param name="objectName">Object name.</param>
	public static void setBallCaster(string objectName)
	{
		if (m_isUseHardShadow)
		{
			return;
		}

		GameObject	gameObject = GameObject.Find(objectName);

		if (gameObject != null)
		{
			// The ball shadow is not parented; Update follows sBallTransform instead, and nothing
			// is created if no object has that name.
			GameObject	obj = (GameObject)Instantiate(loadPrefab());
			obj.name = BALL_SHADOW_NAME;
			obj.transform.localScale *= 0.5f;
			sBallTransform = gameObject.transform;
		}
	}

	/// <summary>
	/// プレイヤーがステージ登場時、平面影をつける
	/// </summary>
	/// <param name="player">プレイヤーオブジェクト</param>
	public static void setCaster(GameObject player)
	{
		if (m_isUseHardShadow)
		{
			return;
		}

		if (player == null)
		{
			return;
		}

		GameObject	obj = (GameObject)Instantiate(loadPrefab());
		// Parenting lets Start find the avatar root under the player and lets Update follow the
		// player.
		obj.transform.SetParent(player.transform);
	}

	/// <summary>
	/// 全ての平面影を破棄
	/// </summary>
	public static void terminate()
	{
		if (m_isUseHardShadow)
		{
			return;
		}

		// すでに平面影プレハブがロードされていたら削除する.
		if (sPlaneShadowPrefab != null)
		{
			// 平面影コンポーネントを探して削除.
			Object[]	insts = GameObject.FindObjectsOfType( typeof( PlaneShadow ) );

			foreach (Object inst in insts)
			{
				Destroy( ((PlaneShadow)inst).gameObject );
			}

			// Clearing the cache makes the next loadPrefab call Resources.Load again.
			sPlaneShadowPrefab = null;
			sBallTransform = null;
		}
	}

	// Prefabをロードする.
	private static Object loadPrefab()
	{
		if (m_isUseHardShadow)
		{
			return null;
		}

		if (sPlaneShadowPrefab == null)
		{
			sPlaneShadowPrefab = Resources.Load(PREFAB_PATH);
		}

		return sPlaneShadowPrefab;
	}

	private void Start()
	{
		if (m_isUseHardShadow)
		{
			return;
		}

		if (name.Equals(BALL_SHADOW_NAME) == false)
		{
			// Looks for "PlayerAvatar/root" first, then falls back to a direct "root" child.
			Transform	trans = transform.parent.Find("PlayerAvatar/root");

			if (trans == null)
			{
				trans = transform.parent.Find("root");
			}

			m_playerRoot = trans;
		}
	}

	public void Update()
	{
		if (sPlaneShadowPrefab == null)
		{
			return;
		}

		if (name.Equals(BALL_SHADOW_NAME))
		{
			if (sBallTransform != null)
			{
				Vector3	pos = sBallTransform.position;
				// Drops the ball position onto the ground plane, e.g. a ball at (3, 5, -2) gives a
				// shadow at (3, 0, -2).
				pos.y = DROP_COORD_Y;
				transform.position = pos;
			}
		}
		else
		{
			if (transform.parent != null)
			{
				Vector3	pos = transform.parent.transform.position;
				pos.y = DROP_COORD_Y;

				// The root's x and z follow the animated body rather than the parent's origin.
				if (m_playerRoot != null)
				{
					pos.x = m_playerRoot.position.x;
					pos.z = m_playerRoot.position.z;
				}
				transform.position = pos;
			}
		}
	}
}
