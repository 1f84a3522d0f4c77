using Newtonsoft.Json;

namespace Twitch
{
	public static class JSONUtility
	{
		/// <summary>
		/// Nulls are left out when writing and skipped when reading, so the defaults stay in place.
		/// Replace makes deserialized collections replace initialised ones instead of being
		/// appended to them.
		/// </summary>
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			NullValueHandling = NullValueHandling.Ignore,
			ObjectCreationHandling = ObjectCreationHandling.Replace
		};

		public static T ToObject<T>(this string json)
		{
			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		public static string ToJSON(this object value)
		{
			return JsonConvert.SerializeObject(value, settings);
		}
	}
}
