// Starts the game for a test as the example does: a fresh engine, a fresh save folder, the game's static
// state back to its first values, and the example's scene table.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public static class Game
	{
		public static string dataPath;

		public static void Fresh()
		{
			dataPath = Path.Combine(Path.GetTempPath(), "cat-test-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dataPath);
			Restart();
		}

		// As quitting and starting the game again: the same save folder, everything else anew.
		public static void Restart()
		{
			Engine.Reset();
			// the game's statics that have no initializer go back to their default values too
			foreach (Type t in typeof(globals).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			foreach (Type t in typeof(globals).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()))
				if (!t.IsGenericTypeDefinition && t.TypeInitializer != null && t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => !f.IsLiteral && !f.IsInitOnly))
					RunInitializer(t.TypeInitializer);
			Example.Scenes.Register();
		}

		// .NET runs a type initializer once (Invoke does nothing after that): its code is called directly.
		static unsafe void RunInitializer(ConstructorInfo initializer)
		{
			((delegate*<void>)initializer.MethodHandle.GetFunctionPointer())();
		}

		public static void Start(string scene)
		{
			Fresh();
			Engine.LoadScene(scene);
		}

		public static void Frames(int n) { Engine.Run(n); }

		// Runs frames until the condition holds; fails after the limit.
		public static void Until(Func<bool> condition, int limit = 3000)
		{
			for (int i = 0; i < limit; i++)
			{
				if (condition()) return;
				Engine.Step();
			}
			Assert.True(condition(), "condition not reached in " + limit + " frames");
		}

		public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	}
}
