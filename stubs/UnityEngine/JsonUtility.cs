// Stand-in for the Unity engine (not Unity): JsonUtility on System.Text.Json, public fields as
// Unity writes them.
using System;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj)
		{
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}

		public static object FromJson(string json, Type type)
		{
			return JsonSerializer.Deserialize(json, type, options);
		}
	}
}
