/// <summary>
/// Fills list controls; Default2 creates one but calls none of its members.
/// </summary>
public class BindControl
{
}
