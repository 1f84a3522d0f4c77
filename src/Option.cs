/// <summary>
/// One named choice of a text slider and the value it stands for.
/// </summary>
public class Option
{
	public string OptionName;
	public object OptionValue;
}
