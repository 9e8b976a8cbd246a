// Stand-in for Unity's prefab and scene deserialization: builds object trees from the .prefab.json and .scene.json files.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	internal static class AssetLoader
	{
		static readonly Dictionary<string, Type> _Types = new Dictionary<string, Type>();

		// A type by name (or full name) in the loaded assemblies; the game's assembly (Assembly-CSharp) first.
		internal static Type FindType(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			if (_Types.TryGetValue(name, out Type known))
			{
				return known;
			}
			Type found = null;
			// Types are matched here by bare or full name, and the first hit wins, with
			// Assembly-CSharp searched first; Unity ties a script component to its script asset,
			// not to a type name.
			Assembly.Load("Assembly-CSharp");
			List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			assemblies.Sort((a, b) => Rank(a).CompareTo(Rank(b)));
			foreach (Assembly asm in assemblies)
			{
				foreach (Type t in asm.GetTypes())
				{
					if (t.Name == name || t.FullName == name)
					{
						found = t;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			if (found != null)
			{
				_Types[name] = found;
			}
			return found;
		}

		static int Rank(Assembly a)
		{
			string n = a.GetName().Name;
			return n == "Assembly-CSharp" ? 0 : a == typeof(AssetLoader).Assembly ? 1 : 2;
		}

		// One build: objects created in pass 1, their fields set in pass 2 (so references see the whole tree or scene).
		sealed class Build
		{
			public readonly List<(Component comp, JsonObject entry)> Fields = new List<(Component, JsonObject)>();
			public readonly List<(GameObject go, JsonObject entry)> Instances = new List<(GameObject, JsonObject)>();
			public readonly List<GameObject> Roots = new List<GameObject>();
			public readonly List<(GameObject go, JsonObject node)> Parented = new List<(GameObject, JsonObject)>();
			public SerialJson.Context Ctx;
		}

		// The prefab asset (Engine.AssetMode: not in the world, never awake).
		internal static GameObject BuildPrefab(JsonObject root)
		{
			Preload(root);
			bool wasAsset = Engine.AssetMode;
			Engine.AssetMode = true;
			try
			{
				Build b = new Build();
				GameObject go = CreateTree(b, root, null);
				b.Ctx = new SerialJson.Context { AnyMember = true, FindRef = path => FindInTree(go, path) };
				SetFields(b);
				return go;
			}
			finally
			{
				Engine.AssetMode = wasAsset;
			}
		}

		// A scene file's objects, built into the world; Awake/OnEnable run once everything is set.
		internal static List<GameObject> BuildScene(string file)
		{
			JsonObject scene = (JsonObject)SerialJson.ParseFile(file);
			Preload(scene);
			Build b = new Build();
			b.Ctx = new SerialJson.Context { AnyMember = true, FindRef = path => FindInScene(b.Roots, path) };
			Engine.BeginBuild();
			try
			{
				if (scene["objects"] is JsonArray objects)
				{
					foreach (JsonNode n in objects)
					{
						JsonObject entry = (JsonObject)n;
						if (entry["prefab"] != null)
						{
							GameObject inst = Instantiate(entry);
							if (inst != null)
							{
								b.Roots.Add(inst);
								b.Instances.Add((inst, entry));
								b.Parented.Add((inst, entry));
							}
						}
						else
						{
							GameObject go = CreateTree(b, entry, null);
							b.Roots.Add(go);
							b.Parented.Add((go, entry));
						}
					}
				}
				foreach ((GameObject go, JsonObject entry) in b.Parented)
				{
					if (entry["parent"] is JsonNode p)
					{
						GameObject parent = FindInScene(b.Roots, p.GetValue<string>());
						if (parent == null)
						{
							Engine.Log($"[Scene] warning: parent \"{p}\" of \"{go.name}\" not found");
							continue;
						}
						go.transform.SetParent(parent.transform, false);
					}
				}
				SetFields(b);
				foreach ((GameObject go, JsonObject entry) in b.Instances)
				{
					if (entry["set"] is JsonObject set)
					{
						foreach (KeyValuePair<string, JsonNode> kv in set)
						{
							Type t = FindType(kv.Key);
							Component c = t == null ? null : go.GetComponent(t);
							if (c == null)
							{
								Engine.Log($"[Scene] warning: \"{go.name}\" has no component {kv.Key}");
								continue;
							}
							SerialJson.Fill(c, (JsonObject)kv.Value, b.Ctx, null);
						}
					}
				}
			}
			finally
			{
				Engine.EndBuild();
			}
			return b.Roots;
		}

		// Every prefab a file names is built before the build starts.
		static void Preload(JsonNode node)
		{
			if (node is JsonObject o)
			{
				if (o["prefab"] is JsonValue v)
				{
					Resources.LoadPrefab(v.GetValue<string>());
				}
				foreach (KeyValuePair<string, JsonNode> kv in o)
				{
					Preload(kv.Value);
				}
			}
			else if (node is JsonArray a)
			{
				foreach (JsonNode n in a)
				{
					Preload(n);
				}
			}
		}

		static GameObject Instantiate(JsonObject entry)
		{
			string path = entry["prefab"].GetValue<string>();
			GameObject asset = Resources.LoadPrefab(path);
			if (asset == null)
			{
				return null;
			}
			GameObject go = Object.Instantiate(asset);
			go.name = entry["name"]?.GetValue<string>() ?? asset.name;
			ApplyObject(go, entry);
			if (entry["active"] is JsonNode active)
			{
				go.SetActive((bool)SerialJson.Read(active, typeof(bool), SerialJson.Plain));
			}
			return go;
		}

		// tag, layer, position and scale of one node.
		static void ApplyObject(GameObject go, JsonObject node)
		{
			if (node["tag"] is JsonNode tag)
			{
				go.tag = tag.GetValue<string>();
			}
			if (node["layer"] is JsonNode layer)
			{
				go.layer = LayerOf(layer, go.name);
			}
			// No rotation is read here, while a Unity Transform is saved with its local rotation
			// as well.
			if (node["position"] is JsonNode pos)
			{
				go.transform.localPosition = (Vector3)SerialJson.Read(pos, typeof(Vector3), SerialJson.Plain);
			}
			if (node["scale"] is JsonNode scale)
			{
				go.transform.localScale = (Vector3)SerialJson.Read(scale, typeof(Vector3), SerialJson.Plain);
			}
		}

		static int LayerOf(JsonNode layer, string owner)
		{
			if (layer.GetValueKind() == System.Text.Json.JsonValueKind.Number)
			{
				return (int)SerialJson.Read(layer, typeof(int), SerialJson.Plain);
			}
			string name = layer.GetValue<string>();
			int n = ProjectSettings.Layer(name);
			if (n < 0 && !int.TryParse(name, out n))
			{
				Engine.Log($"[Assets] warning: unknown layer \"{name}\" on \"{owner}\"");
				return 0;
			}
			return n;
		}

		// Pass 1: objects and components of a tree (fields come later).
		static GameObject CreateTree(Build b, JsonObject node, Transform parent)
		{
			JsonArray comps = node["components"] as JsonArray;
			GameObject go = new GameObject(node["name"]?.GetValue<string>() ?? "GameObject");
			if (node["active"] is JsonNode active && !(bool)SerialJson.Read(active, typeof(bool), SerialJson.Plain))
			{
				go.SetActive(false);
			}
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			ApplyObject(go, node);
			if (comps != null)
			{
				foreach (JsonNode cn in comps)
				{
					JsonObject entry = (JsonObject)cn;
					string typeName = entry["type"]?.GetValue<string>();
					Type t = FindType(typeName);
					if (t == null || !typeof(Component).IsAssignableFrom(t))
					{
						Engine.Log($"[Assets] warning: unknown component type \"{typeName}\" on \"{go.name}\"");
						continue;
					}
					Component c = t.IsInstanceOfType(go.transform) ? go.transform : go.AddComponent(t);
					if (c != null)
					{
						b.Fields.Add((c, entry));
					}
				}
			}
			if (node["children"] is JsonArray children)
			{
				foreach (JsonNode child in children)
				{
					CreateTree(b, (JsonObject)child, go.transform);
				}
			}
			return go;
		}

		static readonly string[] _TypeKey = { "type" };

		// Pass 2: every component field named in the file.
		static void SetFields(Build b)
		{
			foreach ((Component comp, JsonObject entry) in b.Fields)
			{
				SerialJson.Fill(comp, entry, b.Ctx, _TypeKey);
			}
		}

		// "" is the root; "A/B" is child B of child A (inactive children too).
		static GameObject FindInTree(GameObject root, string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return root;
			}
			Transform t = root.transform;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				for (int i = 0; i < t.childCount; i++)
				{
					if (t.GetChild(i).name == part)
					{
						next = t.GetChild(i);
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				t = next;
			}
			return t.gameObject;
		}

		// In a scene the path starts with a root object's name.
		static GameObject FindInScene(List<GameObject> roots, string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? "" : path.Substring(slash + 1);
			foreach (GameObject root in roots)
			{
				if (root.name == first)
				{
					GameObject found = FindInTree(root, rest);
					if (found != null)
					{
						return found;
					}
				}
			}
			return null;
		}
	}
}
