/// <summary>
/// チャットのエラー種別とエラーダイアログ
/// </summary>
public static class ChatError
{
    // エラー種別（INVALID はエラーなし）
    public enum Type
    {
        /// <summary>
        /// Values count up from 0 in declaration order, and OpenErrorDialog shows that number, so
        /// adding a member in the middle shifts the numbers of all the members after it.
        /// </summary>
        INVALID,
        JOINCONTROL_OTHER,
        JOINCONTROL_TIMEOUT,
        JOINCONTROL_INVALID_URL,
        JOINCONTROL_INVALID_JWT,
        JOINCONTROL_EMPTY_RESPONSE,
        JOINCONTROL_INVALID_FORMAT,
        JOINCONTROL_NOTFOUND_ROOM,
        JOINROOM_OTHER,
        JOINROOM_TIMEOUT,
        JOINROOM_OLD_FRIEND_LIST,
        JOINROOM_NOTFOUND_ROOM,
        GETLATESTMSGS_OTHER,
        GETLATESTMSGS_TIMEOUT,
        GETLATESTMSGS_ALREADY_ERROR,
        GETLATESTMSGS_NOTFOUND_ROOM_BEFORE,
        GETLATESTMSGS_NOTFOUND_ROOM_AFTER,
        GETLATESTMSGS_CANNOT_PUSH,
        GETLATESTMSGS_EXCEPTION,
        GETLATESTMSGS_EMPTY_RESPONSE,
        GETLATESTMSGS_INVALID_FORMAT,
        SENDTEXT_OTHER,
        SENDTEXT_TIMEOUT,
        SENDTEXT_ALREADY_ERROR,
        SENDTEXT_NOTFOUND_ROOM,
        SENDTEXT_CANNOT_PUSH,
        SENDTEXT_EXCEPTION,
        SENDTEXT_NGWORD_01,
        SENDTEXT_NGWORD_02,
        NEWMESSAGE_OTHER,
        NEWMESSAGE_EMPTY_RESPONSE,
        NEWMESSAGE_INVALID_FORMAT,
        NEWROOM_OTHER,
        NEWROOM_EMPTY_RESPONSE,
        NEWROOM_INVALID_FORMAT,
        UPDATEROOM_OTHER,
        UPDATEROOM_EMPTY_RESPONSE,
        UPDATEROOM_INVALID_FORMAT,
    }

    // サーバが返すエラーコード（reply の response.code）
    public enum Code
    {
        /// <summary>
        /// Set to 1 explicitly; it is a separate enum from Type and is never shown in the dialog.
        /// </summary>
        MESSAGE_CONTAINS_NGWORDS = 1,
    }

    // エラーダイアログを開く（NGワードはNGワードの文言、それ以外はエラー番号付きの汎用文言）
    public static void OpenErrorDialog( Type type, Dialog.Callback callback )
    {
        string message;
        // Both NG-word types show the same NG-word text, without an error number.
        if ( type == Type.SENDTEXT_NGWORD_01 || type == Type.SENDTEXT_NGWORD_02 )
        {
            message = TextDataManager.Change( "MSG_COMMON_NGWORD" );
        }
        else
        {
            // Every other type shows its enum value as the error number. For example,
            // SENDTEXT_TIMEOUT gives 22.
            message = TextDataManager.Change( "MSG_ERROR_89" ).FormatWith( (int)type );
        }
        DialogManager.mInstance.CallAppliDialogError( message, BaseDialog.ButtonType.Ok, callback );
    }
}
