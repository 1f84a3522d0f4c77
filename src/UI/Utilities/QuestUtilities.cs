/*
 * Builds localized quest text: remaining-time strings from an expiry date, and the display names
 * of quest types. The label and time format strings are fetched from LocDataManager once and
 * cached in static fields, so later calls reuse them. The overload that takes now lets a caller
 * supply the reference time; the other overload uses the current UTC time.
 */
using System;
using UnityEngine;
using Twitch;


namespace UI.Utilities
{
    public class QuestUtilities
    {
	    /// <summary>
	    /// Filled on the first call that asks for a label and never refreshed afterwards.
	    /// </summary>
	    private static string cacheTimeRemainingText = null;
	
        public static string GetTimeRemainingText(DateTime? expiryDate, bool showLabel)
        {
            DateTime now = DateTime.UtcNow;
            return GetTimeRemainingText(expiryDate, now, showLabel);
        }
        public static string GetTimeRemainingText(DateTime? expiryDate, DateTime now, bool showLabel)
        {
            // A missing expiry produces an empty string, with no label.
            if (!expiryDate.HasValue)
                return String.Empty;

            // Example: an expiry 1 day and 2 hours after now gives Days 1, Hours 2, Minutes 0. A
            // past expiry gives a negative span with negative components.
            TimeSpan timeSpan = expiryDate.Value - now;

            string timeRemaining = FormatTimeRemaining(timeSpan);
            
            if (!showLabel)
                return timeRemaining;

            if (cacheTimeRemainingText == null)
            {
                cacheTimeRemainingText = LocDataManager.GetString(LocStrings.QuestLESS_TIME_REMAINING);
            }

            return cacheTimeRemainingText + " " +  timeRemaining;
        }

        private static string cacheTimeFormat = null;
        public static string FormatTimeRemaining(TimeSpan timeSpan)
        {
            return FormatTimeRemaining(timeSpan, true);
        }
        public static string FormatTimeRemaining(TimeSpan timeSpan, bool showSeconds)
        {
            if (cacheTimeFormat == null)
            {
                cacheTimeFormat = LocDataManager.GetString(LocStrings.QuestLESS_TIME_ABBREVIATION);
            }
            
            if (showSeconds)
            {
                // The cached format receives four arguments: days as {0}, hours as {1}, minutes as
                // {2} and seconds as {3}.
                return String.Format(cacheTimeFormat, timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            }
            else
            {
                // Seconds are replaced by an empty string, and then the last character of the
                // formatted result is removed.
                string formatRemainder = String.Format(cacheTimeFormat, timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, string.Empty);
                return formatRemainder.Substring(0, formatRemainder.Length-1);
            }
        }

        public static string GetQuestTypeName(QuestTypes questType)
        {
            switch(questType)
            {
                case QuestTypes.QT_DAILY: return LocDataManager.GetString(LocStrings.QuestDAILY_QUESTS_HEADER);
                case QuestTypes.QT_SURPRISE: return LocDataManager.GetString(LocStrings.QuestSURPRISE_QUESTS_HEADER);
                case QuestTypes.QT_WEEKLY: return LocDataManager.GetString(LocStrings.QuestWEEKLY_QUESTS_HEADER);
            }

            // Any other QuestTypes value logs an error and returns an empty name.
            Debug.LogError("MainMenuQuestProgress::GetQuestTypeName() - Not handled case for QuestTypes: " + questType);
            return String.Empty;
        }
    }
}
