/*
 * Builds and runs a help screen. Menu rows are arranged into a tree of up to three levels of
 * HelpCategorys, and each node becomes an accordion toggle under eVerticalObj. Selecting a leaf
 * fills eTextWindowObj with text, image and blank rows for that help id. Open builds the tree and
 * loads a base-size sprite; for a nonzero id it also turns on the toggles along the path to that
 * id, waits for their open animations and scrolls the list to it. UpdateTextView sets two flags
 * that Update reads: one plays the decide sound, and the other shows or hides the text scrollbar
 * for the next few frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class HelpCategoryManager : MonoBehaviour
{
	public GameObject eVerticalObj;

    public ScrollRect eScrollRect;

	public ToggleGroup eToggleGroup;

	/// <summary>
	/// Set by the first Open and never cleared here. After that, later Open calls do nothing and
	/// UpdateTextView ignores the top id.
	/// </summary>
	public bool m_isOpen;

    public ScrollRect eTextWindowScroll;

    public GameObject eTextWindowObj;

    public Text eTitleText;

    /// <summary>
    /// Roots of the category tree, one per large-category row. SetupCategorys fills the list and
    /// re-sorts it by seq after every pass.
    /// </summary>
    public List<HelpCategorys> mLargeCategorys = new List<HelpCategorys>();

    /// <summary>
    /// Offset subtracted when scrolling to a large or middle toggle; SetScrollPosition scrolls to
    /// any other toggle with no offset.
    /// </summary>
    public int eLargeTabScrollPadding = 25;
    public int eSmallTabScrollPadding = -10;


    private readonly string HELP_ASSET_NAME = "help";
    private readonly string HELP_TEXT_PREFAB_NAME = "HelpText";
    private readonly string HELP_IMAGE_PREFAB_NAME = "HelpImage";
    private readonly string HELP_BLANK_PREFAB_NAME = "Blank";

    /// <summary>
    /// Number of frames the scrollbar check in Update runs after the screen opens or the text view
    /// is rebuilt.
    /// </summary>
    private readonly int UPDATE_CNT = 2;

    /// <summary>
    /// Raised by every UpdateTextView call and cleared by the next Update, which plays the decide
    /// sound once per raise.
    /// </summary>
    private bool m_isClick;

    /// <summary>
    /// Frames left for the scrollbar check; it counts down from UPDATE_CNT to zero.
    /// </summary>
    private int m_isUpdate;

    /// <summary>
    /// Optional base sprite. When it is loaded, image rows show it on their own Image and size
    /// their inner image to its texture rect.
    /// </summary>
    private Sprite m_vertexFixingTex;
    private static readonly string	m_vertexFixingTexName		= "HelpBaseSize";
	private static readonly string	m_vertexFixingTexAssetName	= "help1";

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine; here it opens the screen on help id 10.
    /// </summary>
    public IEnumerator Start()
    {
        yield return this.StartCoroutine(this.Open(10));
    }

    /// <summary>
    /// Only the first call does any work. help_id 0 skips the path-opening and scrolling steps. An
    /// id that is absent from the tree still costs one frame but opens nothing.
    /// </summary>
    public IEnumerator Open(int help_id)
    {
        if (!this.m_isOpen)
        {
            // Called while m_isOpen is still false, so the top-id guard in UpdateTextView does not
            // stop it and the top page is built.
            this.UpdateTextView(HelpDefine.HelpID.top);
            this.m_isOpen = true;

            var list = HelpMenuDataManager.AllDataToArray();
            // ToList makes a new list, so SetupCategorys can sort it in place and recurse on
            // subsets without touching the array.
            SetupCategorys(list.ToList());

            GameObject target_obj = null;

            // If the bundle or the sprite is missing, m_vertexFixingTex stays null and image rows
            // keep their prefab layout.
            var asset_bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(m_vertexFixingTexAssetName);
			if( asset_bundle != null ){
                 m_vertexFixingTex = asset_bundle.LoadAsset(m_vertexFixingTexName , typeof (Sprite)) as Sprite;
            }
            if (help_id != 0)
            {
                var target_obj_paths = new List<GameObject>();
                // The first large category whose subtree holds the id wins. OpenHelpCategorys
                // switches on the toggles along the path inside that subtree.
                foreach(var category in this.mLargeCategorys)
                {
                    target_obj = category.OpenHelpCategorys(help_id);
                    if (target_obj != null)
                    {
                        // Fills target_obj_paths from the target up to its large category. For
                        // example, small S under middle M under large L gives [S, M, L].
                        category.GetOpenObjList(help_id, ref target_obj_paths);
                        break;
                    }
                }

                // Lets a frame pass after the toggles change, before their animation controllers
                // are collected and polled.
                yield return 0;

                if (target_obj != null)
                {
                    var animation_controlers = new List<AnimationControler>();

                    // Only path toggles that have an open animation controller are waited on.
                    foreach(var obj in target_obj_paths)
                    {
                        var toggle_button = obj.GetComponent<HelpToggleButton>();
                        if (toggle_button != null && toggle_button.eOpenAnimationController != null)
                        {
                            animation_controlers.Add(toggle_button.eOpenAnimationController);
                        }
                    }

                    var wait = true;

                    // Polls once per frame until every collected controller reports m_IsFinish.
                    // With no controllers, the loop still yields one frame.
                    while (wait)
                    {
                        wait = false;

                        foreach(var controler in animation_controlers)
                        {
                            if (controler.m_IsFinish == false)
                            {
                                wait = true;
                            }
                        }

                        yield return 0;
                    }

                    // A further 0.1 s pause before the target's position is read for scrolling.
                    yield return new WaitForSeconds(0.1f);

                    yield return this.StartCoroutine(this.SetScrollPosition(target_obj));

                }
            }
            
            // Runs once opening ends, whether or not a target was found or scrolled to.
            eVerticalObj.GetComponent<Mask>().enabled = false;
            m_isUpdate = UPDATE_CNT;

            yield return null;
        }
    }

    /// <summary>
    /// Places rows into the tree in passes. Rows whose parent is not yet present are retried in a
    /// recursive pass that holds only those rows. Example: large L (id 1), small S with parent M,
    /// and middle M with parent 1, sorted so S comes before M. Pass one adds L and M and defers S;
    /// pass two attaches S under M and builds the toggles.
    /// </summary>
    private void SetupCategorys(List<HelpMenuData> list)
    {
        // Ascending seq, so children are appended to their parent in seq order. A parent that
        // sorts before its child is placed in the same pass.
        list.Sort((HelpMenuData a, HelpMenuData b) => { return a.seq - b.seq; });
        var list_cnt = list.Count;

        var children_datas = new List<HelpMenuData>();
        foreach(var data in list)
        {
            var ret = AddCategory(data);
            if (ret == false)
            {
                children_datas.Add(data);
            }
        }

        // Toggles are built when a pass places every row, or when it places none. When it places
        // none, rows whose parents never appear are dropped. An empty list also lands here.
        if (children_datas.Count == 0 || children_datas.Count >= list_cnt)
        {
            foreach(var large_category in mLargeCategorys)
            {
                // Toggle objects are created and wired once, on the last pass, for every category
                // placed in the tree.
                large_category.SetupToggleView(eVerticalObj);
                large_category.SetupHelpToggleButton(eVerticalObj.transform, eToggleGroup, UpdateTextView);
            }
        }

        var child_cnt = children_datas.Count;

        // Roots are re-sorted after every pass. On the pass that builds toggles, this sort runs
        // after they are built, so they follow the order in which roots were appended.
        mLargeCategorys = mLargeCategorys.OrderBy(data => data.mCategory.seq).ToList();

        // Recurses only when this pass placed at least one row, so each pass is shorter than the
        // last and the recursion ends.
        if (child_cnt > 0 
            && child_cnt < list_cnt)
        {
            SetupCategorys(children_datas);
        }
    }

    /// <summary>
    /// Returns false when the row's parent is not in the tree yet, or when its scale type is none
    /// of the three; the caller then retries the row. Parents are matched by id, and the first
    /// match is used.
    /// </summary>
    private bool AddCategory(HelpMenuData data)
    {
        if (data.help_scale_type == HelpDefine.LARGE_CATEGORY)
        {
            mLargeCategorys.Add(new HelpCategorys(data));

            return true;
        }
        else if (data.help_scale_type == HelpDefine.MIDDLE_CATEGORY)
        {
            var category = mLargeCategorys.FirstOrDefault(category_ => category_.mCategory.id == data.parent_help_menu_id);
            if (category != null)
            {
                category.mChildren.Add(new HelpCategorys(data));

                return true;
            }
        }
        else if (data.help_scale_type == HelpDefine.SMALL_CATEGORY)
        {
            // A small row may sit directly under a large category or under one of its middle
            // categories; deeper parents are not searched.
            foreach(var large_category in mLargeCategorys)
            {
                if (large_category.mCategory.id == data.parent_help_menu_id)
                {
                    large_category.mChildren.Add(new HelpCategorys(data));

                    return true;
                }
                else if (large_category.mChildren.Count > 0)
                {
                    foreach(var middle_category in large_category.mChildren)
                    {
                        if (middle_category.mCategory.id == data.parent_help_menu_id)
                        {
                            middle_category.mChildren.Add(new HelpCategorys(data));

                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Moves eVerticalObj vertically using the target toggle's position, height and a per-type
    /// padding. The target must carry a HelpToggleButton whose eToggle has a RectTransform.
    /// </summary>
    public IEnumerator SetScrollPosition(GameObject target_obj)
    {
        var scroll_rect = eVerticalObj.GetComponent<RectTransform>();
        var child = target_obj.GetComponent<RectTransform>();
        var toggle_button = child.GetComponent<HelpToggleButton>();

        var child_height = toggle_button.eToggle.gameObject.GetComponent<RectTransform>().sizeDelta.y;

        var child_to_local_y = child.worldToLocalMatrix.m13;

        var padding = 0;

        // Large and middle toggles get eLargeTabScrollPadding; any other toggle keeps padding 0.
        if (toggle_button is HelpLargeVerticalController ||
            toggle_button is HelpMidVerticalController)
        {
            padding = this.eLargeTabScrollPadding;
        }
        else
        {
            eSmallTabScrollPadding = -10;
        }

        // New y = anchoredPosition.y + the y translation of the target's world-to-local matrix −
        // (half the toggle height + padding). For example, 100 + (−400) − (69 + 25) = −394 for a
        // 138-high large toggle.
        scroll_rect.localPosition = new Vector3(scroll_rect.localPosition.x, scroll_rect.anchoredPosition.y + child_to_local_y - (child_height / 2f + padding), 0f);
        
        yield return null;
    }

    /// <summary>
    /// Rebuilds the text window for one help id from HelpTextDataManager rows. When there are no
    /// rows, only help_154 gets content (a version page) and every other id leaves the window as it
    /// was. In both cases the scrollbar check is scheduled.
    /// </summary>
    public void UpdateTextView(HelpDefine.HelpID id)
    {
        m_isClick = true;

        // Once the screen is open, the top id is ignored: there is no rebuild and no scrollbar
        // recheck, though the click sound still plays.
        if (id == HelpDefine.HelpID.top && m_isOpen)
        {
            return;
        }

        var texts = HelpTextDataManager.GetHelpTextDataList((int)id);
        
        var contents_data = HelpMenuDataManager.GetData((int)id);

        if (texts.Length > 0)
        {
            // GetComponentsInChildren also returns eTextWindowObj's own transform, hence the
            // filter, and this overload returns only active descendants. Destroy takes effect at
            // the end of the frame.
            var transforms = eTextWindowObj.transform.GetComponentsInChildren<Transform>().Where(child => child.gameObject != eTextWindowObj).ToArray();
            foreach(var transform in transforms)
            {
                Destroy(transform.gameObject);
            }

            {
                // Moves the content back to the top and stops any fling, so the new page starts at
                // its beginning.
                var rect_transform = eTextWindowObj.GetComponent<RectTransform>();
                rect_transform.anchoredPosition = new Vector2(rect_transform.anchoredPosition.x, 0f);
            }

            if (eTextWindowScroll != null)
            {
                eTextWindowScroll.velocity = new Vector2(0f, 0f);
            }
            
            // The top page keeps whatever title is already shown.
            if (id != HelpDefine.HelpID.top)
            {
                eTitleText.text = string.Format(TextDataManager.Change("MSG_HELPCONTENTS_T_LITTLE_TITLE"), contents_data.text);
            }

            foreach(var text in texts)
            {
                GameObject obj = null;
                
                if (text.type == HelpTextData.TYPE.TEXT)
                { 
                    obj = Instantiate(Resources.Load(HelpDefine.PREFAB_PATH + HELP_TEXT_PREFAB_NAME)) as GameObject;

                    var main_text = obj.GetComponent<Text>();
                    // Row text stores line breaks as a backslash followed by n; these become real
                    // newlines before formatting and hyphenation.
                    var string_text = string.Format(TextDataManager.Change("MSG_HELPCONTENTS_T_HELPABOUT"), text.text.Replace("\\n", "\n"));
                    main_text.text = TextDataManager.HyphenationString(string_text, obj, false, true);
                }
                else if (text.type == HelpTextData.TYPE.IMAGE)
                {
                    obj = Instantiate(Resources.Load(HelpDefine.PREFAB_PATH + HELP_IMAGE_PREFAB_NAME)) as GameObject;

                    if (AssetBundleLoader.mInstance)
                    {
                        // If the loader or the bundle HELP_ASSET_NAME plus assetbundle_no is
                        // missing, the image prefab is still added, without a content sprite.
                        if (AssetBundleLoader.mInstance.IsExistFile(HELP_ASSET_NAME + text.assetbundle_no.ToString()))
                        {
                            var asset_bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(HELP_ASSET_NAME + text.assetbundle_no.ToString());
                            if (asset_bundle != null)
                            {
                                var base_rect = obj.transform.GetChild(0).gameObject.GetComponent<RectTransform>();
								// With the base sprite loaded, the row's own Image shows it and
								// the first child is resized to its texture rect (for example,
								// 600×300) before that child gets the content sprite.
								if( m_vertexFixingTex != null ){
									obj.GetComponent<Image>().sprite = m_vertexFixingTex;
									base_rect.sizeDelta = new Vector2(
										m_vertexFixingTex.textureRect.size.x,
									m_vertexFixingTex.textureRect.size.y);
								}
                                base_rect.gameObject.GetComponent<Image>().sprite = asset_bundle.LoadAsset( text.image, typeof(Sprite) ) as Sprite;
                            }
                        }
                    }
                }
                else if (text.type == HelpTextData.TYPE.SPACE)
                {
                    // Adds text.space blank rows, each parented as it is made. obj ends as the
                    // last blank, or stays null when space is 0, so the shared step below sees it
                    // again.
                    for(int space = 0; space < text.space; space++)
                    {
                        obj = Instantiate(Resources.Load(HelpDefine.PREFAB_PATH + HELP_BLANK_PREFAB_NAME)) as GameObject;
                        if (obj != null)
                        {
                            obj.transform.SetParent(eTextWindowObj.transform, false);
                        }
                    }
                }
                // Text and image rows are parented here; a row of any other type leaves obj null
                // and adds nothing.
                if (obj != null)
                {
                    obj.transform.SetParent(eTextWindowObj.transform, false);
                }
            }
        }
        else if (id == HelpDefine.HelpID.help_154)
        {
            // help_154 has no text rows and shows one text row with the version string. Unlike the
            // branch above, the scroll position and velocity are left unchanged.
            eTitleText.text = string.Format(TextDataManager.Change("MSG_HELPCONTENTS_T_LITTLE_TITLE"), contents_data.text);
            var transforms = eTextWindowObj.transform.GetComponentsInChildren<Transform>().Where(child => child.gameObject != eTextWindowObj).ToArray();
            foreach (var transform in transforms)
            {
                Destroy(transform.gameObject);
            }

            var obj = Instantiate(Resources.Load(HelpDefine.PREFAB_PATH + HELP_TEXT_PREFAB_NAME)) as GameObject;

            var main_text = obj.GetComponent<Text>();
            var string_text = string.Format(TextDataManager.Change("MSG_HELPCONTENTS_T_HELPABOUT"), getVersionText());
            main_text.text = TextDataManager.HyphenationString(string_text, obj, false, true);
            obj.transform.SetParent(eTextWindowObj.transform, false);
        }

        m_isUpdate = UPDATE_CNT;
    }

    /// <summary>
    /// Formats the version page from the app version, the save data's EncVersionAll, the purchase
    /// target as an integer and the publisher of client edition 4. When that edition has no data,
    /// the publisher falls back to "1".
    /// </summary>
    private string getVersionText()
    {
        string APPVersion = string.Empty;
        string GAME_DATA_VERSION = string.Empty;
        string CLIENT_EDITING = string.Empty;
        string PUBLISHING = string.Empty;

        APPVersion = AppVersion.GetAppVersionName();
        GAME_DATA_VERSION = SaveDataManager.mInstance.EncVersionAll.ToString();
        CLIENT_EDITING = ((int)InAppPurchaseManager.mTarget).ToString();
        ClientEditionGroupsData clientedition = ClientEditionGroupsDataManager.GetFromClientEdition( 4 );
        
        if ( clientedition != null )
        {
            PUBLISHING = clientedition.publisher.ToString();
        }
        else
        {
            PUBLISHING = "1";
        }
        
        string markupstring = string.Format(TextDataManager.Change("MSG_HELPCONTENTS_T_VERSION"), APPVersion, GAME_DATA_VERSION, CLIENT_EDITING, PUBLISHING);

        return markupstring;

    }

    /// <summary>
    /// Performs the deferred work that UpdateTextView and Open schedule through m_isClick and
    /// m_isUpdate.
    /// </summary>
    void Update()
    {
        if (m_isClick)
        {
            m_isClick = false;
            Sound.PlayDecideSE();
        }

        // テキストが無いときにスクローラが表示状態のままだったので非表示に設定
        if ( m_isUpdate > 0 )
        {
            // The check repeats on each of UPDATE_CNT frames, so sizes that change after the rows
            // are rebuilt are also picked up.
            --m_isUpdate;
            if ( eTextWindowScroll  != null )
            {
                RectTransform rTransform = eTextWindowScroll.GetComponent<RectTransform>();
                RectTransform contents = eTextWindowScroll.content.GetComponent<RectTransform>();

                // When the scroll view is taller than its content, there is nothing to scroll and
                // the scrollbar is hidden; otherwise it is shown.
                if ( rTransform.sizeDelta.y > contents.sizeDelta.y )
                {
                    if ( eTextWindowScroll.verticalScrollbar != null )
                    {
                        eTextWindowScroll.verticalScrollbar.gameObject.SetActive( false );
                    }
                }
                else
                {
                    if ( eTextWindowScroll.verticalScrollbar != null )
                    {
                        eTextWindowScroll.verticalScrollbar.gameObject.SetActive( true );
                    }
                    
                }
            }
        }
    }
}

/// <summary>
/// One node of the help menu tree: a menu row, its child nodes and the accordion toggle built for
/// it. The toggle exists only after SetupToggleView, which must run before SetupHelpToggleButton,
/// OpenHelpCategorys and GetOpenObjList.
/// </summary>
public class HelpCategorys
{
    public HelpMenuData mCategory;

    public List<HelpCategorys> mChildren;

    public GameObject mToggleObj;

    public HelpCategorys(HelpMenuData category)
    {
        this.mCategory = category;
        this.mChildren = new List<HelpCategorys>();
    }

    /// <summary>
    /// Sorts the children by seq and instantiates this node's accordion prefab, then recurses. The
    /// whole subtree gets toggles before any of them is parented.
    /// </summary>
    public void SetupToggleView(GameObject vertical_obj)
    {
        this.mChildren = this.mChildren.OrderBy(data => data.mCategory.seq).ToList();

        if (mCategory.help_scale_type == HelpDefine.LARGE_CATEGORY)
        {
            // Only the first child is checked. A large category whose first child is a small row
            // gets AccordionL_S; any other large one, including a childless one, gets AccordionL.
            if (mChildren.Count > 0 && mChildren[0].mCategory.help_scale_type == HelpDefine.SMALL_CATEGORY)
            {
                mToggleObj = UnityEngine.Object.Instantiate(Resources.Load(HelpDefine.PREFAB_PATH + "AccordionL_S")) as GameObject;
            }
            else
            {
                mToggleObj = UnityEngine.Object.Instantiate(Resources.Load(HelpDefine.PREFAB_PATH + "AccordionL")) as GameObject;
            }
        }
        else if (mCategory.help_scale_type == HelpDefine.MIDDLE_CATEGORY)
        {
            mToggleObj = UnityEngine.Object.Instantiate(Resources.Load(HelpDefine.PREFAB_PATH + "AccordionM")) as GameObject;
        }
        else
        {
            // Small rows, and any other scale type, use AccordionS.
            mToggleObj = UnityEngine.Object.Instantiate(Resources.Load(HelpDefine.PREFAB_PATH + "AccordionS")) as GameObject;
        }

        var help_toggle_button = mToggleObj.GetComponent<HelpToggleButton>();
        help_toggle_button.mHelpID = (HelpDefine.HelpID)mCategory.id;
        help_toggle_button.mVerticalObj = vertical_obj;

        foreach(var category in this.mChildren)
        {
            category.SetupToggleView(vertical_obj);
        }
    }

    /// <summary>
    /// Parents this toggle, sets its label and click callback, then recurses. Children go under
    /// this toggle's "Collapse" child, so every branch prefab must contain that object.
    /// </summary>
    public void SetupHelpToggleButton(Transform parent, ToggleGroup group, HelpToggleButton.UpdateTextView callback)
    {
        mToggleObj.transform.SetParent(parent, false);

        var button = mToggleObj.GetComponent<HelpToggleButton>();
        button.eText.text = string.Format(TextDataManager.Change("MSG_HELPCONTENTS_T_BIGBUTTON"), mCategory.text);
        button.callback = callback;
        // Only leaves join the shared ToggleGroup, so one leaf is selected at a time across the
        // tree. Branch toggles stay outside the group and hide eActiveTexObj.
        if (mChildren.Count == 0)
        {
            button.eToggle.group = group;
        }
        else
        {
            mToggleObj.GetComponent<HelpToggleButton>().eActiveTexObj.SetActive(false);
            foreach(var category in this.mChildren)
            {
                category.SetupHelpToggleButton(mToggleObj.transform.Find("Collapse"), group, callback);
            }
        }
    }

    /// <summary>
    /// Depth-first search for help_id. It switches on the target's toggle, and every ancestor's on
    /// the way back, and returns the target's toggle object. When the id is absent it returns null
    /// and changes nothing.
    /// </summary>
    public GameObject OpenHelpCategorys(int help_id)
    {
        GameObject target_trans = null;

        if (mCategory.id == help_id)
        {
            mToggleObj.GetComponent<HelpToggleButton>().eToggle.isOn = true;
            return mToggleObj;
        }
        else
        {
            foreach(var category in mChildren)
            {
                target_trans = category.OpenHelpCategorys(help_id);
                if (target_trans != null)
                {
                    mToggleObj.GetComponent<HelpToggleButton>().eToggle.isOn = true;

                    return target_trans;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Appends the target's toggle first, then each ancestor's as the recursion unwinds. Returns
    /// false and adds nothing when the id is absent or the list is null.
    /// </summary>
    public bool GetOpenObjList(int help_id, ref List<GameObject> obj_list)
    {
        if (obj_list != null)
        {
            if (mCategory.id == help_id)
            {
                obj_list.Add(mToggleObj);

                return true;
            }
            else
            {
                foreach(var category in mChildren)
                {
                    var flag = category.GetOpenObjList(help_id, ref obj_list);
                    if (flag)
                    {
                        obj_list.Add(mToggleObj);

                        return true;
                    }
                }
            }
        }
        return false;
    }
}

/// <summary>
/// HelpID values are the menu row ids cast in SetupToggleView and UpdateTextView. The scale
/// constants are compared against help_scale_type, and PREFAB_PATH prefixes every Resources.Load of
/// a help prefab.
/// </summary>
public static class HelpDefine
{
    /// <summary>
    /// top (0) is the start page; UpdateTextView also gives help_154 a version page.
    /// </summary>
    public enum HelpID
    {
        top = 0,
        help_1 = 1,
        help_2 = 2,
        help_3 = 3,
        help_4 = 4,
        help_5 = 5,
        help_6 = 6,
        help_7 = 7,
        help_8 = 8,
        help_9 = 9,
        help_10 = 10,
        help_11 = 11,
        help_12 = 12,
        help_13 = 13,
        help_14 = 14,
        help_15 = 15,
        help_16 = 16,
        help_17 = 17,
        help_18 = 18,
        help_19 = 19,
        help_20 = 20,
        help_21 = 21,
        help_22 = 22,
        help_23 = 23,
        help_24 = 24,
        help_25 = 25,
        help_26 = 26,
        help_27 = 27,
        help_28 = 28,
        help_29 = 29,
        help_30 = 30,
        help_31 = 31,
        help_32 = 32,
        help_33 = 33,
        help_34 = 34,
        help_35 = 35,
        help_36 = 36,
        help_37 = 37,
        help_38 = 38,
        help_39 = 39,
        help_40 = 40,
        help_41 = 41,
        help_42 = 42,
        help_43 = 43,
        help_44 = 44,
        help_45 = 45,
        help_46 = 46,
        help_47 = 47,
        help_48 = 48,
        help_49 = 49,
        help_50 = 50,
        help_51 = 51,
        help_52 = 52,
        help_53 = 53,
        help_54 = 54,
        help_55 = 55,
        help_56 = 56,
        help_57 = 57,
        help_58 = 58,
        help_59 = 59,
        help_60 = 60,
        help_61 = 61,
        help_62 = 62,
        help_63 = 63,
        help_64 = 64,
        help_65 = 65,
        help_66 = 66,
        help_67 = 67,
        help_68 = 68,
        help_69 = 69,
        help_70 = 70,
        help_71 = 71,
        help_72 = 72,
        help_73 = 73,
        help_74 = 74,
        help_75 = 75,
        help_76 = 76,
        help_77 = 77,
        help_78 = 78,
        help_79 = 79,
        help_80 = 80,
        help_81 = 81,
        help_82 = 82,
        help_83 = 83,
        help_84 = 84,
        help_85 = 85,
        help_86 = 86,
        help_87 = 87,
        help_88 = 88,
        help_89 = 89,
        help_90 = 90,
        help_91 = 91,
        help_92 = 92,
        help_93 = 93,
        help_94 = 94,
        help_95 = 95,
        help_96 = 96,
        help_97 = 97,
        help_98 = 98,
        help_99 = 99,
        help_100 = 100,
        help_101 = 101,
        help_102 = 102,
        help_103 = 103,
        help_104 = 104,
        help_105 = 105,
        help_106 = 106,
        help_107 = 107,
        help_108 = 108,
        help_109 = 109,
        help_110 = 110,
        help_111 = 111,
        help_112 = 112,
        help_113 = 113,
        help_114 = 114,
        help_115 = 115,
        help_116 = 116,
        help_117 = 117,
        help_118 = 118,
        help_119 = 119,
        help_120 = 120,
        help_121 = 121,
        help_122 = 122,
        help_123 = 123,
        help_124 = 124,
        help_125 = 125,
        help_126 = 126,
        help_127 = 127,
        help_128 = 128,
        help_129 = 129,
        help_130 = 130,
        help_131 = 131,
        help_132 = 132,
        help_133 = 133,
        help_134 = 134,
        help_135 = 135,
        help_136 = 136,
        help_137 = 137,
        help_138 = 138,
        help_139 = 139,
        help_140 = 140,
        help_141 = 141,
        help_142 = 142,
        help_143 = 143,
        help_144 = 144,
        help_145 = 145,
        help_146 = 146,
        help_147 = 147,
        help_148 = 148,
        help_149 = 149,
        help_150 = 150,
        help_151 = 151,
        help_152 = 152,
        help_153 = 153,
        help_154 = 154,
        help_155 = 155,
        help_156 = 156,
        help_157 = 157,
        help_158 = 158,
        help_159 = 159,
        help_160 = 160,
        help_161 = 161,
        help_162 = 162,
        help_163 = 163,
        help_164 = 164,
        help_165 = 165,
        help_166 = 166,
        help_167 = 167,
        help_168 = 168,
        help_169 = 169,
        help_170 = 170,
        help_171 = 171,
        help_172 = 172,
        help_173 = 173,
        help_174 = 174,
        help_175 = 175,
        help_176 = 176,
        TEAM_02 = 177,
        RELEASE_TEAM_02 = 178
    };

    public static readonly int LARGE_CATEGORY = 1;
    public static readonly int MIDDLE_CATEGORY = 2;
    public static readonly int SMALL_CATEGORY = 3;
    public static readonly string PREFAB_PATH = "Scene/Help/prefab/";
}
