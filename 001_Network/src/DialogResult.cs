/// <summary>
/// ダイアログを閉じた理由 (Dialog.Finish に渡す結果)。Cancel は閉じただけ、Start は選んだ画面へ進んだ
/// </summary>
public enum DialogResult
{
	Cancel = 0,
	Start = 1,
}
