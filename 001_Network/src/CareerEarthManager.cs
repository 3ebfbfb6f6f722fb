/*
 * Drives a 3D earth that a camera renders into a UI RawImage, and turns it to face locations
 * looked up from career area ids. The instance registers itself in Awake, and the static entry
 * points forward to it or do nothing when none exists. While auto-rotating, Update spins the earth
 * every frame. lookAtAreaById stops that, tints the material and applies a cached mask texture,
 * tweens the earth to the location's rotation, and then animates the camera field of view. An area
 * with no location resets to auto-rotation and the default field of view. SetRawImage must come
 * before Show or Hide, which return early without an image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CareerEarthManager : MonoBehaviour
{
	/// <summary>
	/// Used as the texture cache key; default struct equality compares both fields, so the same
	/// bundle number and image name share one entry.
	/// </summary>
	public struct AssetCacheKey
	{
		public int m_No;
		public string m_Image;

		public AssetCacheKey(int no,string image)
		{
			m_No = no;
			m_Image = image;
		}
	}

	private static CareerEarthManager s_instance;

	public GameObject e_Earth;
	public Camera e_Camera;
	public Transform e_EarthTransform;
	public MeshRenderer e_EarthRenderer;

	[Range(0.001f,5f)]
	public float e_FieldOfViewAnimationTime = 0.001f;

	public iTweenEvent e_RotationTween;

	public float e_EarthDefaultAnimationSpeed;
	public Vector3 e_DefaultRotation;
	public float e_AnimationDisplayAnimationTime;
	public float e_MoveToPositionX;

	private Material m_earthMaterial;
	private UnityEngine.UI.RawImage m_rawImage;

	private static string MATERIAL_TARGET_COLOR = "_TargetColor";
	private static string MATERIAL_MASK_TEXTURE = "_MaskTex";
	private static string ITWEEN_ROTATION_KEY = "rotation";

	/// <summary>
	/// Starts true, so the earth spins until a location is focused.
	/// </summary>
	private bool m_isAutoRotate = true;

	private float m_defaultFieldOfView;
	private float m_imageDefaultX;

	private Dictionary<AssetCacheKey,Texture> m_textureCache = new Dictionary<AssetCacheKey,Texture>();

	/// <summary>
	/// Running coroutines are kept so a new request can stop the previous one before starting its
	/// own.
	/// </summary>
	private IEnumerator m_filedOfViewRoutine = null;
	private IEnumerator m_lookAtRoutine = null;

	/// <summary>
	/// Starts at 0 and is set to -1 on reset; a request for the id already shown is ignored.
	/// </summary>
	private int m_currentDisplayLocationDataId;

	public static void LookAtAreaById(int career_area_id)
	{
		CareerEarthManager instance = getInstance();
		if(instance == null)
		{
			return;
		}
		instance.lookAtAreaById(career_area_id);
	}

	public static void SetRawImage(UnityEngine.UI.RawImage image)
	{
		CareerEarthManager instance = getInstance();
		if(instance == null)
		{
			return;
		}
		instance.setRawImage(image);
	}

	public static void Show(bool is_animation = false)
	{
		CareerEarthManager instance = getInstance();
		if(instance == null)
		{
			return;
		}
		instance.show(is_animation);
	}

	public static void Hide(bool is_animation = false)
	{
		CareerEarthManager instance = getInstance();
		if(instance == null)
		{
			return;
		}
		instance.hide(is_animation);
	}

	private void Awake()
	{
		s_instance = this;

		// Renderer.material returns a per-renderer instance, so color and mask changes affect only
		// this earth.
		m_earthMaterial = e_EarthRenderer.material;

		// Captured before any animation, so it is the value restored when returning to
		// auto-rotation.
		m_defaultFieldOfView = e_Camera.fieldOfView;
	}

	private void Start()
	{
		e_EarthTransform.localRotation = Quaternion.Euler(e_DefaultRotation);
		m_earthMaterial.SetTexture(MATERIAL_MASK_TEXTURE, null);

		// Location data is loaded only when none is present yet.
		if(DataBase.ManagerBase<EarthLocationDataManager,EarthLocationData>.Count == 0)
		{
			DataBase.ManagerBase<EarthLocationDataManager,EarthLocationData>.Instance.Load(-1);
		}
	}

	private static CareerEarthManager getInstance()
	{
		if(s_instance !=null)
		{
			return s_instance;
		}
		return null;
	}

	private void lookAtAreaById(int career_area_id)
	{
		EarthLocationData data = getEarthLocationDataByCareerAreaId(career_area_id);
		if(data == null)
		{	
			// Already auto-rotating, so there is no focus to undo.
			if(m_isAutoRotate)
			{
				return;
			}
			if(m_lookAtRoutine != null)
			{
				StopCoroutine(m_lookAtRoutine);
			}
			m_currentDisplayLocationDataId = -1;
			m_isAutoRotate = true;
			m_earthMaterial.SetTexture(MATERIAL_MASK_TEXTURE,null);
			animationFieldOfView(m_defaultFieldOfView);
			return;
		}

		// Skipping a repeat keeps the running rotation and zoom from restarting.
		if(data.id == m_currentDisplayLocationDataId)
		{
			return;
		}

		setMaterialParamByEarthLocationData(data);
		if(m_lookAtRoutine != null)
		{
			StopCoroutine(m_lookAtRoutine);
		}
		e_RotationTween.Stop();

		m_currentDisplayLocationDataId = data.id;
		m_lookAtRoutine = updateLookAt(data);
		StartCoroutine(m_lookAtRoutine);
	}

	private IEnumerator updateLookAt(EarthLocationData data)
	{
		// When moving from one focused location to another, zoom back out first and wait for that
		// coroutine to finish before rotating.
		if(!m_isAutoRotate)
		{
			yield return animationFieldOfView(m_defaultFieldOfView);
		}

		m_isAutoRotate = false;
		earthRotateTo(data.Rotation);
		// Polls each frame until no iTween component remains on the earth, which is treated as the
		// rotation having finished.
		iTween component = e_Earth.GetComponent<iTween>();
		while(component != null)
		{
			yield return null;
			component = e_Earth.GetComponent<iTween>();
		}

		animationFieldOfView(data.camera_field_of_view);

	}

	private void earthRotateTo(Vector3 rotation)
	{
		m_isAutoRotate = false;
		e_RotationTween.Stop();
		// The new target overwrites the rotation entry in the tween's parameter table before it
		// replays.
		e_RotationTween.Values[ITWEEN_ROTATION_KEY] = rotation;
		e_RotationTween.Play();
	}

	private void setMaterialParamByEarthLocationData(EarthLocationData data)
	{
		if(data == null)
		{
			return;
		}
		
		m_earthMaterial.SetColor(MATERIAL_TARGET_COLOR,data.TargetColor);
		m_earthMaterial.SetTexture(MATERIAL_MASK_TEXTURE,getMaskTexture(data));
	}

	private Texture getMaskTexture(EarthLocationData data)
	{
		int target_area_image_assetbundle_no = data.target_area_image_assetbundle_no;
		string target_area_image = data.target_area_image;

		AssetCacheKey key = new AssetCacheKey(target_area_image_assetbundle_no,target_area_image);
		// Only non-null textures are stored, so a failed load is retried on the next request.
		if(m_textureCache.ContainsKey(key))
		{
			return m_textureCache[key];
		}


		// A missing bundle returns null, which leaves the mask cleared.
		var localAssetBundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(data.AssetFolderName);
		if(localAssetBundle == null)
		{
			return null;
		}
		Texture target_texture = localAssetBundle.LoadAsset<Texture>(data.target_area_image);

		if(target_texture !=null)
		{
			
			m_textureCache.Add (key,target_texture);
		}
		return target_texture;
	}

	private void show(bool is_aniamtion)
	{
		if(m_rawImage == null)
		{
			return;
		}

		m_rawImage.gameObject.SetActive(true);

		Transform transform = m_rawImage.transform;

		Vector3 position = transform.localPosition;
		// Removing a running slide keeps it from fighting the new position.
		iTween tween = m_rawImage.GetComponent<iTween>();
		if(tween != null)
		{
			Destroy(tween);
		}

		if(!is_aniamtion)
		{
			position.x = m_imageDefaultX;
			transform.localPosition = position;
			return;
		}

		// Example: default x 0 and offset 500 place the image at 500, then slide it back to 0 over
		// e_AnimationDisplayAnimationTime.
		position.x = m_imageDefaultX + e_MoveToPositionX;
		transform.localPosition = position;

		float animation_time = e_AnimationDisplayAnimationTime;
		iTween.MoveTo(m_rawImage.gameObject,iTween.Hash("time",animation_time,"x",m_imageDefaultX,"easetype",iTween.EaseType.easeOutQuad,"islocal",true));
	}

	private void hide(bool is_animation)
	{
		if(m_rawImage == null)
		{
			return;
		}

		if(!is_animation)
		{
			m_rawImage.gameObject.SetActive(false);
			return;
		}

		// The image slides out to the offset position but stays active, and any running tween on
		// it is not removed first.
		float animation_time = e_AnimationDisplayAnimationTime;
		float target_x = m_imageDefaultX + e_MoveToPositionX;

		iTween.MoveTo(m_rawImage.gameObject,iTween.Hash("time",animation_time,"x",target_x,"easetype",iTween.EaseType.easeOutQuad,"islocal",true));
	}

	private void Update()
	{
		updateAutoRotate();
	}

	private void updateAutoRotate()
	{
		if(!m_isAutoRotate)
		{
			return;
		}

		// The angle scales with frame time, so a speed of 10 turns 10 degrees per second around
		// the local up axis.
		e_EarthTransform.Rotate(Vector3.up,e_EarthDefaultAnimationSpeed * Time.deltaTime);
	}

	private Coroutine animationFieldOfView(float field_of_view)
	{
		if(m_filedOfViewRoutine != null)
		{
			StopCoroutine(m_filedOfViewRoutine);
		}
		m_filedOfViewRoutine = updateFieldOfView(field_of_view);
		// The Coroutine is returned so updateLookAt can yield until the zoom completes.
		return StartCoroutine(m_filedOfViewRoutine);
	}

	private IEnumerator updateFieldOfView(float field_of_view)
	{
		// Starts from the current value, so an interrupted zoom continues smoothly from wherever
		// it stopped.
		float field_of_view_value = e_Camera.fieldOfView;
		float time = 0f;
		while(time < e_FieldOfViewAnimationTime)
		{
			// Example: at time 0.25 of 0.5, the ratio is 0.5 and the eased value is 0.75, so three
			// quarters of the way.
			float field_of_view_next = Mathf.Lerp(field_of_view_value,field_of_view,easeOutQuad(time/e_FieldOfViewAnimationTime));

			e_Camera.fieldOfView = field_of_view_next;
			time += Time.deltaTime;
			yield return null;
		}
		// Snaps to the exact target, since the loop ends before reaching ratio 1.
		e_Camera.fieldOfView = field_of_view;
	}

	private float easeOutQuad(float val)
	{
		// Equals t(2 - t): 0 maps to 0 and 1 to 1, moving fast at first and slowing near the end.
		return -1f * val * (val - 2f);
	}

	private EarthLocationData getEarthLocationDataByCareerAreaId(int career_area_id)
	{
		CareerAreasData area_data = DataBase.ManagerBase<CareerAreasDataManager,CareerAreasData>.Get(career_area_id);
		if(area_data == null)
		{
			return null;
		}

		int earth_location_data_id = area_data.earth_location_id;
		// An id of 0 means the area has no linked location, so the reset path is taken.
		if(earth_location_data_id == 0)
		{
			return null;
		}

		EarthLocationData data = DataBase.ManagerBase<EarthLocationDataManager,EarthLocationData>.Get(earth_location_data_id);
		if(data == null)
		{
			return data;
		}
		return data;
	}

	private void setRawImage(UnityEngine.UI.RawImage image)
	{
		if(image == null)
		{
			return;
		}

		m_rawImage = image;
		// Shows what the earth camera renders inside the UI image.
		m_rawImage.texture = e_Camera.targetTexture;

		// This x is the resting position that Show and Hide slide to and offset from.
		m_imageDefaultX = m_rawImage.rectTransform.localPosition.x;

		m_rawImage.gameObject.SetActive(true);
	}

	private void OnDestroy()
	{
		// Cleared so static calls after destruction become no-ops.
		s_instance = null;
	}
}
