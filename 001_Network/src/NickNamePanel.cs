/*
 * Lays out a nickname text with an optional icon inside the root rect, aligned left, center or
 * right. SetData fills the text through a localized format and loads the icon texture by type from
 * a static reference-counted cache that every instance shares. SetAlignment resets anchors to the
 * center with a left pivot. It then computes x positions from the root width, the text's preferred
 * width and the icon width plus padding. Init calls SetData before SetAlignment, so the layout
 * knows whether an icon texture exists before reserving space for it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ニックネームの表示を行うUIです、要素の構成などが固定であるため、部分的な修正では対応できなくなったらクラスの分離が考えられます。
/// </summary>
public class NickNamePanel : MonoBehaviourBase
{
	/// <summary>
	/// テキストとアイコンの配置を決定するための値です。
	/// </summary>
	public enum NickNameAlignment
	{
		LEFT,	// 左寄せ
		CENTER,	// 中央寄せ
		RIGHT,	// 右寄せ
	}

	public NickNameAlignment mAlignment;

	// キャッシュされるコンポーネントは専用のプロパティへ
	private RectTransform m_rootRectTransform;
	private RectTransform m_iconRectTransform;
	private RectTransform m_nameRectTransform;

	// Prefab側でセットする対象
	public Text eNameText;		// 文字列のための必須コンポーネント
	public RawImage eIconImage;	// アイコンのための画像、nullの場合は設定が無視されます
	private int m_iconType;
	public bool eIgnoreImage;	// trueの場合画像を表示しなくなります
	public float ePadding;		// 文字列とアイコンの間隔

	/// <summary>
	/// 参照管理によるテクスチャのキャッシュと利用のクラスです。
	/// </summary>
	private class LoadTextureReference
	{
		/// <summary>
		/// Keyed by icon type, each entry holds one loaded texture and how many Load calls took it.
		/// </summary>
		private static System.Collections.Generic.Dictionary<int, LoadTextureReference> m_references = new System.Collections.Generic.Dictionary<int, LoadTextureReference>();
		private int m_referenceCount;
		private Texture m_texture;
		/// <summary>
		/// {0:D2} pads the type to two digits, so type 3 loads the path ending in Icon03.
		/// </summary>
		private static string ARENA_NICKNAME_RESOURCES_PATH = "Scene/Arena/Sprite/ArenaNicknameIcon{0:D2}";

		/// <summary>
		/// テクスチャの取得と参照カウントのインクリメントを行います。
		/// </summary>
		/// <param name="type">アイコンタイプです、ファイルパスを決定するための値です。</param>
		/// <returns>利用するテクスチャです。</returns>
		public static Texture Load(int type)
		{

			LoadTextureReference texture_reference;
			Texture texture = null;
			// The first Load of a type reads it from Resources and starts its count at 1. Later
			// Loads reuse the texture and add one. A missing resource is not cached, so each later
			// call tries Resources again.
			if(!m_references.TryGetValue(type, out texture_reference))
			{
				texture = Resources.Load<Texture>(string.Format(ARENA_NICKNAME_RESOURCES_PATH, type));
				if(texture != null)
				{
					texture_reference = new LoadTextureReference();
					texture_reference.m_texture = texture;
					texture_reference.m_referenceCount++;
					m_references.Add(type, texture_reference);
				}
				// なければnull的な
			}
			else
			{
				texture = texture_reference.m_texture;
				texture_reference.m_referenceCount++;
			}
			return texture;
		}

		/// <summary>
		/// テクスチャの参照カウントを減算し、テクスチャを解放するなどします
		/// </summary>
		/// <param name="type">アイコンタイプです、ファイルパスを決定するための値です。</param>
		/// <returns>現在の参照カウントを返します。</returns>
		public static int Unload(int type)
		{
			LoadTextureReference texture_reference;
			if(m_references.TryGetValue(type, out texture_reference))
			{
				// 登録済みの項目
				if(--texture_reference.m_referenceCount < 0)
				{
					// 参照であるため依頼のあるオブジェクトはすべて取得しなかったことにする
					Destroy(texture_reference.m_texture);
					texture_reference.m_texture = null;
					m_references.Remove(type);
				}
				return texture_reference.m_referenceCount;
			}
			else
			{
				// 取得し損ね
				return -1;
			}
		}
	}


	/// <summary>
	/// 画像の読み込みを行います。
	/// </summary>
	/// <param name="type">アイコンの種別（ここではindex値としての利用）</param>
	/// <param name="texture">オブジェクトの参照です。</param>
	/// <returns>読めたかどうかを返します。</returns>
	private bool tryLoadNickNameImage(int type, out Texture texture)
	{
		// 初期化は解除時にも使用しているため、内部では使いません。
		m_iconType = type;
		texture = LoadTextureReference.Load(m_iconType);
		return texture != null;
	}

	/// <summary>
	/// UIが使用するコンポーネントのキャッシュを行います。
	/// </summary>
	private void setUp()
	{
		// Each reference is cached once. eNameText must be set, while a missing eIconImage leaves
		// the icon transform null.
		if(m_rootRectTransform == null)
		{
			m_rootRectTransform = transform as RectTransform;
		}

		if(m_nameRectTransform == null)
		{
			m_nameRectTransform = eNameText.rectTransform;
		}

		if(m_iconRectTransform == null)
		{
			if(eIconImage != null)
			{
				m_iconRectTransform = eIconImage.rectTransform;
			}
		}
	}

	/// <summary>
	/// 初期化を行います。
	/// </summary>
	/// <param name="data">設定するデータが入ったクラスです。</param>
	/// <param name="ignoreImage">trueの場合アイコンの表示を無効化します。</param>
	/// <param name="alignment">配置の基準を変更します。</param>
	public void Init(NickNameData data, bool ignoreImage, NickNameAlignment alignment)
	{
		SetData(data);
		SetAlignment(alignment, ignoreImage);
	}

	/// <summary>
	/// 初期化を行います。
	/// </summary>
	/// <param name="data">設定するデータが入ったクラスです。</param>
	/// <param name="ignoreImage">trueの場合アイコンの表示を無効化します。</param>
	public void Init(NickNameData data, bool ignoreImage)
	{
		Init(data, ignoreImage, mAlignment);
	}

	/// <summary>
	/// 初期化を行います。
	/// </summary>
	/// <param name="data">設定するデータが入ったクラスです。</param>
	public void Init(NickNameData data)
	{
		Init(data, eIgnoreImage);
	}

	/// <summary>
	/// UIの配置を変更します。
	/// </summary>
	/// <param name="alinment">配置の基準を変更します。</param>
	/// <param name="ignoreImage">trueの場合アイコンの表示を無効化します。</param>
	public void SetAlignment(NickNameAlignment alinment, bool ignoreImage)
	{
		setUp();
		mAlignment = alinment;
		eIgnoreImage = ignoreImage;
		// bExistImage is false when there is no icon image or SetData found no texture.
		bool bExistImage = eIconImage != null && eIconImage.texture != null; // 画像が存在しているときのみ有効化されます
		// The text is only narrowed when Best Fit is enabled on it.
		bool renew = eNameText.resizeTextForBestFit;


		// 現在操作しているUI（アイコン、テキスト）のanchormax、anchormin、Pivotをリフレッシュします。
		var max = new Vector2(0.5f, 0.5f);
		var min = max;
		var pivot = new Vector2(0.0f, 0.5f);

		m_nameRectTransform.anchorMax = max;
		m_nameRectTransform.anchorMin = min;
		m_nameRectTransform.pivot = pivot;

		if(m_iconRectTransform!=null)
		{
			m_iconRectTransform.anchorMax = max;
			m_iconRectTransform.anchorMin = min;
			m_iconRectTransform.pivot = pivot;
		}

		float fBackLineWidth;
		float fTotTextWidth;
		float fTextWidth;
		float fIconWidth;
		float fTotIconWidth;

		fBackLineWidth = m_rootRectTransform.sizeDelta.x;
		fTextWidth = eNameText.preferredWidth;

		if (bExistImage && eIconImage != null)
		{
			fIconWidth = eIconImage.rectTransform.sizeDelta.x;
		}
		else
		{
			// Without an image the ePadding field itself is set to zero, and that value stays for
			// later calls.
			fIconWidth = ePadding = 0.0f;
		}

		fTotIconWidth = fIconWidth + ePadding;

		// For example, text 200 plus icon 40 and padding 10 gives a total of 250 when the icon is
		// not ignored.
		fTotTextWidth = fTextWidth + (eIgnoreImage ? 0.0f : fTotIconWidth);

		// 文章が長いときは文章の大きさを切る
		if(renew && fTotTextWidth > fBackLineWidth)
		{
			fTextWidth = fBackLineWidth - fTotIconWidth;
			fTotTextWidth = fBackLineWidth;
			// best fitで使用された判定とズレが起きるので、抑制を行う
			m_nameRectTransform.sizeDelta = new Vector2(fTextWidth, m_nameRectTransform.sizeDelta.y);
		}

		// 配置の調整
		float fTextPosX = 0;
		float fIconPosX = 0;
		switch(mAlignment)
		{
		case NickNameAlignment.LEFT:
		{
			// 左寄せのときの処理です。
			eNameText.alignment = TextAnchor.MiddleLeft;
			// The text starts at the root's left edge, shifted right by the icon block when an
			// icon is shown, and the icon sits one block to its left. With a 220 root and a 50
			// block, the text is at -60 and the icon at -110.
			float firstX = -(fBackLineWidth / 2) + ((bExistImage && !eIgnoreImage) ? fTotIconWidth : 0);

			fTextPosX = firstX + 0.0f;
			fIconPosX = fTextPosX - fTotIconWidth;

		}
		break;
		case NickNameAlignment.CENTER:
		{
			// 中央寄せのときの処理です。
			eNameText.alignment = TextAnchor.MiddleCenter;
			float padding = ((bExistImage && !eIgnoreImage) ? (fTotIconWidth / 2) : 0);
			// With a left pivot, the text starts half its rect width left of center, nudged right
			// by half the icon block. The icon goes one block left of the text's preferred
			// half-width.
			fTextPosX = (-(((RectTransform)(eNameText.rectTransform)).sizeDelta.x) / 2) + padding;
			fIconPosX = (-(fTextWidth / 2) - (fTotIconWidth)) + padding;

		}
		break;
		case NickNameAlignment.RIGHT:
		{
			// 右寄せのときの処理です。
			eNameText.alignment = TextAnchor.MiddleRight;
			// The text's right edge meets the root's right edge, and the icon goes one block left
			// of the text's preferred width. With a 220 root, text 170 and a 50 block, the icon is
			// at 110 - 170 - 50 = -110.
			fTextPosX = (fBackLineWidth / 2) - ((RectTransform)eNameText.rectTransform).sizeDelta.x;
			fIconPosX = (fBackLineWidth / 2) - fTextWidth - fTotIconWidth;
		}
		break;
		}

		// 値を代入
		m_nameRectTransform.SetLocalPositionX(fTextPosX);
		// Skipped without an icon image, where this transform stays null.
		if(m_iconRectTransform != null)
		{
			m_iconRectTransform.SetLocalPositionX(fIconPosX);
		}
	}

	/// <summary>
	/// 値の代入をNickNameDataから行います。
	/// </summary>
	/// <param name="data">値が入ったデータです。</param>
	public void SetData(NickNameData data)
	{
		// Null data shows the hyphen text with icon type 0.
		string text = TextDataManager.Change("MSG_COMMON_T_HYPHEN");
		int iconType = 0;
		if(data != null) {
			text = data.text;
			iconType = data.icon_type;
		}
		SetData(text, iconType);
	}

	/// <summary>
	/// 値の代入をします。
	/// </summary>
	/// <param name="text">挿入するニックネームです。</param>
	/// <param name="iconType">挿入するニックネームのタイプです。</param>
	public void SetData(string text, int iconType)
	{
		setUp();

		eNameText.text = string.Format(TextDataManager.Change("MSG_CLUBINFO_T_TITLENAME"), text);

		if (eIconImage != null)
		{
			Texture texture;
			// When the type has no texture, the icon object is hidden and its texture is set to
			// null.
			eIconImage.gameObject.SetActive(tryLoadNickNameImage(iconType, out texture));
			eIconImage.texture = texture;
		}
	}

	/// <summary>
	/// オブジェクトの削除に合わせてreferenceの参照解除を行います。
	/// </summary>
	void OnDestory()
	{
		int referenceCount = LoadTextureReference.Unload(m_iconType);
	}


}
