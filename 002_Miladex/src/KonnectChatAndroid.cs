/// <summary>
/// Android の Konnect チャット（ネイティブモジュールは KonnectControllerAndroid が呼ぶ）
/// </summary>
public class KonnectChatAndroid : KonnectControllerAndroid
{
}
