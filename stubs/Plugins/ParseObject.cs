// Stand-in for the Parse SDK's ParseObject (namespace Parse). The SDK is not served and its server
// is the game's own, so SaveAsync writes the object's fields as JSON into a local folder: the
// setting PARSE_STORE (default "ParseStore" in the working folder), one file per class name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		private readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public ParseObject(string className)
		{
			ClassName = className;
		}

		public string ClassName { get; private set; }

		public object this[string key]
		{
			get { return fields[key]; }
			set { fields[key] = value; }
		}

		public Task SaveAsync()
		{
			try
			{
				string folder = Environment.GetEnvironmentVariable("PARSE_STORE");
				if (string.IsNullOrEmpty(folder)) folder = "ParseStore";
				Directory.CreateDirectory(folder);
				string json = JsonSerializer.Serialize(fields, new JsonSerializerOptions { WriteIndented = true });
				File.WriteAllText(Path.Combine(folder, ClassName + ".json"), json);
				return Task.CompletedTask;
			}
			catch (Exception e)
			{
				return Task.FromException(e);
			}
		}
	}
}
