namespace Twitch.Client.Shared.Views
{
    /// <summary>
    /// Overlay for alerts
    /// </summary>
    public class AlertMessageOverlay : Navigable
    {
    }
}
