/*
 * Runs the level-size choice screen: a spiral that keeps rotating and growing sits behind a table
 * with three box sizes, and the boxes fade in from black. Update advances a shared fadeTime clock
 * that sets fadeAlpha (the black overlay) and boxAlpha (the box tint), and OnGUI draws from those
 * values and turns clicks on the boxes into a chosen size. A click resets fadeTime, calls the
 * matching globals.prepareFor method and starts the exit fade. When that fade ends, Update calls
 * startGame, which puts the game scene name in globals.loadNextScene and loads BOX_LOADING
 * asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LevelSizeMenu : MonoBehaviour
{

	private string gameScene = "BOX_SCENE";
	private AsyncOperation async;

	public GUISkin skin;
	public Texture2D black;
	public Texture2D bg;
	public Texture2D spiral;
	public Texture2D spotlight;
	public Texture2D table;
	public Texture2D question;
	public Texture2D text;
	public Texture2D small;
	public Texture2D small_on;
	public Texture2D small_off;
	public Texture2D medium;
	public Texture2D medium_on;
	public Texture2D medium_off;
	public Texture2D large;
	public Texture2D large_on;
	public Texture2D large_off;
	private bool smallChosen;
	private bool mediumChosen;
	private bool largeChosen;
	private bool somethingChosen;

	/// <summary>
	/// Centres are in unscaled art pixels; placeImageAtCenter multiplies them by the art ratio when
	/// drawing.
	/// </summary>
	private Vector2 screenCenter = new Vector2 (1024f, 768f);
	private Vector2 tableCenter = new Vector2 (1024f, 1280f);
	private Vector2 questionCenter = new Vector2 (1024f, 300f);
	private Vector2 smallCenter = new Vector2 (450, 970f);
	private Vector2 mediumCenter = new Vector2 (895, 878f);
	private Vector2 largeCenter = new Vector2 (1470f, 800f);

	/// <summary>
	/// fadeAlpha starts at 1 so the first frames are fully covered by the black overlay before
	/// Update fades it out.
	/// </summary>
	private float fadeAlpha = 1f;
	private float boxAlpha;
	private float fadeTime;
	private float boxesStartTime = 1f;
	private float spiralAngle;
	private float spiralScale = 1f;
	private float spiralAngleChange = 0.1f;
	private float spiralScaleChange = 0.001f;
	
	private bool loading;
	public bool done;
	public bool activationallowed;
	public bool isasync;
	public float howdone;


	/// <summary>
	/// Centres the texture on an art-space point: the top-left is the offset minus half the texture
	/// size, then position and size are multiplied by the ratio. Example: a 200-pixel-wide image at
	/// x 450 with ratio 0.5 spans 175 to 275 on screen.
	/// </summary>
	void placeImageAtCenter(Texture2D img, Vector2 offset){
		float ratio = globals.getArtRatio();
		GUI.DrawTexture (new Rect((offset.x - img.width/2) * ratio,  (offset.y - img.height/2) * ratio, img.width * ratio, img.height * ratio), img);
	}

	void Start () {
		GUI.enabled = false;

		smallChosen = false;
		mediumChosen = false;
		largeChosen = false;
		somethingChosen = false;
	}
	
	// Update is called once per frame
	void Update () {
		// These steps are added once per frame, not scaled by Time.deltaTime, so the spiral's
		// speed follows the frame rate.
		spiralAngle += spiralAngleChange;
		spiralScale += spiralScaleChange;

		// After a choice, second 0 to 1 raises the black overlay from 0 to 1 while boxAlpha keeps
		// its value. Second 1 to 2 fades boxAlpha from 1 to 0; this tint also applies to the
		// chosen box drawn above the overlay. Once fadeTime passes 2, the game load starts, only
		// once.
		if (somethingChosen) {
						if (fadeTime < 1f) {
								fadeTime += Time.deltaTime;
								fadeAlpha = fadeTime;
						} else if (fadeTime < 2f) {
								fadeTime += Time.deltaTime;
								fadeAlpha = 1f;
								boxAlpha = 1f - (fadeTime - 1f);
						} else if (!loading) {
								startGame ();
						}
		} else {
				// Before a choice, second 0 to 1 fades the overlay out (fadeAlpha 1 to 0) with the
				// boxes black, and second 1 to 2 brightens them. For example, at fadeTime 1.25
				// boxAlpha is 0.25. After that the values hold.
				if (fadeTime < 1f) {
						fadeTime += Time.deltaTime;
						fadeAlpha = 1f - fadeTime;
						boxAlpha = 0f;
				} else if (fadeTime < 2f) {
						fadeTime += Time.deltaTime;
						fadeAlpha = 0f;
						boxAlpha = fadeTime - 1f;
				} 
				else {
				}
		}

		// Copies the load status into the public fields each frame while a load is running.
		if (async != null) {
						done = async.isDone;
						activationallowed = async.allowSceneActivation;
						howdone = async.progress;
				}
				if (async != null && async.isDone) {
						
				}
	}


	void OnGUI(){
		float ratio = globals.getArtRatio();
		// The first black image is drawn at twice its scaled size around the screen centre to
		// cover the whole screen, then the matrix is reset.
		GUIUtility.ScaleAroundPivot(new Vector2(2, 2), new Vector2(Screen.width/2, Screen.height/2)); 
		placeImageAtCenter (black, screenCenter);

		GUI.matrix = Matrix4x4.identity;
		// The group is the art area, art width times ratio wide and centred horizontally;
		// positions drawn inside it are relative to its left edge.
		GUI.BeginGroup (new Rect (Screen.width/2 - globals.artW*ratio/2, 0, globals.artW*ratio, globals.artH*ratio));



		// The scale and rotation about the art centre apply only to the spiral; the reset after it
		// keeps the other images upright.
		GUIUtility.ScaleAroundPivot (new Vector2(spiralScale, spiralScale), new Vector2(screenCenter.x * ratio, screenCenter.y * ratio));
		GUIUtility.RotateAroundPivot (spiralAngle, new Vector2(screenCenter.x * ratio, screenCenter.y * ratio));
		placeImageAtCenter (spiral, screenCenter);

		GUI.matrix = Matrix4x4.identity;
		placeImageAtCenter (spotlight, screenCenter);
		placeImageAtCenter (table, tableCenter);

		if (!somethingChosen) {
				// GUI.color multiplies each texture, so boxAlpha 0 draws them black and 1 draws
				// them in full colour.
				GUI.color = new Color (boxAlpha, boxAlpha, boxAlpha, 1f);

				placeImageAtCenter (text, tableCenter);
				placeImageAtCenter (question, questionCenter);
				placeImageAtCenter (small, smallCenter);
				placeImageAtCenter (medium, mediumCenter);
				placeImageAtCenter (large, largeCenter);

				// These rects repeat placeImageAtCenter's arithmetic, so each button covers
				// exactly its drawn box.
				Rect smallR = new Rect((smallCenter.x - small.width/2) * ratio,
				                          (smallCenter.y - small.height/2) * ratio, small.width * ratio, small.height * ratio);
		
				Rect mediumR = new Rect((mediumCenter.x - medium.width/2) * ratio,
				         (mediumCenter.y - medium.height/2) * ratio, medium.width * ratio, medium.height * ratio);

				Rect largeR = new Rect((largeCenter.x - large.width/2) * ratio,
				         (largeCenter.y - large.height/2) * ratio, large.width * ratio, large.height * ratio);

				// A fully transparent colour makes the buttons invisible; they only catch clicks
				// over the boxes drawn beneath.
				GUI.color = new Color(0f, 0f, 0f, 0f);

				if (GUI.Button (smallR, black)) {
					smallChosen = true;
					somethingChosen = true;
					// Resetting fadeTime restarts Update's clock for the exit fade.
					fadeTime = 0;
					globals.prepareForSmallGame();
				}
				if (GUI.Button (mediumR, black)) {
						mediumChosen = true;
						somethingChosen = true;
						fadeTime = 0;
						globals.prepareForMediumGame();
				}
				if (GUI.Button (largeR, black)) {
						largeChosen = true;
						somethingChosen = true;
						fadeTime = 0;
						globals.prepareForLargeGame();
				}
		
				// The black overlay at fadeAlpha covers everything drawn so far in the group.
				GUI.color = new Color (0f, 0f, 0f, fadeAlpha);
				placeImageAtCenter (black, screenCenter);
				GUI.color = new Color (1f, 1f, 1f, 1f);
		} 

		else {


				GUI.color = new Color (boxAlpha, boxAlpha, boxAlpha, 1f);

				// The chosen box uses its _on texture and the others their _off textures, all
				// tinted by boxAlpha.
				if (smallChosen) {
						placeImageAtCenter (small_on, smallCenter);
						placeImageAtCenter (medium_off, mediumCenter);
						placeImageAtCenter (large_off, largeCenter);
				} else if (mediumChosen) {
						placeImageAtCenter (medium_on, mediumCenter);
						placeImageAtCenter (large_off, largeCenter);
						placeImageAtCenter (small_off, smallCenter);
				} else if (largeChosen) {
						placeImageAtCenter (small_off, smallCenter);
						placeImageAtCenter (medium_off, mediumCenter);
						placeImageAtCenter (large_on, largeCenter);
				}


				GUI.color = new Color (0f, 0f, 0f, fadeAlpha);
				placeImageAtCenter (black, screenCenter);
				GUI.color = new Color (boxAlpha, boxAlpha, boxAlpha, 1f);
				
				// The chosen box is drawn again above the overlay so it stays visible while the
				// rest darkens, until boxAlpha fades it too.
				if (smallChosen) {
						placeImageAtCenter (small_on, smallCenter);
				} else if (mediumChosen) {
						placeImageAtCenter (medium_on, mediumCenter);
				} else if (largeChosen) {
						placeImageAtCenter (large_on, largeCenter);
				}
		}

		GUI.EndGroup ();
		GUI.matrix = Matrix4x4.identity;

		// Two opaque black bars fill the screen left and right of the art area; the one-pixel
		// offsets make them overlap its edges.
		GUI.color = new Color (0f, 0f, 0f, 1f);
		GUI.DrawTexture (new Rect (Screen.width / 2 - globals.artW * ratio / 2 + 1 - (Screen.width), 0, Screen.width, Screen.height), black);
		GUI.DrawTexture (new Rect (Screen.width / 2 + globals.artW * ratio / 2 - 1, 0, Screen.width, Screen.height), black);
		GUI.color = new Color (1f, 1f, 1f, 1f);

	}

	void startGame(){
		// The loading flag makes Update's repeated calls start only one coroutine.
		if (!loading) {
						loading = true;
						StartCoroutine ("loadGame");
		}
	}

	IEnumerator loadGame(){
		Debug.Log ("Loading Game!");
		// LoadingNext reads globals.loadNextScene as the scene it loads next.
		globals.loadNextScene = gameScene;
		async = Application.LoadLevelAsync ("BOX_LOADING");
		yield return async;
			// Runs only after the async operation has completed.
			async.allowSceneActivation = true;

	}
	
}
