/*
 * Builds a non-recycling scroll list. Awake creates ContentsNum copies of ContentsPrefab under
 * Content, places them by hand in eContetsColum columns and sizes Content to fit. While the
 * ScrollRect moves with inertia, Update works out which row is at the middle of the view. When
 * ObjectSizeScroll is set and the movement slows with no input held, Update glides the content
 * over 20 frames to line that row up. AddObject, DeleteObject and ClearList keep objectList, the
 * content height and totalHeight in step, so the centre calculation stays valid after changes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScrollViewControl : MonoBehaviour {

    public GameObject Content;      // スクロールされるリストのオブジェクトを格納する場所
    public GameObject ContentsPrefab;       // リストのオブジェクトプレハブ
    public int ContentsNum = 10;            // 仮でオブジェクトを生成する個数
    public int eContetsColum = 1;           // 1行に配置する数
    public Scrollbar ScrollBar;             // 横スクロールバー
    public bool AddHeaderFooter = false;    // 上下にオブジェクト１つ分の隙間を作る
    public bool ObjectSizeScroll = false;       // 止まった時にオブジェクトの位置にあわせてスクロールさせる
    public bool ScrollAreaAutoScale = false;    // オブジェクト数が少ない時に不足部分を非表示にする

    private List<GameObject> objectList = new List<GameObject>();       // 子オブジェクトのリスト
    /// <summary>
    /// Row index, not object index; GetCenterItemNo multiplies it by the column count.
    /// </summary>
    private int centerItemNo = 0;           // 中央にある行の番号
    private GameObject centerItemObj;       // 中央にあるオブジェクト
    private float oneObjectHeight;          // 1つのオブジェクトのスケール
    /// <summary>
    /// Scrollable distance: content height minus viewport height, 0 or less when everything fits.
    /// </summary>
    private float totalHeight;              // スクロール領域の高さ
    private float centerHeight;             // スクロール領域の真ん中の位置
    private float minVelocity = 0.02f;      // 移動完了と判定する最低移動速度
    /// <summary>
    /// Below this speed the list is treated as settling, and snapping starts.
    /// </summary>
    private float minVelocitySizeScroll = 10.0f;    // スクロール量による完了判定最低移動速度
    private bool sizeScrollFlg = false;     // SizeScrollをするかのフラグ
    /// <summary>
    /// Per-frame step of the snap; the snap runs for 20 frames, counted by autoAddCnt.
    /// </summary>
    private float autoAddScroll = 0;        // 自動スクロールの1フレームのスクロール量
    private int autoAddCnt = 0;             // 自動スクロールの加減の合計
    private static int autoAddNum;

    public float GetTotalHeight()
    {
        return totalHeight;
    }


	// Use this for initialization
	void Awake () {
        float height = 0.0f;
        float width = 0.0f;

        if(eContetsColum <= 0) eContetsColum = 1;   // 0で割る事があるので

        for (int i = 0; i < ContentsNum; i++)
        {
            GameObject newObject = (GameObject)Instantiate(ContentsPrefab);
            
            if(i == 0)
            {
                oneObjectHeight = newObject.GetComponent<RectTransform>().rect.height;
                if( eContetsColum > 1 ){
                    width = newObject.GetComponent<RectTransform>().rect.width;
                }
                if (AddHeaderFooter) height += oneObjectHeight;    // 上にオブジェクト1つ分開ける。下は後に!
                // The first row is placed half a card down, plus one card when AddHeaderFooter
                // leaves a top gap.
                height += oneObjectHeight / 2.0f;                   // 上を0.5オブジェクト分ずらす
            }


            // objectをcontent以下に移動/2016.9.11 ズレる対策
            Vector3 vec = newObject.transform.localScale;   
            newObject.transform.SetParent(Content.transform);
            newObject.transform.localScale = vec;
            objectList.Add(newObject);

            // Textコンポーネントがあれば ["Object + 番号"]を入れる（プレハブもdefaultでText入れたやつ使う）
            if ( newObject.transform.Find("Text") )
            {
                Text objText = newObject.transform.Find("Text").GetComponent<Text>();
                objText.text = "Object" + i.ToString();
            }

            float x = 0.0f;
            int col = i % eContetsColum;       // 列数
            if(eContetsColum > 1){
                // Columns are centred on x 0: with 3 columns of width 100, columns 0, 1 and 2 get
                // x -100, 0 and 100.
                x = width * (col - ((eContetsColum-1) / 2.0f));
            }
            RectTransform rect = newObject.GetComponent<RectTransform>();
            rect.localPosition = new Vector2(x , -height);  // 位置調整

			if (col == eContetsColum-1)
			{
				height += oneObjectHeight;  // 1行終わったらオブジェクト1列下げる
			}
        }

        // Content height ends as half a card plus one card per row, counting a partly filled last
        // row, plus the header and footer gaps.
        if (ContentsNum % eContetsColum != 0) height += oneObjectHeight;
        // 1オブジェクト分下の隙間を開ける為にもう1行
        if(AddHeaderFooter) height += oneObjectHeight;

        // スクロール表示領域の大きさを"高さ+1段分の大きさ"に指定
        RectTransform contentRect = Content.GetComponent<RectTransform>();
        contentRect.sizeDelta = new Vector2(this.GetComponent<RectTransform>().sizeDelta.x, height);

        // 真ん中の高さとスクロール領域の長さを記録
        centerHeight = this.GetComponent<RectTransform>().rect.height / 2;
        // Update scales this range by the normalized scroll position to find the centre row.
        totalHeight = contentRect.sizeDelta.y - this.GetComponent<RectTransform>().rect.height;
	}
	
	// Update is called once per frame
	void Update () {
        // スクロールビューのスクリプトを記録
        ScrollRect scrollRect = this.transform.GetComponent<ScrollRect>();

        // The centre row is only tracked while inertial movement is faster than minVelocity either
        // way.
        if (scrollRect.inertia)   // 慣性の値があったら
        {
            // 最低移動速度以上で動いていたら中央のオブジェクトを算出
            if ( scrollRect.velocity.y <= -minVelocity
				|| scrollRect.velocity.y >= minVelocity)
            {
                // 0.5で、真ん中を取る
                float a = 1 - scrollRect.verticalNormalizedPosition;

                // 真ん中の位置から、選んでいるオブジェクト番号を算出
                centerItemNo = (int)(((totalHeight * a) + centerHeight) / oneObjectHeight);
                // The row under the view's middle is found here. Normalized position 0.5 gives a =
                // 0.5; with totalHeight 400, centerHeight 150 and card height 100, (200+150)/100 =
                // 3.5 truncates to row 3, or row 2 with the header gap.
                if (AddHeaderFooter) centerItemNo--;
                if (centerItemNo < 0) centerItemNo = 0;
                // Clamped to the last row, (Count-1)/columns.
                if (centerItemNo > (objectList.Count - 1) / eContetsColum) centerItemNo = (objectList.Count - 1) / eContetsColum;
                // The centre object is the first of the centre row.
                centerItemObj = objectList[centerItemNo * eContetsColum];
            }
        }

        if (ObjectSizeScroll)
        {
            // 移動終了時にオブジェクトの位置に矯正
            if (scrollRect.inertia)
            {
                if( scrollRect.velocity.y != 0 ){
                    // 速度がこれ以下だったらスクロールで移動しているとみなし、オブジェクトにあわせて移動させる
                    if( scrollRect.velocity.y >= -minVelocitySizeScroll 
						&& scrollRect.velocity.y <= minVelocitySizeScroll )
                    {
                        // Snapping starts once per settle, when the speed is within 10 either way
                        // and no key or mouse button is held.
                        if( sizeScrollFlg == false && !Input.anyKey )
                        {
                            sizeScrollFlg = true;
                            RectTransform contentRect = Content.GetComponent<RectTransform>();
                            Vector2 pos = contentRect.anchoredPosition;

                            // Target y for the centre row, one card less without the header gap;
                            // row 3 with card 100 and no header gives 200.
                            int posY = (int)(centerItemNo * oneObjectHeight);
                            if (!AddHeaderFooter) posY -= (int)oneObjectHeight;
                            float add = posY - pos.y;   // 目的位置

                            // The distance is split into 20 equal steps, so a distance of 150
                            // moves 7.5 per frame.
                            autoAddScroll = add / 20f;   // 到達までのフレーム数で分配
                            autoAddCnt = 0;
                        }
                    }
                }
            }

            // オブジェクトサイズにスクロール
            if(sizeScrollFlg)
            {
                RectTransform contentRect = Content.GetComponent<RectTransform>();
                int posY = (int)(centerItemNo * oneObjectHeight);

                if( autoAddCnt < 20 )
                {
                    // Velocity is zeroed every frame so the ScrollRect's own inertia does not add
                    // to the steps.
                    scrollRect.velocity = new Vector2(0, 0);
                    contentRect.anchoredPosition = new Vector2(contentRect.anchoredPosition.x, contentRect.anchoredPosition.y + autoAddScroll);
					autoAddCnt++;
                }else{
                    // 1フレーム分だけ補填して終了
                    scrollRect.velocity = new Vector2(0, 0);
                    // After the 20 steps, the position is set exactly to the target, dropping the
                    // error from the int target and float steps, and x goes back to 0.
                    float y = (centerItemNo * oneObjectHeight);
                    if (!AddHeaderFooter) y -= oneObjectHeight;
                    contentRect.anchoredPosition = new Vector2(0, y);

                    autoAddCnt = 0;
                    autoAddScroll = 0;
                    sizeScrollFlg = false;
                }
            }
        }

	}

    // 親オブジェクト以下の子オブジェクトを削除
    void OnDestroy()
    {
        // Destroys every child of this object, then ClearList empties objectList and resets the
        // content size.
        foreach (Transform child in this.gameObject.transform)
        {
            Destroy( child.gameObject );
        }

        if(objectList.Count > 0) ClearList();
    }

    // 真ん中のオブジェクトを返す
    public GameObject GetCenterItemObject()
    {
        return centerItemObj;
    }
    // 真ん中のオブジェクトナンバーを返す
    public int GetCenterItemNo()
    {
        // Index of the first object in the centre row: row 2 with 3 columns gives 6.
        return centerItemNo * eContetsColum;
    }
    // Itemを返す
    public GameObject GetItemObject(int no)
    {
        if(no >= Count())
        {
            return null;
        }
        return objectList[no];
    }

    // オブジェクトを置き換えで追加
    public GameObject AddObjectPrefab(GameObject prefab)
    {
        // Instantiates a copy of prefab and places it the same way as AddObject.
        GameObject objPrefab = (GameObject)Instantiate(prefab);
        AddObject(objPrefab);
        return objPrefab;
    }
    // オブジェクトを追加する
    // プレハブがParentのスケールの影響を受けて変わってしまう事を防ぐ為に、localScaleを保持して移動する
    public void AddObject(GameObject obj)
    {
        RectTransform contentRect = Content.GetComponent<RectTransform>();
        float height = 0.0f;
        float width = 0.0f;

        // objectをcontent以下に移動
        Vector3 vec = obj.transform.localScale;
        obj.transform.SetParent(Content.transform);
        obj.transform.localScale = vec;
        objectList.Add(obj);

        // The first object added sets the card height when Awake created none.
        if ( oneObjectHeight == 0) {
            // 高さが未設定なら記録
            oneObjectHeight = obj.GetComponent<RectTransform> ().rect.height;
        }

         // 複数列表示なら横幅を保持しておく
        width = 0.0f;
        if( eContetsColum > 1 ){
            width = obj.GetComponent<RectTransform> ().rect.width;
        }

        if( AddHeaderFooter )   height += oneObjectHeight;    // 上にオブジェクト1つ分開ける
        // Like Awake, this moves down one row at a time.
        height += oneObjectHeight * ((Count()-1) / eContetsColum);
        
        // 複数列の場合に列数で調整
        float x = 0.0f;
        // The new object is last in the list, so its column is (Count-1) % columns.
        int col = (this.Count()-1) % eContetsColum;       // 列数
        if(eContetsColum > 1){
            x = width * (col - ((eContetsColum-1) / 2.0f));
        }
        RectTransform rect = obj.GetComponent<RectTransform>();
        // Placed without Awake's half-card offset, so it lines up with DeleteObject's re-placing.
        rect.localPosition = new Vector2(x , -height);  // 位置調整
        
        // Content height becomes the bottom of the new row plus the footer gap; with a header, 2
        // columns and a third object of height 100, the object sits at y -200, and the content is
        // 400 high.
        height += oneObjectHeight;  // 1オブジェクト分下げる
        if (AddHeaderFooter) height += oneObjectHeight; // 1オブジェクト分下の隙間を開ける為にオブジェクト1個分追加

        // With ScrollAreaAutoScale, the content is never shorter than this object's own sizeDelta
        // height.
        if( ScrollAreaAutoScale ){
            if( height < this.GetComponent<RectTransform>().sizeDelta.y ){
                height = this.GetComponent<RectTransform>().sizeDelta.y;
            }
        }
            
        // Textコンポーネントがあれば追加したオブジェクトの番号を入れる
        if ( obj.transform.Find("Text") )
        {
            Text objText = obj.transform.Find("Text").GetComponent<Text>();
            objText.text = "Object" + (objectList.Count - 1).ToString();
        }

        // スクロール表示領域の大きさを設定
        contentRect.sizeDelta = new Vector2(this.GetComponent<RectTransform>().sizeDelta.x, height);

        totalHeight = contentRect.sizeDelta.y - this.GetComponent<RectTransform>().rect.height;
    }


    // オブジェクトを削除する
    public void DeleteObject(GameObject obj)
    {
        // Content領域を削除した分減らす
        RectTransform contentRect = Content.GetComponent<RectTransform>();
        // Starts from the current height and takes off at most one card, whereas AddObject
        // recomputes the height from the row count.
        float height = contentRect.sizeDelta.y;

        objectList.Remove( obj );
        // Removes a full card height when the last row empties, even when the object was not in the list.
        if (objectList.Count % eContetsColum == 0) height -= oneObjectHeight;

        // スクロール表示領域の大きさを"削除分の大きさ"だけ減らす
        contentRect.sizeDelta = new Vector2(this.GetComponent<RectTransform>().sizeDelta.x, height);

        totalHeight = contentRect.sizeDelta.y - this.GetComponent<RectTransform>().rect.height;

        // 配置しなおす
        float headerHeight = 0.0f;
        if( AddHeaderFooter )   headerHeight = oneObjectHeight;
        // Every remaining object moves to its slot by index, closing the gap left by the removed
        // one.
        for(int i = 0; i < objectList.Count; i++)
        {
            GameObject obj2 = objectList[i];
            RectTransform rect = obj2.GetComponent<RectTransform>();
            // Re-placing has no half-card offset, unlike Awake.
            int col = i % eContetsColum;
            float x = 0.0f;
            if(eContetsColum > 1){
                x = rect.rect.width * (col - ((eContetsColum-1) / 2.0f));
            }
            rect.localPosition = new Vector2(x , (i / eContetsColum) * -oneObjectHeight - headerHeight);
        }

        // あった方がメモリ解放早いから入れとく
        obj.transform.SetParent(null);
        Destroy( obj );
    }

    // 含まれるオブジェクト数を帰す
    public int Count()
    {
        return objectList.Count;
    }

    // すべての子オブジェクト値を削除する
    public void ClearList()
    {
        // Removes the first entry num times; the count is taken beforehand because the list
        // shrinks inside the loop.
        int num = objectList.Count;
        for(int i = 0; i < num; ++i)
        {
            GameObject obj = objectList[0];
            foreach(Transform child in obj.transform)
            {
                // Children of each object are destroyed along with it.
                Destroy(child.gameObject);
            }
            objectList.Remove(obj);
            obj.transform.SetParent(null);
            Destroy(obj);
        }

        RectTransform contentRect = Content.GetComponent<RectTransform>();
        contentRect.sizeDelta = new Vector2(this.GetComponent<RectTransform>().sizeDelta.x, 0.0f);
        // Content height and scroll position go back to 0, and totalHeight 0 leaves nothing to
        // scroll.
        contentRect.anchoredPosition3D = new Vector3( contentRect.anchoredPosition3D.x , 0.0f , contentRect.anchoredPosition3D.z);

        totalHeight = 0;
    }
}
