/// <summary>
/// Not a Command, so it holds an injected SessionUI and does nothing on its own.
/// </summary>
public class GameSessionContextRemovedCommand
{
    [Inject]
    public SessionUI SessionUI { get; set; }
}
