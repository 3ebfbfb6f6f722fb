/*
 * Shows a trainer model with an animator, loaded from local asset bundles. Init looks up the
 * item's data, loads its named model from a bundle whose name includes the item's bundle number,
 * and instantiates it under this transform; CopyModel clones a given model instead. Both then
 * assign the controller named eAnimationName and rebind the Animator. Init, CopyModel and
 * SetActive(false) all destroy the model already held, so at most one model is held at a time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scout
{
	[RequireComponent(typeof(Animator))]
	public class Trainer : ScoutBase
	{
		public	string							eAnimationName;			//	親プレハブにインスペクタでアタッチ
		public	Animator						eAnimator;				//	親プレハブにインスペクタでアタッチ

		/// <summary>
		/// The model instance this component owns; it is destroyed whenever it is replaced or the
		/// component is deactivated.
		/// </summary>
		GameObject		m_model = null;

		/// <summary>
		/// Deactivation also drops the controller, so the next Init or CopyModel loads it fresh.
		/// </summary>
		public override void SetActive(bool active)
		{
			base.SetActive(active);
			if (!active)
			{
				if (m_model != null)
				{
					Destroy(m_model);
					m_model = null;
				}

				if (eAnimator != null)
				{
					eAnimator.runtimeAnimatorController = null;
				}
			}
		}
		public void Init(int item_id)
		{
			if (m_model != null)
			{
				Destroy(m_model);
				m_model = null;
			}

			ItemData itemg = null;

			// The item is read only when both data managers exist; otherwise nothing is loaded,
			// not even the animator.
			if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.IsExistInstance && DataBase.ManagerBase<ItemDataManager, ItemData>.IsExistInstance)
			{
				itemg = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(item_id);
			}

			if (itemg != null)
			{
				string modelAssetName = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.PREFAB);
				// The bundle name is a format string, and the item's bundle number fills its
				// placeholder.
				string modelAssetPathName = string.Format(modelAssetName, itemg.mental_trainer_assetbundle_no);
				// The model loads only when the bundle file exists and the item names a model.
				if (!string.IsNullOrEmpty(modelAssetPathName) && AssetBundleLoader.mInstance.IsExistFile(modelAssetPathName) && !string.IsNullOrEmpty(itemg.mental_trainer_model_name))
				{
					if (AssetBundleLoader.mInstance.IsExistFile(modelAssetPathName))
					{
						AssetBundle model = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(modelAssetPathName);
						if (model != null)
						{
							UnityEngine.Object modelObject = model.LoadAsset(itemg.mental_trainer_model_name, typeof(UnityEngine.Object));
							if (modelObject != null)
							{
								m_model = Instantiate(modelObject) as GameObject;
								modelObject = null;
							}
						}
						model = null;
					}

					if (m_model != null)
					{
						m_model.transform.SetParent(transform, false);
					}
				}
			
				string assetName = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.ANIMATOR);
				if (!string.IsNullOrEmpty(assetName) && AssetBundleLoader.mInstance.IsExistFile(assetName) && !string.IsNullOrEmpty(eAnimationName))
				{
					AssetBundle assetBundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(assetName);
					if (assetBundle != null)
					{
						RuntimeAnimatorController animator = assetBundle.LoadAsset<RuntimeAnimatorController>(eAnimationName) as RuntimeAnimatorController;
						if (animator != null && eAnimator != null)
						{
							eAnimator.runtimeAnimatorController = animator;
							// Rebind makes the Animator bind the newly assigned controller to the
							// current hierarchy.
							eAnimator.Rebind();
						}
						animator = null;
					}
					assetBundle = null;
				}
			}
			itemg = null;
		}
		public GameObject GetModel()
		{
			return m_model;
		}
		/// <summary>
		/// Clones the given model in place of the current one, then applies the same controller as
		/// Init, without any item lookup.
		/// </summary>
		public void CopyModel(GameObject model)
		{
			if (m_model != null)
			{
				Destroy(m_model);
				m_model = null;
			}
			m_model = Instantiate<GameObject>(model);
			m_model.transform.SetParent(transform, false);
			string assetName = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.ANIMATOR);
			if (!string.IsNullOrEmpty(assetName) && AssetBundleLoader.mInstance.IsExistFile(assetName) && !string.IsNullOrEmpty(eAnimationName))
			{
				AssetBundle assetBundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(assetName);
				if (assetBundle != null)
				{
					RuntimeAnimatorController animator = assetBundle.LoadAsset<RuntimeAnimatorController>(eAnimationName) as RuntimeAnimatorController;
					if (animator != null && eAnimator != null)
					{
						eAnimator.runtimeAnimatorController = animator;
						eAnimator.Rebind();
					}
					animator = null;
				}
				assetBundle = null;
			}
		}
	}
}
