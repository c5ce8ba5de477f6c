/// <summary>
/// The screen edge an InterfaceElement keeps its distance to.
/// </summary>
public enum ElementLink
{
	Absolute,
	Top,
	Bottom,
	Left,
	Right,
	Proportional
}
