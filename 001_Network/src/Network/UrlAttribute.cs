using System;

namespace Network
{
	/// <summary>
	/// The endpoint name an Api member is sent to (the last part of the request URL).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class UrlAttribute : Attribute
	{
		public string Url { get; private set; }

		public UrlAttribute(string url)
		{
			Url = url;
		}

		/// <summary>
		/// The endpoint name of an Api member, or null for members without one (max).
		/// </summary>
		public static string GetUrl(Api api)
		{
			var field = typeof(Api).GetField(api.ToString());
			if (field == null)
				return null;
			var attr = (UrlAttribute)GetCustomAttribute(field, typeof(UrlAttribute));
			return attr != null ? attr.Url : null;
		}
	}
}
