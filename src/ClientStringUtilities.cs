/*
 * Static string and number helpers for client display text: splitting camel-case words, ordinal
 * ranks through localized format strings, parsing clock-style times and comma-separated
 * rectangles, formatting times, percents, padded and comma-grouped numbers and byte sizes, and
 * expanding brace-delimited key names into current key bindings from InputManager. No method keeps
 * state, and most are extension methods on string, float or int.
 */
using System;
using UnityEngine;

public static class ClientStringUtilities
{
    /// <summary>
    /// Scanning starts at index 1, so the first character never starts a split. Any character equal
    /// to its own upper-case form, digits included, moves everything before it plus a space into
    /// output, and input then starts at that character. Example: "PlayerName" splits at index 6,
    /// giving output "Player " and input "Name", which is appended at the end as "Player Name".
    /// </summary>
    public static string CamelCaseToSpaces(this string input)
    {
        string output = string.Empty;

        for (int i = 1; i < input.Length; i++)
        {
            string value = input.Substring(i, 1);
            if (value == value.ToUpper())
            {
                output += input.Substring(0, i) + " ";
                input = input.Substring(i);
                i = 1;
            }
        }

        output += input;
        return output;
    }

    /// <summary>
    /// Returns 0, 1st, 2nd, 3rd, 4th, etc...
    /// </summary>
    /// <param name="rank"></param>
    /// <returns></returns>
    public static string RankWithSuffix(int rank)
    {
        // Only 1, 2 and 3 have their own localized format. Every other value, including 0 and 11
        // to 13, falls through to OrdinalD, and each format receives the rank itself.
        switch (rank)
        {
            case 1:
                return LocDataManager.FormatString(Twitch.LocStrings.OrdinalA, rank);
            case 2:
                return LocDataManager.FormatString(Twitch.LocStrings.OrdinalB, rank);
            case 3:
                return LocDataManager.FormatString(Twitch.LocStrings.OrdinalC, rank);
            default:
                return LocDataManager.FormatString(Twitch.LocStrings.OrdinalD, rank);
        }
    }

    public static string CapitalizeFirstCharacter(this string input)
    {
        string output = input;
        if (output.Length > 0)
            output = char.ToUpper(output[0]) + output.Substring(1);
        return output;
    }

    public static float ToSeconds(this string time)
    {
        int hours = 0, minutes = 0; float seconds = 0;
        // Accepts "h:m:s", "m:s" or bare seconds. Three tokens fill hours, minutes and seconds;
        // any other token count reads only the first two as minutes and seconds, and an
        // unparseable field stays 0. Example: "1:02:03.5" gives 3.5 + 120 + 3600 = 3723.5.
        if (time.IndexOf(':') > -1)
        {
            string[] tokens = time.Split(':');
            if (tokens.Length == 3)
            {
                int.TryParse(tokens[0], out hours);
                int.TryParse(tokens[1], out minutes);
                float.TryParse(tokens[2], out seconds);
            }
            else
            {
                int.TryParse(tokens[0], out minutes);
                float.TryParse(tokens[1], out seconds);
            }
        }
        else
        {
            float.TryParse(time, out seconds);
        }

        return (seconds + (60f * minutes) + (3600f * hours));
    }

    public static string SecondsToTimeString(float seconds)
    {
        // The sign is split off so the math runs on the magnitude. Fractional seconds are dropped
        // and minutes are not capped at 59. Example: -75.9 gives "-1:15".
        string neg = seconds < 0 ? "-" : string.Empty;
        seconds = Mathf.Abs(seconds);

        int minutes = (int)(seconds / 60);
        int remainingSeconds = (int)(seconds % 60);

        return neg + minutes + ":" + (remainingSeconds < 10 ? "0" : string.Empty) + remainingSeconds;
    }

    public static string MinutesToTimeString(float minutes)
    {
        // Gives whole hours, leftover minutes and the fractional minute as seconds, each
        // truncated. Example: 90.5 gives 1, 30 and 0.5 * 60 = 30, so "1:30:30".
        int hours = (int)(minutes / 60f);
        int remainingMinutes = (int)(minutes % 60f);
        int remainingSeconds = (int)(minutes % 1f * 60f);

        return hours + ":" + (remainingMinutes < 10 ? "0" : string.Empty) + remainingMinutes + ":" + (remainingSeconds < 10 ? "0" : string.Empty) + remainingSeconds;
    }

    public static Rect ToRect(this string bounds)
    {
        // Spaces are stripped, so " 10, 20 ,30" gives x 10, y 20 and width 30. A missing or
        // unparseable field stays 0, and values past the fourth are ignored.
        string remainingBoundsString = bounds.Replace(" ", string.Empty);

        string[] splitString = remainingBoundsString.Split(',');

        float x = 0f, y = 0f, width = 0f, height = 0f;

        if (splitString.Length > 0)
        {
            float.TryParse(splitString[0], out x);
        }
        if (splitString.Length > 1)
        {
            float.TryParse(splitString[1], out y);
        }
        if (splitString.Length > 2)
        {
            float.TryParse(splitString[2], out width);
        }
        if (splitString.Length > 3)
        {
            float.TryParse(splitString[3], out height);
        }

        Rect bestRect = new Rect(x, y, width, height);

        return bestRect;
    }

    public static float DecimalRounding(this float value, int places = 0)
    {
        // Shifts by 10^places, rounds and shifts back: 3.14159 with 2 places gives round(314.159)
        // = 314, then 3.14.
        return Mathf.Round(value*Mathf.Pow(10, places))/Mathf.Pow(10, places);
    }

    public static string DecimalToString(this float value, int places = 0)
    {
        return DecimalRounding(value, places).ToString();
    }

    public static string PercentToString(this float px)
    {
        // Rounds up after scaling, so 0.123 shows as "13%".
        return Mathf.CeilToInt(px*100) + "%";
    }

    public static string LeadingZeroesString(this int num, int desiredDigits)
    {
        var output = string.Empty;

        // This is a little bit stupid, 
        // but seems to be faster/more straightforward
        // way of determining how many digits a number has
        int numDigits = 1;
        // Digits are counted by dividing by 10 until one digit remains. Example: 7 with
        // desiredDigits 3 counts 1 digit and gets two zeros, "007". A number that already has
        // enough digits gets no padding.
        int remaining = num;
        while (remaining > 9)
        {
            remaining = remaining/10;
            ++numDigits;
        }

        // If the number of digits is < desired,
        // pad with that many 0s.
        var numLeadingZeroes = (desiredDigits - numDigits);
        for (int i = 0; i < numLeadingZeroes; ++i)
        {
            output += "0";
        }

        // Concat leading zeroes and actual number
        output += num.ToString();

        // Return that shit
        return output;
    }

    public static string CommaizeLargeNumber(float number)
    {
        string neg = number < 0 ? "-" : string.Empty;
        number = Mathf.Abs(number);
        string output = neg + number;
        // Commas go in from the largest group down, so each insert lands to the left of the
        // positions still counted from the end. Example: "1234567" gets a comma at index 1, then
        // at index 5 of the longer string, giving "1,234,567".
        if (number >= Math.Pow(10, 12))
            output = output.Insert(output.Length - 12, ",");
        if (number >= Math.Pow(10, 9))
            output = output.Insert(output.Length - 9, ",");
        if (number >= Math.Pow(10, 6))
            output = output.Insert(output.Length - 6, ",");
        if (number >= Math.Pow(10, 3))
            output = output.Insert(output.Length - 3, ",");
        return output;
    }

    public static string PrettyByteString(double byteCount, string format = "{0:0.##} {1}")
    {
        string[] suffix = { "B", "KB", "MB", "GB", "TB", "PB", "EB" };
        // Zero is handled first because it has no finite logarithm. It returns "0B" without using
        // the format string.
        if (byteCount == 0)
            return "0" + suffix[0];
        double bytes = Math.Abs(byteCount);
        // The floored base-1024 logarithm of the magnitude picks the unit. Example: 1536 gives
        // place 1 and 1536 / 1024 = 1.5, so "1.5 KB". The input's sign is then put back on the
        // number.
        int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
        double num = bytes / Math.Pow(1024, place);
        return String.Format(format, Math.Sign(byteCount) * num, suffix[place]);
    }

    public static string ReplaceKeyNames(this string text, string startingCharacter = "{", string endingCharacter = "}")
    {
        if (text.IndexOf(startingCharacter) > -1)
        {
            string output = text;
            int currentStartingCharacterIndex = output.IndexOf(startingCharacter);
            int currentEndingCharacterIndex = output.IndexOf(endingCharacter, currentStartingCharacterIndex);
            var allKeyIds = Enum.GetValues(typeof(KeyId));

            // Each pass takes the text between the first start delimiter and the next end
            // delimiter, strips its spaces, lower-cases it and compares it with every lower-cased
            // KeyId name; the last match wins. A bound id becomes "[first]", "[second]" or "[first
            // or second]" using the pretty key names; otherwise the normalized text stays. The
            // delimiters are dropped either way, and the search restarts from the beginning.
            while (currentStartingCharacterIndex > -1 && currentEndingCharacterIndex > -1)
            {
                // We might not have the only key bind name necessarily... it could be the "Akey>(h<E)%*^lsdkjhf Key"
                string currentKeyName = output.Substring(currentStartingCharacterIndex + 1, currentEndingCharacterIndex - currentStartingCharacterIndex - 1).Replace(" ", string.Empty).ToLower();

                KeyId keyBindKeyId = KeyId.None;
                // Check all key bind key ids
                foreach (KeyId id in allKeyIds)
                {
                    if (id.ToString().ToLower() == currentKeyName)
                    {
                        keyBindKeyId = id;
                    }
                }

                if (keyBindKeyId != KeyId.None && InputManager.KeyBindsById.ContainsKey(keyBindKeyId))
                {
                    KeyBind keyBind = InputManager.KeyBindsById[keyBindKeyId];
                    string keyBindString = "[";

                    if (keyBind.KeyCode1 != KeyCode.None)
                    {
                        keyBindString += InputManager.GetPrettyKeyCodeName(keyBind.KeyCode1);
                    }
                    if (keyBind.KeyCode1 != KeyCode.None && keyBind.KeyCode2 != KeyCode.None)
                    {
                        keyBindString += " or ";
                    }
                    if (keyBind.KeyCode2 != KeyCode.None)
                    {
                        keyBindString += InputManager.GetPrettyKeyCodeName(keyBind.KeyCode2);
                    }

                    keyBindString += "]";

                    currentKeyName = keyBindString;
                }

                output = output.Substring(0, currentStartingCharacterIndex) + currentKeyName + output.Substring(currentEndingCharacterIndex + 1);

                // Now look for the next one in the string.
                currentStartingCharacterIndex = output.IndexOf(startingCharacter);
                if (currentStartingCharacterIndex > -1)
                {
                    currentEndingCharacterIndex = output.IndexOf(endingCharacter, currentStartingCharacterIndex);
                }
            }

            return output;
        }
        return text;
    }
}
