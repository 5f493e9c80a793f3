/*
 * Drives an in-between loading screen that loads the scene globals.loadNextScene named when this
 * component was created. Start resets some globals and restores normal time scale. It then either
 * picks a random spinner animation or, for BOX_END, drops the wait and may whiten the background.
 * Update fades the loading image and spinner in over one second, then starts loadScene, which
 * waits secondsToWait and loads the target asynchronously.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoadingNext : MonoBehaviour {

	private AsyncOperation async;
	public Texture2D white;
	public Texture2D controls1;
	public Texture2D controls2;
	public tk2dSprite loadingImage;
	public tk2dAnimatedSprite spinny;
	public Camera cam;

	private bool loading;
	private bool activationallowed;
	private bool done;
	private float howdone;

	private float loadingTimer;
	private float loadingAlpha;

	private string gameScene = "BOX_SCENE";
	private string menuScene = "BOX_MENU";
	private string endScene = "BOX_END";
	private string sizeScene = "BOX_SIZE";
	private string aliveScene = "BOX_END";
	private string deadScene = "BOX_END";
	private string coinScene = "BOX_END";
	/// <summary>
	/// This is read once when the component is created, so later changes to globals.loadNextScene
	/// do not change this load.
	/// </summary>
	private string nextScene = globals.loadNextScene;
	private float secondsToWait = 1f;

	void Start () {
		globals.tileMapCreated = false;
		globals.preppedBackgrounds = false;
		GUI.enabled = false;
		Time.timeScale = 1;
		loadingTimer = 0;
		if (globals.loadNextScene.Equals ("BOX_END")){
			if (globals.wonGame){
				cam.backgroundColor = Color.white;
			}
			secondsToWait = 0;
		}
		else{
			// Range(0, 4) returns 0 to 3; 0 keeps U and the others pick D, T or B for the SpinQ
			// animation.
			int rand = UnityEngine.Random.Range(0, 4);
			string dir = "U";
			if (rand == 1){
				dir = "D";
			}
			if (rand == 2){
				dir = "T";
			}
			if (rand == 3){
				dir = "B";
			}
			spinny.GetComponent<tk2dAnimatedSprite>().Play("SpinQ" + dir);
		}
	}
	
	void Update () {
		loadingTimer += Time.deltaTime * 1f;
		if (loadingTimer > 1f) {
			loadingAlpha = 1f;
		}
		else{
			loadingAlpha = loadingTimer;
		}


		// loadingAlpha is exactly 1 only once the timer passes 1 s. This check runs before the
		// override below, so end and menu targets still start loading.
		if (!loading && loadingAlpha == 1f) {
						loading = true;
						StartCoroutine ("loadScene");
		}

		if (async != null) {
			done = async.isDone;
			activationallowed = async.allowSceneActivation;
			howdone = async.progress;
		}

		// For these targets, the loading art is hidden every frame.
		if (globals.loadNextScene.Equals("BOX_END") || globals.loadNextScene.Equals("BOX_END_TUT") || globals.loadNextScene.Equals("BOX_MENU")){
			loadingAlpha = 0f;
			if (globals.wonGame){
				cam.backgroundColor = Color.white;
			}
		}

		// The loading image is kept at two-thirds of the spinner's opacity.
		loadingImage.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, loadingAlpha * 0.66f);
		spinny.GetComponent<tk2dAnimatedSprite>().color = new Color (1f, 1f, 1f, loadingAlpha);

	}

	IEnumerator loadScene(){
		yield return new WaitForSeconds (secondsToWait);
		async = Application.LoadLevelAsync (nextScene);
		yield return async;
		// Holds the fade at full once the load has finished.
		loadingTimer = 1;
	}

	public void activateScene(){
		async.allowSceneActivation = true;
	}
}
