// Stand-in for UnityEngine.TextEditor (engine): the state object of an IMGUI text field (text and cursor).
namespace UnityEngine
{
	public class TextEditor
	{
		public string text = "";
		public int cursorIndex;
		public int selectIndex;
		public Rect position;

		public void MoveTextEnd() { cursorIndex = selectIndex = text.Length; }
		public void SelectAll() { cursorIndex = 0; selectIndex = text.Length; }
		public void SelectNone() { selectIndex = cursorIndex; }
	}
}
