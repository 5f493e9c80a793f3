// The scene table: the objects each scene name holds, with the fields a scene would wire in Unity's editor.
// Each scene is a method marked [Scene("NAME")] in a file of this folder.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
	[AttributeUsage(AttributeTargets.Method)]
	public class SceneAttribute : Attribute
	{
		public readonly string name;
		public SceneAttribute(string name) { this.name = name; }
	}

	public static partial class Scenes
	{
		public static void Register()
		{
			// The project's physics setting: the world is measured in pixels, so is gravity.
			Physics.gravity = new Vector3(0, -2000, 0);
			var table = typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(m => m.IsDefined(typeof(SceneAttribute)))
				.ToDictionary(m => m.GetCustomAttribute<SceneAttribute>().name);
			Engine.sceneLoader = name =>
			{
				if (table.TryGetValue(name, out MethodInfo build)) build.Invoke(null, null);
				else Debug.LogError("Scene '" + name + "' is not in the scene table");
			};
		}

		// A scene object: a named GameObject with the given components, under an optional parent.
		static GameObject Obj(string name, Transform parent, params Type[] components)
		{
			GameObject go = new GameObject(name, components);
			if (parent != null) go.transform.parent = parent;
			return go;
		}

		// The blank art and sound a scene wires into a script's fields: every empty field of an asset type
		// (texture, sound, font, skin, movie) gets a blank one; arrays are sized by the scene itself.
		static T Wire<T>(T c) where T : Component
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Type t = f.FieldType;
				if (typeof(UnityEngine.Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject) && !t.IsAbstract
					&& (f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) as UnityEngine.Object == null)
					f.SetValue(c, Activator.CreateInstance(t));
			}
			return c;
		}
		static T Art<T>() where T : UnityEngine.Object, new() { return new T(); }
		static T[] Arts<T>(int n) where T : UnityEngine.Object, new() { return Enumerable.Range(0, n).Select(i => new T()).ToArray(); }
	}
}
