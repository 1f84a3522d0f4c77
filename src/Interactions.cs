using System;

/// <summary>
/// Bit flags that combine with |. For example, MOUSE_DOWN | MOUSE_UP = 8 | 128 = 136.
/// </summary>
[Flags]
public enum Interactions
{
	NONE = 0,
	DRAG_RECEIVED_DROP = 1 << 0,
	MOUSE_CLICK = 1 << 1,
	MOUSE_DOUBLE_CLICK = 1 << 2,
	MOUSE_DOWN = 1 << 3,
	MOUSE_ENTER = 1 << 4,
	MOUSE_EXIT = 1 << 5,
	MOUSE_RIGHT_CLICK = 1 << 6,
	MOUSE_UP = 1 << 7,
}
