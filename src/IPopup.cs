public interface IPopup
{
	void Hide();
	void Accept();
	void Decline();
}
