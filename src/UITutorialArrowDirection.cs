public enum UITutorialArrowDirection
{
	/// <summary>
	/// NONE is 0 and therefore the default. Values follow declaration order, not direction.
	/// </summary>
	NONE,
	DOWN,
	LEFT,
	NO_ARROW_OR_TEXT,
	RIGHT,
	UP,
}
