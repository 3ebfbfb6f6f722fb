using UnityEngine;

public class ItemScene : SceneBaseInMenuCommon
{
	public ItemBaseScene eItemBaseScene = null;

	protected override void init()
	{
		base.init();

		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER);

		eItemBaseScene.Init(ItemCategoryId.NONE);
	}

	// Use this for initialization.
	void Awake()
	{
		// Registers with the scene changer and starts inactive until the changer activates it.
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.ITEM, this);
		ActivateScene(false, false);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	protected override void terminate()
	{
		// Exits the item list before the base teardown.
		if(eItemBaseScene != null){
			eItemBaseScene.Exit();
		}
		base.terminate();
	}
}
