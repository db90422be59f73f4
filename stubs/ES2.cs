// Stand-in for Easy Save 2 (Moodkie's ES2, not served here): tagged values in files under
// Application.persistentDataPath, stored as JSON by System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2
{
	/// <summary>"file" exists, or "file?tag=name" has that tag.</summary>
	public static bool Exists(string path)
	{
		string[] parts = path.Split("?tag=");
		JsonObject tags = ReadFile(parts[0]);
		return tags != null && (parts.Length == 1 || tags.ContainsKey(parts[1]));
	}

	internal static string FullPath(string file) => Path.Combine(Application.persistentDataPath, file);

	internal static JsonObject ReadFile(string file) => File.Exists(FullPath(file)) ? JsonNode.Parse(File.ReadAllText(FullPath(file))).AsObject() : null;
}

public class ES2Writer : IDisposable
{
	readonly string file;
	readonly Dictionary<string, JsonNode> tags = new Dictionary<string, JsonNode>();

	ES2Writer(string theFile) { file = theFile; }
	public static ES2Writer Create(string theFile) => new ES2Writer(theFile);
	public void Write<T>(T theValue, string theTag) => tags[theTag] = JsonSerializer.SerializeToNode(theValue);

	/// <summary>Merges the written tags into the file, keeping its other tags.</summary>
	public void Save()
	{
		JsonObject all = ES2.ReadFile(file) ?? new JsonObject();
		foreach (var pair in tags) all[pair.Key] = pair.Value?.DeepClone();
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(ES2.FullPath(file))));
		File.WriteAllText(ES2.FullPath(file), all.ToJsonString());
	}
	public void Dispose() { }
}

public class ES2Reader : IDisposable
{
	JsonObject tags;

	public static ES2Reader Create(string theFile) => new ES2Reader { tags = ES2.ReadFile(theFile) ?? new JsonObject() };
	public T Read<T>(string theTag) => tags.TryGetPropertyValue(theTag, out JsonNode node) ? node.Deserialize<T>() : throw new KeyNotFoundException("ES2: no tag " + theTag);
	public List<T> ReadList<T>(string theTag) => Read<List<T>>(theTag);
	public void Dispose() { }
}
