/// <summary>
/// A component beside an InfiniteScroll; told once the scroll has made its items.
/// </summary>
public interface IInfiniteScrollSetup
{
	void OnPostSetupItems();
}
