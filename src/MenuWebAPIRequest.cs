/// <summary>
/// Declares a class that has no fields, methods or nested types.
/// </summary>
public class MenuWebAPIRequest
{
}
