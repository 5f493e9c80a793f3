// The host's part of the game, playing Unity's: loads a scene from the scene table, feeds input at given
// frames and runs the frame loop, printing what the game logs and each scene it loads.
// Usage: Example [scene] [frames] [input file]
//   scene       the first scene (default LOGO, the splash)
//   frames      how many frames to run (default 600, 50 frames a second of game time)
//   input file  lines "<frame> <command> <args>":
//                 key K | keydown K | keyup K      a key (KeyCode name) tapped, held or released
//                 button B | buttondown B | buttonup B   a named button (Jump, Attack, UpQuark, Pause, ...)
//                 axis A V                          an axis (Horizontal, Vertical) set to V
//                 click X Y                         a mouse click at a screen point (GUI pixels from the top left)
//                 type TEXT                         typed text (Input.inputString)
//                 show NAME                         prints where the object of that name (or path) stands
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = args.Length > 0 ? args[0] : "LOGO";
			int frames = args.Length > 1 ? int.Parse(args[1]) : 600;
			List<string[]> inputs = args.Length > 2 ? Inputs.Read(File.ReadAllLines(args[2])) : new List<string[]>();
			Scenes.Register();
			Engine.LoadScene(scene);
			for (int frame = 1; frame <= frames && !Engine.quitRequested; frame++)
			{
				Inputs.Apply(inputs, frame);
				Engine.Step();
			}
			Console.WriteLine("[end] frame " + Time.frameCount + ", scene " + Application.loadedLevelName + ", " + Engine.errors.Count + " exceptions");
			GameObject cat = GameObject.Find("Character");
			if (cat != null)
				Console.WriteLine("[end] zone " + globals.currentZone + ", cat at " + cat.transform.position + ", hit points " + globals.scHitPoints
					+ ", quarks B" + globals.quarkCount[globals.BottomQ] + " D" + globals.quarkCount[globals.DownQ] + " T" + globals.quarkCount[globals.TopQ] + " U" + globals.quarkCount[globals.UpQ]);
			return 0;
		}
	}

	public static class Inputs
	{
		public static List<string[]> Read(IEnumerable<string> lines)
		{
			return lines.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"))
				.Select(l => l.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries)).ToList();
		}

		// Applies the events of this frame; a tapped key or button is released a frame later.
		public static void Apply(List<string[]> inputs, int frame)
		{
			foreach (string[] e in inputs.Where(e => int.Parse(e[0]) == frame - 1))
				if (e[1] == "key") Input.ReleaseKey(Key(e[2]));
				else if (e[1] == "button") Input.ReleaseButton(e[2]);
			foreach (string[] e in inputs.Where(e => int.Parse(e[0]) == frame))
			{
				string arg = e.Length > 2 ? e[2] : "";
				string[] two = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				switch (e[1])
				{
					case "key": case "keydown": Input.PressKey(Key(arg)); break;
					case "keyup": Input.ReleaseKey(Key(arg)); break;
					case "button": case "buttondown": Input.PressButton(arg); break;
					case "buttonup": Input.ReleaseButton(arg); break;
					case "axis": Input.SetAxis(two[0], float.Parse(two[1], System.Globalization.CultureInfo.InvariantCulture)); break;
					case "click": Input.Click(float.Parse(two[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(two[1], System.Globalization.CultureInfo.InvariantCulture)); break;
					case "type": Input.TypeString(arg); break;
					case "show": GameObject go = GameObject.Find(arg); Console.WriteLine("[show] frame " + frame + " " + arg + " " + (go != null ? go.transform.position.ToString() : "not found")); break;
					default: throw new ArgumentException("Unknown input command " + e[1]);
				}
			}
		}

		static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name); }
	}
}
