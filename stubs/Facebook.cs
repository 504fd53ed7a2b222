// Stand-in for the Facebook SDK for Unity (Facebook.Unity), sign-in and payments that are not rebuilt:
// Init and log-in succeed and call back; a Canvas payment calls back with a response whose status is
// "failed" (unpaid) unless a test's own call sets "completed". Facebook.MiniJSON hands on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
	public interface IResult
	{
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IPayResult : IResult { }

	class Result : ILoginResult, IPayResult
	{
		public string RawResult { get; set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }

		public static void Init(Action onInitComplete)
		{
			IsInitialized = true;
			onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
		{
			IsLoggedIn = true;
			callback(new Result { RawResult = "{}" });
		}

		public static class Canvas
		{
			// Only a test's own call sets "completed"; a payment is otherwise unpaid.
			public static string status = "failed";

			public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax,
				string requestId, string pricepointId, string testCurrency, Action<IPayResult> callback)
			{
				callback(new Result { RawResult = JsonSerializer.Serialize(new { response = new { status } }) });
			}
		}
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// Objects become Dictionary<string, object>, arrays List<object>, numbers long or double.
		public static object Deserialize(string json)
		{
			try
			{
				using (var document = JsonDocument.Parse(json))
					return Convert(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out var l) ? l : (object)e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
