// Starts the game for a test as the example does: a fresh engine, a fresh save folder, the game's static
// state back to its first values, and the example's scene table.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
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
			// A new folder each time, so no test sees another's save.
			dataPath = Path.Combine(Path.GetTempPath(), "cat-test-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dataPath);
			Restart();
		}

		// As quitting and starting the game again: the same save folder, everything else anew.
		public static void Restart()
		{
			Engine.Reset();
			// Types from the game's and the engine's assemblies alike; only those with a static
			// field that can be written are rerun.
			foreach (Type t in typeof(globals).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()))
				if (!t.IsGenericTypeDefinition && t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => !f.IsLiteral && !f.IsInitOnly))
					Rerun(t);
			// Registered after the statics are reset, so the reset can't blank the table.
			Example.Scenes.Register();
		}

		// Puts a type's static fields back to their first values: blank, then its static constructor run again
		// (ConstructorInfo.Invoke skips a type that is already initialised, and a type must be initialised first
		// or the runtime would run its constructor once more later on).
		static void Rerun(Type t)
		{
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer == null) return;
			// Bound to t's module with visibility checks skipped, so the private static
			// constructor can be called directly.
			DynamicMethod m = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = m.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((Action)m.CreateDelegate(typeof(Action)))();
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
			// One last check, so a condition met on the final step still passes.
			Assert.True(condition(), "condition not reached in " + limit + " frames");
		}

		public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	}
}
