/*
 * Holds the loading overlay's header, labels and progress. Percentage starts as NaN to mean unset,
 * so HasData reports false for a fresh instance. Setting Percentage to 0, or setting any label,
 * makes HasData return true.
 */
using strange.extensions.injector.api;

namespace Twitch.Client.Shared.Model
{
    public class LoadingOverlayData
    {
        public string Header;
        public float Percentage = float.NaN;
        public string LargeLabel;
        public string SmallLabel;
        public string DebugLabel;

        public bool HasData()
        {
            return Header != null || !float.IsNaN(Percentage) || LargeLabel != null || SmallLabel != null || DebugLabel != null;
        }
    }
}
