// Stand-in for UnityEngine's GUI enums (engine): FontStyle, TextAnchor, ScaleMode, EventType.
namespace UnityEngine
{
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8,
		DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, DragExited = 15,
		ContextClick = 16, MouseEnterWindow = 20, MouseLeaveWindow = 21
	}
}
