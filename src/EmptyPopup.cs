/// <summary>
/// IPopup implementation in which every member is an empty no-op.
/// </summary>
public class EmptyPopup : IPopup
{
	public void Show()
	{
	}

	public void Hide()
	{
	}

	public void Accept()
	{
	}

	public void Decline()
	{
	}

	public void UpdateData(IPopupData data)
	{
	}
}
