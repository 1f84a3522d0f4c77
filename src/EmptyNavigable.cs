/// <summary>
/// A Navigable that adds no members and inherits all its behaviour.
/// </summary>
public class EmptyNavigable : Navigable
{
    #region Inspector Variables
    #endregion


    #region fields
    #endregion
}
