/// <summary>
/// Implementers provide RibbonOn and RibbonOff, two parameterless calls returning nothing.
/// </summary>
public interface IRibboned
{
	void RibbonOn();

	void RibbonOff();
}
