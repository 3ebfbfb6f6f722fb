/*
 * Loads a coach model and its animator controller from local asset bundles. Init unloads any
 * previous model, looks up the item, formats the scout prefab bundle name with its
 * coach_assetbundle_no, and instantiates coach_model_name as a child. It then loads the controller
 * named by eAnimationName from the animator bundle and rebinds eAnimator. CopyModel instead clones
 * a given model and applies the same controller. Deactivation through SetActive destroys the model
 * and clears the controller.
 */
using System;
using UnityEngine;

namespace Scout
{
	[RequireComponent(typeof(Animator))]
	public class Coach : ScoutBase
	{
		public string eAnimationName;

		public Animator eAnimator;

		/// <summary>
		/// The instance belongs to this component and is destroyed on unload or replacement.
		/// </summary>
		private GameObject m_model;

		public override void SetActive(bool active)
		{
			base.SetActive(active);
			if (!active)
			{
				this.resourceUnload();
			}
		}

		/// <summary>
		/// Can run repeatedly, since each step checks for null first.
		/// </summary>
		private void resourceUnload()
		{
			if (this.m_model != null)
			{
				UnityEngine.Object.Destroy(this.m_model);
				this.m_model = null;
			}
			if (this.eAnimator != null)
			{
				this.eAnimator.runtimeAnimatorController = null;
			}
		}

		public void Init(int item_id)
		{
			this.resourceUnload();
			ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(item_id);
			if (itemData != null)
			{
				string scoutAssetFileName = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.PREFAB);
				// The prefab bundle name is a format string filled with the item's bundle number.
				string text = string.Format(scoutAssetFileName, itemData.coach_assetbundle_no);
				if (!string.IsNullOrEmpty(text) && AssetBundleLoader.mInstance.IsExistFile(text) && !string.IsNullOrEmpty(itemData.coach_model_name))
				{
					if (AssetBundleLoader.mInstance.IsExistFile(text))
					{
						AssetBundle assetBundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(text);
						if (assetBundle != null)
						{
							// If the bundle or the asset is missing, m_model stays null and no
							// child is attached.
							UnityEngine.Object @object = assetBundle.LoadAsset(itemData.coach_model_name, typeof(UnityEngine.Object));
							if (@object != null)
							{
								this.m_model = (UnityEngine.Object.Instantiate(@object) as GameObject);
								@object = null;
							}
						}
						assetBundle = null;
					}
					if (this.m_model != null)
					{
						this.m_model.transform.SetParent(base.transform, false);
					}
				}
			}
			itemData = null;
			// The controller is loaded even when no model was found, as long as the animator
			// bundle and eAnimationName exist.
			string scoutAssetFileName2 = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.ANIMATOR);
			if (!string.IsNullOrEmpty(scoutAssetFileName2) && AssetBundleLoader.mInstance.IsExistFile(scoutAssetFileName2) && !string.IsNullOrEmpty(this.eAnimationName))
			{
				AssetBundle assetBundle2 = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(scoutAssetFileName2);
				if (assetBundle2 != null)
				{
					RuntimeAnimatorController runtimeAnimatorController = assetBundle2.LoadAsset(this.eAnimationName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
					if (runtimeAnimatorController != null && this.eAnimator != null)
					{
						this.eAnimator.runtimeAnimatorController = runtimeAnimatorController;
						// Rebind makes the animator re-read its bindings against the current
						// hierarchy, including the model that was just attached.
						this.eAnimator.Rebind();
					}
					runtimeAnimatorController = null;
				}
				assetBundle2 = null;
			}
		}

		/// <summary>
		/// Returns null before Init, after an unload, or when loading failed.
		/// </summary>
		public GameObject GetModel()
		{
			return this.m_model;
		}

		/// <summary>
		/// Replaces any current model with a clone of model, which must not be null. Unlike Init,
		/// it does no item lookup and only reloads the controller.
		/// </summary>
		public void CopyModel(GameObject model)
		{
			if (this.m_model != null)
			{
				UnityEngine.Object.Destroy(this.m_model);
				this.m_model = null;
			}
			this.m_model = UnityEngine.Object.Instantiate<GameObject>(model);
			this.m_model.transform.SetParent(base.transform, false);
			string scoutAssetFileName = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.ANIMATOR);
			if (!string.IsNullOrEmpty(scoutAssetFileName) && AssetBundleLoader.mInstance.IsExistFile(scoutAssetFileName) && !string.IsNullOrEmpty(this.eAnimationName))
			{
				AssetBundle assetBundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(scoutAssetFileName);
				if (assetBundle != null)
				{
					RuntimeAnimatorController runtimeAnimatorController = assetBundle.LoadAsset(this.eAnimationName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
					if (runtimeAnimatorController != null && this.eAnimator != null)
					{
						this.eAnimator.runtimeAnimatorController = runtimeAnimatorController;
						this.eAnimator.Rebind();
					}
					runtimeAnimatorController = null;
				}
				assetBundle = null;
			}
		}
	}
}
