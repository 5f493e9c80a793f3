// Stand-in for Unity's Resources (UnityEngine): data files under the Resources folder as TextAssets, prefabs
// built from the prefab catalogue (Resources/prefabs.json), and a blank placeholder of the type asked for or
// cast to for everything else (art, sound, fonts, movies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static Dictionary<string, JsonElement> catalogue;

		/// <summary>
		/// Unity loads whatever object lies at the path; here the type comes from the caller's cast
		/// and falls back to GameObject when no cast is found.
		/// </summary>
		public static Object Load(string path) { return Load(path, CastAfterCall()); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			if (type == null || type == typeof(Object)) type = typeof(GameObject);
			string key = path + "|" + type.Name;
			if (loaded.TryGetValue(key, out Object found)) return found;
			// Where Unity returns null for a path with no asset, this falls back to a blank object
			// of the asked type, so only a TextAsset request can give null.
			Object asset = Prefab(path) ?? DataFile(path, type) ?? Placeholder(path, type);
			if (asset == null) return null;
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			return loaded[key] = asset;
		}
		/// <summary>
		/// Does nothing and returns nothing here, while Unity frees unreferenced assets and returns
		/// an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static Object DataFile(string path, Type type)
		{
			if (!typeof(TextAsset).IsAssignableFrom(type) && type != typeof(GameObject)) return null;
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
			return file == null ? null : new TextAsset(File.ReadAllText(file));
		}

		static Object Placeholder(string path, Type type)
		{
			if (type == typeof(GameObject)) return Engine.BuildAsset(() => new GameObject(path));
			if (typeof(TextAsset).IsAssignableFrom(type)) return null;
			return (Object)Activator.CreateInstance(type, true);
		}

		// The type that the calling line casts the loaded object to ((T)Resources.Load(..) or .. as T), read from its IL.
		static Type CastAfterCall()
		{
			MethodInfo load = typeof(Resources).GetMethods().First(m => m.Name == "Load" && !m.IsGenericMethod && m.GetParameters().Length == 1);
			foreach (StackFrame frame in new StackTrace(false).GetFrames())
			{
				MethodBase caller = frame.GetMethod();
				if (caller == null || caller.DeclaringType == typeof(Resources)) continue;
				byte[] il = caller.GetMethodBody()?.GetILAsByteArray();
				int start = Math.Max(frame.GetILOffset(), 0);
				if (il == null) return null;
				for (int i = start; i + 10 <= il.Length; i++)
				{
					if (il[i] != 0x28 || !Resolves(caller, BitConverter.ToInt32(il, i + 1), load)) continue;
					int next = i + 5;
					while (next < il.Length && il[next] == 0x00) next++;
					if (next + 5 <= il.Length && (il[next] == 0x74 || il[next] == 0x75))
						try { return caller.Module.ResolveType(BitConverter.ToInt32(il, next + 1), caller.DeclaringType?.GetGenericArguments(), caller.IsGenericMethod ? caller.GetGenericArguments() : null); }
						catch (ArgumentException) { return null; }
					return null;
				}
				return null;
			}
			return null;
		}
		static bool Resolves(MethodBase caller, int token, MethodInfo load)
		{
			try { return caller.Module.ResolveMethod(token) == load; }
			catch (ArgumentException) { return false; }
		}

		// ---- the prefab catalogue ----
		static GameObject Prefab(string path)
		{
			if (catalogue == null)
			{
				string file = Path.Combine(root, "prefabs.json");
				catalogue = File.Exists(file)
					? JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).RootElement.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.Clone())
					: new Dictionary<string, JsonElement>();
			}
			if (!catalogue.TryGetValue(path, out JsonElement spec)) return null;
			return Engine.BuildAsset(() =>
			{
				GameObject go = Build(path.Substring(path.LastIndexOf('/') + 1), spec, null);
				Wire(go, spec);
				return go;
			});
		}
		static GameObject Build(string name, JsonElement spec, Transform parent)
		{
			GameObject go = new GameObject(spec.TryGetProperty("name", out JsonElement n) ? n.GetString() : name);
			if (parent != null) go.transform.SetParent(parent, false);
			if (spec.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
			if (spec.TryGetProperty("active", out JsonElement active)) go.SetActive(active.GetBoolean());
			if (spec.TryGetProperty("position", out JsonElement pos)) go.transform.localPosition = (Vector3)Value(typeof(Vector3), pos, go);
			if (spec.TryGetProperty("scale", out JsonElement scale)) go.transform.localScale = (Vector3)Value(typeof(Vector3), scale, go);
			if (spec.TryGetProperty("components", out JsonElement comps))
				foreach (JsonElement c in comps.EnumerateArray())
				{
					Type t = TypeNamed(c.GetString());
					if (go.GetComponent(t) == null) go.AddComponent(t);
				}
			if (spec.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray()) Build("child", child, go.transform);
			return go;
		}
		// Fields are set once the whole prefab stands, so that they can point at its children ("@Child/Path:Component").
		static void Wire(GameObject go, JsonElement spec)
		{
			if (spec.TryGetProperty("fields", out JsonElement fields))
				foreach (JsonProperty comp in fields.EnumerateObject())
				{
					Component target = go.GetComponent(TypeNamed(comp.Name));
					foreach (JsonProperty f in comp.Value.EnumerateObject())
					{
						FieldInfo field = target.GetType().GetField(f.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
						if (field != null) field.SetValue(target, Value(field.FieldType, f.Value, go));
						else target.GetType().GetProperty(f.Name).SetValue(target, Value(target.GetType().GetProperty(f.Name).PropertyType, f.Value, go));
					}
				}
			if (spec.TryGetProperty("children", out JsonElement children))
			{
				int i = 0;
				foreach (JsonElement child in children.EnumerateArray()) Wire(go.transform.GetChild(i++).gameObject, child);
			}
		}
		static object Value(Type type, JsonElement v, GameObject go)
		{
			if (v.ValueKind == JsonValueKind.String && v.GetString().StartsWith("@"))
			{
				string[] parts = v.GetString().Substring(1).Split(':');
				Transform t = parts[0] == "" ? go.transform : go.transform.Find(parts[0]);
				return parts.Length > 1 ? t.gameObject.GetComponent(TypeNamed(parts[1])) : type == typeof(Transform) ? t : (object)t.gameObject;
			}
			if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
			{
				float[] f = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
				if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
				if (type == typeof(Color)) return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
				return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
			}
			if (type.IsArray)
			{
				JsonElement[] items = v.EnumerateArray().ToArray();
				Array a = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(Value(type.GetElementType(), items[i], go), i);
				return a;
			}
			if (type.IsEnum) return Enum.Parse(type, v.GetString());
			if (typeof(Object).IsAssignableFrom(type)) return Load(v.GetString(), type);
			return JsonSerializer.Deserialize(v.GetRawText(), type, new JsonSerializerOptions { IncludeFields = true, Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } });
		}
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type TypeNamed(string name)
		{
			if (types.TryGetValue(name, out Type found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
			{
				Type t;
				try { t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x)); }
				catch (ReflectionTypeLoadException) { continue; }
				if (t != null) return types[name] = t;
			}
			throw new ArgumentException("No component class " + name);
		}
	}
}
