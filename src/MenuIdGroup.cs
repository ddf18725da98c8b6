/// <summary>
/// MenuManager のメニューIDグループ (a serialized setting that nothing reads but its getter).
/// </summary>
public enum MenuIdGroup
{
	None,
}
