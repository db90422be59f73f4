/// <summary>
/// An enum whose only member, SML_MAX, has the value 0.
/// </summary>
public enum SUB_MENU_LIST
{
	SML_MAX
}
