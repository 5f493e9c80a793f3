// The story's scenes: the cutscenes, the boson rodeo against the antistrange, and the box mode's end cards.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		[Scene("LQ_CUTSCENE")]
		static void LqCutscene()
		{
			Obj("CutSceneManager", null, typeof(AudioSource), typeof(CutSceneManager));
			Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		}

		// The cat rides the W boson ("SC_Rodeo") with the Higgs trigger in front of it; the antistrange drifts among the strange quarks, from a far corner as it spawns after a restart.
		[Scene("LQ_RODEO")]
		static void LqRodeo()
		{
			GameObject level = Obj("Level", null, typeof(RodeoHandler));
			GameObject sc = Obj("SC_Rodeo", null, typeof(tk2dAnimatedSprite), typeof(BoxCollider), typeof(Rigidbody), typeof(SCRodeoScript));
			sc.tag = "Player";
			sc.GetComponent<BoxCollider>().size = new Vector3(256, 160, 10);
			sc.rigidbody.useGravity = false;
			GameObject higgs = Obj("Higgs", sc.transform, typeof(BoxCollider));
			higgs.tag = "Higgs";
			higgs.GetComponent<BoxCollider>().isTrigger = true;
			higgs.GetComponent<BoxCollider>().center = new Vector3(192, 0, 0);
			higgs.GetComponent<BoxCollider>().size = new Vector3(256, 320, 10);
			Obj("RodeoCamera", sc.transform, typeof(Camera), typeof(tk2dCamera)).tag = "MainCamera";
			SCRodeoScript rider = sc.GetComponent<SCRodeoScript>();
			rider.rodeo = level.GetComponent<RodeoHandler>();
			rider.vignette = Obj("Vignette", sc.transform, typeof(tk2dSprite));

			GameObject anti = Obj("Antistrange", null, typeof(tk2dAnimatedSprite), typeof(BoxCollider), typeof(AntistrangeScript));
			anti.transform.position = new Vector3(1024, -1024, 0);
			anti.GetComponent<BoxCollider>().isTrigger = true;
			anti.GetComponent<BoxCollider>().size = new Vector3(256, 256, 10);
			AntistrangeScript antistrange = Wire(anti.GetComponent<AntistrangeScript>());
			antistrange.hat = Obj("Hat", null, typeof(tk2dSprite), typeof(Rigidbody)).GetComponent<tk2dSprite>();
			antistrange.coat = Obj("Coat", null, typeof(tk2dSprite), typeof(Rigidbody)).GetComponent<tk2dSprite>();
			antistrange.vignette = Obj("AntiVignette", anti.transform, typeof(tk2dSprite));

			RodeoHandler rodeo = Wire(level.GetComponent<RodeoHandler>());
			rodeo.scObject = sc;
			rodeo.antiObject = anti;
			rodeo.HealthTex = Arts<Texture2D>(5);
			rodeo.MusicPlayer = Obj("MusicPlayer", null, typeof(AudioSource)).GetComponent<AudioSource>();
			rodeo.FXPlayer = Obj("FXPlayer", null, typeof(AudioSource)).GetComponent<AudioSource>();
			rodeo.VoicePlayer = Obj("VoicePlayer", null, typeof(AudioSource)).GetComponent<AudioSource>();
			for (int i = 0; i < 3; i++) Obj("STR_BG" + i, null);
		}

		// The box mode's end cards: nothing in the game loads them by name, the table holds each under its class name.
		[Scene("EndGame")]
		static void EndGameCard()
		{
			EndGame card = Obj("EndGame", null, typeof(EndGame)).GetComponent<EndGame>();
			card.aliveBNum = Arts<Texture2D>(10);
			card.aliveDNum = Arts<Texture2D>(10);
			card.aliveTNum = Arts<Texture2D>(10);
			card.aliveUNum = Arts<Texture2D>(10);
			Wire(card);
			Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		}

		[Scene("EndGame_Tut")]
		static void EndGameTutCard()
		{
			Wire(Obj("EndGame_Tut", null, typeof(EndGame_Tut)).GetComponent<EndGame_Tut>());
			Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		}
	}
}
