/// <summary>
/// Receiver of long-press and click events, each passing the source PressPanel.
/// </summary>
public interface IPressReciver
{
	void OnLongPress(PressPanel sender);
	void OnClick(PressPanel sender);
}
