// Stand-in for Easy Save 2 (Moodkie): "file?tag=name" paths. Each file is a real JSON file under
// Application.persistentDataPath holding one value per tag (a path without ?tag= is the whole file, one untagged value).
// Nothing is cached: every call reads the file again.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2
{
	public static void Save<T>(T data, string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		JsonObject all = tag == null ? new JsonObject() : Read(file) ?? new JsonObject();
		all[tag ?? ""] = JsonSerializer.SerializeToNode(data);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, all.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
	}

	public static T Load<T>(string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		JsonObject all = Read(file);
		if (all == null) throw new FileNotFoundException("ES2: file does not exist", file);
		JsonNode node;
		if (!all.TryGetPropertyValue(tag ?? "", out node)) throw new Exception("ES2: data with tag '" + tag + "' does not exist in " + file);
		return node.Deserialize<T>();
	}

	public static List<T> LoadList<T>(string path)
	{
		return Load<List<T>>(path);
	}

	public static T[] LoadArray<T>(string path)
	{
		return Load<T[]>(path);
	}

	public static bool Exists(string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		if (tag == null) return File.Exists(file);
		JsonObject all = Read(file);
		return all != null && all.ContainsKey(tag);
	}

	static void Split(string path, out string file, out string tag)
	{
		int q = path.IndexOf("?tag=", StringComparison.Ordinal);
		tag = q < 0 ? null : path.Substring(q + 5);
		file = Path.Combine(Application.persistentDataPath, q < 0 ? path : path.Substring(0, q));
	}

	static JsonObject Read(string file)
	{
		return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) as JsonObject : null;
	}
}
