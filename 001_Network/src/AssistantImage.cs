/*
 * Shows the user's chosen assistant picture on the attached RawImage once, at Start. SetImage
 * reads the assistant item ID from the current user data and stops when there is none (-1). It
 * replaces the texture only when the lookup returns one, so otherwise the prefab's own image
 * stays. A later change of assistant is not picked up unless SetImage is called again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アシスタント（秘書）画像
/// ユーザーが設定しているアシスタントの画像を表示する
/// </summary>
[RequireComponent(typeof(RawImage))]
public class AssistantImage : MonoBehaviour
{
    /// <summary>
    /// アシスタント画像のリソースフォルダ
    /// </summary>
    public static readonly string RES_FOLDER = "Common/Assistant/";

    void Start()
    {
        SetImage();
    }

    /// <summary>
    /// ユーザーのアシスタントのアイテムID（ユーザーデータが無ければ-1）
    /// </summary>
    public static int GetAssistantId()
    {
        UserData user_data = GameStateManager.mUserData.mValue;
        if (user_data == null)
        {
            return -1;
        }
        return user_data.assistant_item_id;
    }

    /// <summary>
    /// アシスタントの画像
    /// </summary>
    public static Texture GetAssistantTexture(int item_id)
    {
        return AssistantDataManager.GetTextureFromItemId(item_id);
    }

    /// <summary>
    /// ユーザーのアシスタントの画像を表示する
    /// </summary>
    public void SetImage()
    {
        int item_id = GetAssistantId();
        if (item_id == -1)
        {
            return;
        }
        Texture texture = GetAssistantTexture(item_id);
        if (texture != null)
        {
            // RequireComponent guarantees that a RawImage is present on this object.
            GetComponent<RawImage>().texture = texture;
        }
    }
}
