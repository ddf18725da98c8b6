/// <summary>
/// Defines five int-valued text IDs, numbered 1 to 5, in a nested enum.
/// </summary>
public class MasterTextMenuDecopartsDefine
{
    public enum ID : int
    {
        SellMessageN0P1 = 1,
        SellResultMessageN0P1 = 2,
        PutMessageP0 = 3,
        RemoveMessage = 4,
        LayoutCancelMessage = 5,
    }
}
