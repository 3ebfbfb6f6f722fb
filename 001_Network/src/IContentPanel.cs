/// <summary>
/// Panel holding a reference-type Content, with UpdateView to refresh its display.
/// </summary>
public interface IContentPanel<ContentType> where ContentType: class
{
	ContentType Content {get;set;}
	void UpdateView();
}
