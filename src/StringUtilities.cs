using System;
using System.Net;
using System.Text;

public static class StringUtilities
{
	public static string EncodeHtml(string text)
	{
		// Null text encodes as an empty string.
		return WebUtility.HtmlEncode(text ?? string.Empty);
	}

	public static string UnwindExceptionDetails(this Exception exception)
	{
		StringBuilder sb = new StringBuilder();
		// The outermost exception comes first, then each inner one in turn.
		for (Exception e = exception; e != null; e = e.InnerException)
		{
			sb.Append(e.GetType().Name).Append(": ").Append(e.Message).Append('\n').Append(e.StackTrace).Append('\n');
		}
		return sb.ToString();
	}
}
