public interface IPopupData
{
	/// <summary>
	/// The data chooses which creator Show method to call. HidePopup is its pair.
	/// </summary>
	void ShowPopup(IPopupCreator creator);
	void HidePopup(IPopupCreator creator);
}
