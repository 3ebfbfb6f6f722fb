/// <summary>
/// 年間情報(チャンスログ)に送るフォーメーションデータ.
/// TheGame.CreateFormationDataForAnualInfo が組み立て、試合の保存・終了のメッセージが送る.
/// 選手はユーザー所持選手ID、空きや助っ人は null.
/// </summary>
[JsonSerializable]
public class AnualFormationData
{
    /// <summary>
    /// Plain int, unlike the nullable slot fields below, so it is always present in the serialized
    /// data.
    /// </summary>
    public int mFormationID;

    // キーパー(m0)とフィールドプレイヤー(m1～m10)
    public int? m0;
    public int? m1;
    public int? m2;
    public int? m3;
    public int? m4;
    public int? m5;
    public int? m6;
    public int? m7;
    public int? m8;
    public int? m9;
    public int? m10;

    // 控え
    public int? sub1;
    public int? sub2;
    public int? sub3;
    public int? sub4;
    public int? sub5;
    public int? sub6;
    public int? sub7;

    // 役割(キャプテン、PK、CK、FK)の位置
    public int mRolePosition1;
    /// <summary>
    /// The role positions are plain ints and read 0 when unassigned, so an unset role looks the
    /// same as a role set to position 0.
    /// </summary>
    public int mRolePosition2;
    public int mRolePosition3;
    public int mRolePosition4;
    public int mRolePosition5;
    public int mRolePosition6;
}
