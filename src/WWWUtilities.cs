/*
 * Helpers for Unity's WWW requests. They build a diagnostic dump of the URL, error and headers,
 * plus the current stack trace. They parse the HTTP status code from the STATUS response header
 * and read the body as UTF-8 text. Encode and Decode do form-style URL escaping: Encode turns
 * spaces into '+' and percent-encodes, as UTF-8 bytes, every character outside the unreserved set,
 * and Decode reverses both steps.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Net;
using System.Text;

public static class WWWUtilities
{
    public static string GetWWWDetails(this WWW www)
    {
        // The text "null" is written when the request has no error.
        string details = "URL: " + www.url + Environment.NewLine 
            + "Error: " + (www.error ?? "null") + Environment.NewLine;

        if(www.responseHeaders == null || www.responseHeaders.Count == 0)
        {
            details += "No Response Headers" + Environment.NewLine;
        }
        else
        {
            foreach(var header in www.responseHeaders)
            {
                details += "Header[" + header.Key + "]: " + header.Value  + Environment.NewLine;
            }
        }

        // This is the stack of the code calling this method, not of the request itself.
        details += "Stack Trace:" + Environment.NewLine + StackTraceUtility.ExtractStackTrace();
        return details;
    }

    public static bool TryGetStatusCode(WWW www, out HttpStatusCode code)
    {
        string statusResult = string.Empty;
        if (www.responseHeaders.TryGetValue("STATUS", out statusResult))
        {
            // A status line such as "HTTP/1.1 404 Not Found" splits on spaces into parts where
            // index 1 is "404". int.Parse throws if that part is not numeric.
            string statusCode = statusResult.Split(' ')[1];
            code = (HttpStatusCode)int.Parse(statusCode);
            return true;
        }
        // When there is no STATUS header, the out value is HttpStatusCode.Unused and the method
        // returns false.
        code = HttpStatusCode.Unused;
        return false;
    }

    public static HttpStatusCode GetStatusCode(this WWW www)
    {
        // Continue (100) is what the method returns when the response has no STATUS header.
        HttpStatusCode statusCode = HttpStatusCode.Continue;
        string statusResult = string.Empty;
        if (www.responseHeaders.TryGetValue("STATUS", out statusResult))
        {
            statusResult = statusResult.Split(' ')[1];
            statusCode = (HttpStatusCode)int.Parse(statusResult);
        }        
        return statusCode;
    }

    public static string GetResponseText(WWW www)
    {
        string responseText = string.Empty;

        // The error is only logged; execution continues, and an empty string is returned unless
        // the request is done and has a non-empty body.
        if(!string.IsNullOrEmpty(www.error) || www.bytes == null)
        {
            Debug.LogError("www.bytes are null. " + GetWWWDetails(www));
        }

        if(www.isDone && www.bytes != null && www.bytes.Length > 0)
        {
            responseText = UTF8Encoding.UTF8.GetString(www.bytes);
        }

        return responseText;
    }

    public static string Encode(string str)
    {
        // The character class allows digits, ASCII letters and -_.!~*'(), with the punctuation
        // escaped for the regex.
        string reserved = string.Format("0-9a-zA-Z{0}", System.Text.RegularExpressions.Regex.Escape("-_.!~*'()"));
        // A surrogate pair is matched as one unit, so a character outside the Basic Multilingual
        // Plane is encoded from its full four UTF-8 bytes. Example: "a b/" becomes "a+b%2F".
        return System.Text.RegularExpressions.Regex.Replace(str, string.Format("[\\uD800-\\uDBFF][\\uDC00-\\uDFFF]|[^{0}]", reserved), EncodeEvaluator);
    }

    private static string EncodeEvaluator(System.Text.RegularExpressions.Match match)
    {
        // Space becomes '+'. Other characters are escaped as their UTF-8 bytes:
        // 'é' gives "%C3%A9" and '€' gives "%E2%82%AC".
        if (match.Value == " ") return "+";
        StringBuilder escaped = new StringBuilder();
        foreach (byte b in Encoding.UTF8.GetBytes(match.Value))
        {
            escaped.AppendFormat("%{0:X2}", b);
        }
        return escaped.ToString();
    }

    private static string DecodeEvaluator(System.Text.RegularExpressions.Match match)
    {
        // A match is a run of escapes such as "%C3%A9". Splitting on '%' gives "C3" and "A9",
        // which decode together into one multi-byte character.
        string[] hex = match.Value.Split(new[] { '%' }, StringSplitOptions.RemoveEmptyEntries);
        byte[] bytes = new byte[hex.Length];
        for (int i = 0; i < hex.Length; i++)
        {
            bytes[i] = byte.Parse(hex[i], System.Globalization.NumberStyles.HexNumber);
        }
        return Encoding.UTF8.GetString(bytes);
    }

    public static string Decode(string str)
    {
        // '+' is turned into a space before escapes are decoded, so "%2B" still yields a literal
        // '+'. Example: "a+b%2B" becomes "a b+".
        return System.Text.RegularExpressions.Regex.Replace(str.Replace('+', ' '), "(%[0-9a-zA-Z][0-9a-zA-Z])+", DecodeEvaluator);
    }
}
