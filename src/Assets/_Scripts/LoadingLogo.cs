/*
 * Shows a splash logo over a spinning spiral, fading in from black and back out on a fixed
 * timeline, then loads the LQ_MENU scene. Update advances fadeTime and derives fadeAlpha for a
 * black overlay drawn by OnGUI. When the timeline ends, or when the screen is tapped before
 * loading has begun, startMenu launches the async load. Once logoOn is false, the logo and spiral
 * are no longer drawn and the overlay keeps its last alpha.
 */
using UnityEngine;
using System.Collections;

public class LoadingLogo : MonoBehaviour {

	private string menuScene = "LQ_MENU";
	private AsyncOperation async;

	public GUISkin skin;
	public Texture2D black;
	public Texture2D bg;
	public Texture2D spiral;
	public Texture2D spotlight;
	public Texture2D ipLogo;
	
	private Vector2 screenCenter = new Vector2 (1024f, 768f);
	
	private float fadeAlpha;
	private float fadeTime;
	private float logoStartTime = 0f;
	private float logoEndTime = 4f;
	private float logoFadeLength = 1f;
	private float menuStartTime = 5f;
	private float spiralAngle;
	private float artW = 2048;
	private float artH = 1536;
	private float spiralScale = 1f;
	private float spiralAngleChange = 0.1f;
	private float spiralScaleChange = 0.001f;
	
	private bool logoOn = true;
	private bool loading;
	private bool tweenStarted;
	private bool exitStarted;
	private bool menuLoading;
	public bool done;
	public bool activationallowed;
	public bool isasync;
	public float howdone;

	
	
	/// <summary>
	/// Scales art pixels to the screen height. At 768 pixels high the ratio is 0.5, so the
	/// 2048-wide art fills 1024 pixels.
	/// </summary>
	private float getArtRatio(){
		return (Screen.height)/artH;
	}
	
	void placeImageAtCenter(Texture2D img, Vector2 offset){
		float ratio = getArtRatio();
		GUI.DrawTexture (new Rect((offset.x - img.width/2) * ratio,  (offset.y - img.height/2) * ratio, img.width * ratio, img.height * ratio), img);
	}
	
	void Start () {
		GUI.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

		// With the defaults, the overlay fades out from 0 to 1 s, stays clear from 1 to 3 s and
		// fades back in from 3 to 4 s. For example, at 3.5 s fadeAlpha is 1 - 0.5/1 = 0.5.
		if (logoOn) {
			spiralAngle += spiralAngleChange;
			spiralScale += spiralScaleChange;
			
			fadeTime += Time.deltaTime;
			
			if (fadeTime <= logoStartTime){
				fadeAlpha = 1f;
			}
			else if (fadeTime > logoStartTime && fadeTime <= logoStartTime + logoFadeLength){
				fadeAlpha = 1f - ((fadeTime - logoStartTime)/logoFadeLength);
			}
			else if (fadeTime > logoFadeLength && fadeTime <= logoEndTime - logoFadeLength){
				fadeAlpha = 0f;
			}
			else if (fadeTime > logoEndTime - logoFadeLength && fadeTime <= logoEndTime){
				fadeAlpha = 1f - ((logoEndTime - fadeTime)/logoFadeLength);
			}
			else {
				// Past the end, the menu load starts unless a tap already started it, and clearing
				// logoOn stops further timeline updates.
				if (!loading){
					startMenu();
				}
				logoOn = false;
			}
		}

		if (async != null) {
			done = async.isDone;
			activationallowed = async.allowSceneActivation;
			howdone = async.progress;
		}
		if (async != null && async.isDone) {
			
		}

	}
	
	
	void OnGUI(){
		float ratio = getArtRatio();
		GUIUtility.ScaleAroundPivot(new Vector2(2, 2), new Vector2(Screen.width/2, Screen.height/2)); 
		placeImageAtCenter (black, screenCenter);
		
		GUI.matrix = Matrix4x4.identity;
		GUI.BeginGroup (new Rect (Screen.width/2 - artW*ratio/2, 0, artW*ratio, artH*ratio));
		if (logoOn) {
			
			GUIUtility.ScaleAroundPivot (new Vector2 (spiralScale, spiralScale), new Vector2 (screenCenter.x * ratio, screenCenter.y * ratio));
			GUIUtility.RotateAroundPivot (spiralAngle, new Vector2 (screenCenter.x * ratio, screenCenter.y * ratio));
			placeImageAtCenter (spiral, screenCenter);

			GUI.matrix = Matrix4x4.identity;
			placeImageAtCenter (spotlight, screenCenter);

			placeImageAtCenter (ipLogo, screenCenter);

		}
		// The overlay is drawn whether or not the logo is on, so after the timeline it stays at
		// its last alpha, which is close to 1.
		GUI.color = new Color (0f, 0f, 0f, fadeAlpha);
		placeImageAtCenter (black, screenCenter);

		GUI.EndGroup ();
		GUI.matrix = Matrix4x4.identity;

		GUI.color = new Color (0f, 0f, 0f, 1f);
		GUI.DrawTexture (new Rect (Screen.width / 2 - artW * ratio / 2 + 1 - (Screen.width), 0, Screen.width, Screen.height), black);
		GUI.DrawTexture (new Rect (Screen.width / 2 + artW * ratio / 2 - 1, 0, Screen.width, Screen.height), black);
		
		// An invisible full-screen button skips the logo. It is offered only until loading starts,
		// so it cannot start a second load.
		if (!loading) {
			GUI.color = new Color (0f, 0f, 0f, 0f);
			if (GUI.Button (new Rect (0f, 0f, Screen.width, Screen.height), black)) {
				startMenu ();
			}
		}

	}

	/// <summary>
	/// There is no guard here; both callers check loading first.
	/// </summary>
	void startMenu(){
		loading = true;
		StartCoroutine ("loadMenu");
	}

	IEnumerator loadMenu(){
		Debug.Log ("Loading Menu!");
		async = Application.LoadLevelAsync (menuScene);
		// Activation is allowed before the first yield, so the menu scene switches in as soon as
		// it has loaded.
		async.allowSceneActivation = true;
		yield return async;
	}

	/// <summary>
	/// Call this only after startMenu has run, since async is null until then.
	/// </summary>
	public void activateScene(){
		async.allowSceneActivation = true;
	}
	
}
