// Starts the game for a test as the example does: a fresh engine, a fresh save folder, the game's static
// state back to its first values, and the example's scene table.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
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
			foreach (Type t in typeof(globals).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()))
			{
				if (t.IsGenericTypeDefinition) continue;
				FieldInfo[] state = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
				// the game's fields without an initializer go back to their default too, as a fresh start has them
				if (t.Assembly == typeof(globals).Assembly)
					foreach (FieldInfo f in state) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (state.Length > 0 && t.TypeInitializer != null) Rerun(t.TypeInitializer);
			}
			Example.Scenes.Register();
		}

		// A type initializer runs once per process (ConstructorInfo.Invoke does not run it again): its body is called directly.
		static void Rerun(ConstructorInfo cctor)
		{
			DynamicMethod call = new DynamicMethod("rerun", null, Type.EmptyTypes, cctor.Module, true);
			ILGenerator il = call.GetILGenerator();
			il.Emit(OpCodes.Call, cctor);
			il.Emit(OpCodes.Ret);
			((Action)call.CreateDelegate(typeof(Action)))();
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
