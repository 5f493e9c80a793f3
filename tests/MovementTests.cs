using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MovementTests
	{
		static void Enter(string zone)
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
			GameCreationScript creation = new GameObject("Creation").AddComponent<GameCreationScript>();
			globals.taskArray = new bool[globals.TASKfinishedGame];
			globals.mCache = new MapCache();
			MapStorageInfo info = creation.CreateMapStorageInfo(zone);
			globals.mapStorageInfos = new MapStorageInfo[] { info };
			globals.currentMapStorageInfoIndex = 0;
			globals.lastZone = "NEW";
			globals.currentZone = zone;
			globals.tileMapCreated = false;
			globals.loadedAllLevels = true;
			globals.resetLQLevelValues();
			Engine.LoadScene("LQ_SCENE");
		}

		static void Log(int i)
		{
			Transform c = GameObject.Find("Character").transform;
			Transform cam = GameObject.Find("Camera").transform;
			RaycastCharacterController rcc = c.GetComponent<RaycastCharacterController>();
			tk2dAnimatedSprite a = GameObject.Find("S-CatCC").GetComponent<tk2dAnimatedSprite>();
			Console.WriteLine("F" + i + " cat " + c.position + " " + rcc.state + " v" + rcc.pubVel + " cam " + cam.position + " canMove " + globals.canMove + " HP " + globals.scHitPoints + " dead " + globals.isDead + " clip " + a.CurrentClip.name + " " + a.Playing + " errs " + Engine.errors.Count);
		}

		[Fact]
		public void Scratch2()
		{
			Enter("TUT1");
			Game.Until(() => globals.gameStarted);
			Input.SetAxis("Horizontal", 1);
			Game.Frames(20);
			Input.SetAxis("Horizontal", 0);
			Game.Frames(20);
			globals.hurtSC(1);
			for (int i = 0; i < 60; i++) { Game.Frames(1); if (i % 3 == 0) Log(i); }
			globals.hurtSC(8);
			for (int i = 0; i < 200; i++) { Game.Frames(1); if (i % 5 == 0) Log(i); }
			foreach (var e in Engine.errors.Take(3)) Console.WriteLine(e);
		}

		[Fact]
		public void Scratch3()
		{
			Enter("TUT1");
			Game.Until(() => globals.gameStarted);
			Vector3 p = GameObject.Find("Character").transform.position;
			GameObject w = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Tiles/ALL_DM/WATER1"), p + new Vector3(0, 16, 0), Quaternion.identity);
			for (int i = 0; i < 150; i++) { Game.Frames(1); if (i % 3 == 0) { Log(i); Console.WriteLine(" poison " + globals.poisonState + " " + globals.touchingPoison + " " + globals.poisoned); } }
			Input.SetAxis("Horizontal", -1);
			for (int i = 0; i < 150; i++) { Game.Frames(1); if (i % 3 == 0) { Log(i); Console.WriteLine(" poison " + globals.poisonState + " " + globals.touchingPoison + " " + globals.poisoned); } }
			foreach (var e in Engine.errors.Take(3)) Console.WriteLine(e);
		}

		[Fact]
		public void Scratch4()
		{
			Enter("TUT1");
			Game.Until(() => globals.gameStarted);
			Transform c = GameObject.Find("Character").transform;
			c.position = new Vector3(c.position.x, -4000, 0);
			for (int i = 0; i < 130; i++) { Game.Frames(1); if (i % 10 == 0) Log(i); }
			Vector3 p = c.position;
			Console.WriteLine("electrons " + globals.totalNumberOfEnemies);
			GameObject e = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Enemies/Electron"), p + new Vector3(80, 40, 0), Quaternion.identity);
			globals.enemiesArray[globals.totalNumberOfEnemies++] = e;
			Game.Frames(5);
			Input.PressButton("Attack");
			Game.Frames(30); Input.ReleaseButton("Attack");
			for (int i = 0; i < 60; i++) { Game.Frames(1); if (i % 3 == 0) { Log(i); Console.WriteLine(" att " + globals.attackPressed + globals.willAttack + globals.isAttacking + " e " + e.transform.position + " " + e.GetComponent<EnemyScript>().checkIfDead()); } }
			foreach (var x in Engine.errors.Take(3)) Console.WriteLine(x);
		}

		[Fact]
		public void Perf()
		{
			Enter("TUT1");
			Game.Until(() => globals.gameStarted);
			Array.Clear(Engine.prof);
			var sw = System.Diagnostics.Stopwatch.StartNew();
			Game.Frames(20);
			Console.WriteLine("20 frames " + sw.ElapsedMilliseconds + " " + string.Join(",", Engine.prof.Select(x => x / 10000)));
			sw.Restart();
			for (int i = 0; i < 20; i++) Physics.RaycastAll(new Vector3(320, -1400, 0), Vector3.down, 100);
			Console.WriteLine("20 rays " + sw.ElapsedMilliseconds);
			sw.Restart();
			for (int i = 0; i < 20; i++) UnityEngine.Object.FindObjectsOfType<Collider>();
			Console.WriteLine("20 find " + sw.ElapsedMilliseconds);
			sw.Restart();
			var all = UnityEngine.Object.FindObjectsOfType<Collider>();
			for (int i = 0; i < 20; i++) foreach (var c in all) { var b = c.bounds; }
			Console.WriteLine("20 bounds " + sw.ElapsedMilliseconds + " n " + all.Length);
			sw.Restart();
			for (int i = 0; i < 20; i++) UnityEngine.Object.FindObjectsOfType<MonoBehaviour>();
			Console.WriteLine("20 findmb " + sw.ElapsedMilliseconds);
			sw.Restart();
			for (int i = 0; i < 20; i++) foreach (var c in all) { var b = c.gameObject.activeInHierarchy; }
			Console.WriteLine("20 active " + sw.ElapsedMilliseconds);
			sw.Restart();
			for (int i = 0; i < 20; i++) foreach (var c in all) { var b = c.bounds; }
			Console.WriteLine("20 stamp " + sw.ElapsedMilliseconds);
			sw.Restart();
			for (int i = 0; i < 20; i++) foreach (var c in all) { var b = c.transform.position; }
			Console.WriteLine("20 pos " + sw.ElapsedMilliseconds);
			sw.Restart();
			for (int i = 0; i < 20; i++) foreach (var c in all) { var b = c.transform.lossyScale; }
			Console.WriteLine("20 scale " + sw.ElapsedMilliseconds);
			sw.Restart();
			for (int i = 0; i < 20; i++) foreach (var c in all) { var b = Quaternion.identity * Vector3.one; }
			Console.WriteLine("20 qmul " + sw.ElapsedMilliseconds);
			sw.Restart();
			for (int i = 0; i < 20; i++) foreach (var c in all) { var b = new Bounds(Vector3.one, Vector3.one); var m = b.min; }
			Console.WriteLine("20 bnd " + sw.ElapsedMilliseconds);
		}

		[Fact]
		public void Scratch()
		{
			Enter("TUT1");
			Transform c = GameObject.Find("Character").transform;
			Transform cam = GameObject.Find("Camera").transform;
			RaycastCharacterController rcc = c.GetComponent<RaycastCharacterController>();
			for (int i = 0; i < 200; i++)
			{
				if (i == 100) Input.SetAxis("Horizontal", 1);
				if (i == 150) Input.PressButton("Jump");
				if (i == 151) Input.ReleaseButton("Jump");
				Game.Frames(1);
				if (i % 5 == 0) Console.WriteLine("F" + i + " cat " + c.position + " " + rcc.state + " v" + rcc.pubVel + " cam " + cam.position + " canMove " + globals.canMove + " started " + globals.gameStarted + " found " + globals.foundCatAtStart+ " errs " + Engine.errors.Count);
			}
			foreach (var e in Engine.errors.Take(3)) Console.WriteLine(e);
		}
	}
}
