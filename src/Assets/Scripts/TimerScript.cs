/*
 * Shows the time left in a timed game as a faint sprite counter that eases toward a point offset
 * from the camera. Each frame, Update counts timeLeft down while running and splits it into
 * minutes, tens and ones. It then picks a display mode and scale for the current range and writes
 * per-sprite alphas scaled by fadeAlpha and overallTimerAlpha. resetTimer, startTimer and
 * stopTimer change only timeLeft and timerRunning.
 */
using UnityEngine;

public class TimerScript : MonoBehaviour
{
	public tk2dAnimatedSprite 	TimerTens;
	public tk2dAnimatedSprite 	TimerOnes;
	public tk2dAnimatedSprite	TimerSingle;
	public tk2dSprite			MinutesLeft;
	public GameObject			scObject;
	public GameObject			camera;
	public float				timeLeft;
	public float				onesAlpha;
	public float				tensAlpha;
	public float				singleAlpha;
	public float				minsAlpha;
	public float				fadeAlpha;
	public float				countdownTimer;
	public Vector3				timerPosition;
	public Vector3				cameraPosition;
	public Vector3				cameraOffset;

	public float				overallTimerAlpha = 0.05f;
	public float				currentScale = 1.0f;

	int							minsLeft;
	int							tensLeft;
	int							onesLeft;
	int							lastFrame;
	public bool					timerRunning;

	// Use this for initialization
	void Start ()
	{
		// The offset is half the screen size from the camera, plus 50 in y. The tens digit moves
		// 240 left and the ones digit 240 right, and every sprite starts fully transparent.
		cameraOffset = new Vector3((float)(Screen.width/2),(float)(Screen.height/2+50),0);
		timeLeft = globals.maxTime;
		TimerTens.gameObject.transform.localPosition -= new Vector3(240,0,0);
		TimerOnes.gameObject.transform.localPosition += new Vector3(240,0,0);

		TimerOnes.color =  new Color(1,1,1,0);
		TimerTens.color =  new Color(1,1,1,0);
		TimerSingle.color =  new Color(1,1,1,0);
		MinutesLeft.color =  new Color(1,1,1,0);
	}

	public void resetTimer()
	{
		timeLeft = globals.maxTime;
	}

	public void stopTimer()
	{
		timerRunning = false;
	}

	public void startTimer()
	{
		timerRunning = true;
	}

	// Update is called once per frame
	void Update ()
	{
		if (!globals.gameIsTimed) 
		{
			return;
		}

		if (globals.gameStarted)
		{
			// This re-arms the timer every frame while globals.gameStarted holds, so stopTimer
			// only lasts while that flag is false.
			startTimer();
		}
		if (timerRunning)
		{
			timeLeft -= Time.deltaTime;
		}
		// For timeLeft 125, onesLeft is 5, tensLeft 2, minsLeft 3 and fineTime 5, the seconds into
		// the current minute.
		onesLeft = (int)timeLeft%10;
		tensLeft = (int)timeLeft/10%10;
		minsLeft = (int)timeLeft/60+1;

		float fineTime = timeLeft-(minsLeft-1)*60;

		if (timeLeft < 10)
		{
			singleAlpha = 1;
			minsAlpha = 0;
			tensAlpha = 0;
			onesAlpha = 0;
			// Int division makes (10-onesLeft)/10 zero unless onesLeft is 0; at timeLeft 7.4 the
			// scale is 0.9 + 0.4/20 = 0.92.
			currentScale = (((10-onesLeft)/10)*0.25f)+0.9f+((fineTime-(int)fineTime)/20.0f);
			fadeAlpha = currentScale;
			TimerSingle.PlayFromFrame(onesLeft);
			TimerSingle.Stop();
			adjustPosition();

		} 
		else
		if (timeLeft < 60) 
		{
			singleAlpha = 0;
			minsAlpha = 0;

			tensAlpha = 1;
			onesAlpha = 1;
			TimerOnes.PlayFromFrame(onesLeft);
			TimerOnes.Stop();
			TimerTens.PlayFromFrame(tensLeft);
			TimerTens.Stop();

			// At timeLeft 45.5 the int term is 0, so the scale is 0.65 + 0.5/20 = 0.675.
			currentScale = ((60-(int)fineTime)/60)*0.25f+0.65f+((fineTime-(int)fineTime)/20.0f);
			fadeAlpha = currentScale;
			adjustPosition();

		}
		else
		if (minsLeft > 1)
		{
			// Above a minute, the digit shows only within two seconds of a minute boundary, and
			// outside that window the alphas and scale keep their last values. fadeAlpha falls
			// from 1 to 0 over fineTime 0 to 2 and rises from 0 to 1 over 58 to 60.
			if (fineTime < 2 || fineTime > 58)
			{
				if (fineTime < 2)
				{
					fadeAlpha = (2-fineTime)/2;
					currentScale = 1 - fadeAlpha*0.1f;
				} 
				else
				{
					fadeAlpha = 1-(60-fineTime)/2;
					currentScale = 0.9f - (1-fadeAlpha)*0.1f;
				}

				singleAlpha = 1;
				minsAlpha = 1;
				tensAlpha = 0;
				onesAlpha = 0;
				if (minsLeft > 5)
				{
					// The shown minute count is capped at 5.
					minsLeft = 5;
				}
				TimerSingle.PlayFromFrame(minsLeft);
				TimerSingle.Stop();
				adjustPosition();

			}

		}
		transform.localScale = new Vector3(currentScale,currentScale,1);

		TimerTens.color =  new Color(1,1,1,tensAlpha*fadeAlpha * overallTimerAlpha*0.25f);
		TimerOnes.color =  new Color(1,1,1,onesAlpha*fadeAlpha * overallTimerAlpha*0.25f);
		TimerSingle.color =  new Color(1,1,1,singleAlpha*fadeAlpha * overallTimerAlpha*0.5f);
		MinutesLeft.color =  new Color(1,1,1,minsAlpha*fadeAlpha * overallTimerAlpha*0.5f);



		lastFrame = onesLeft;
	}

	void adjustPosition()
	{
		timerPosition = camera.transform.position + cameraOffset;
		timerPosition.z = 1;

		// The timer moves a 3*deltaTime fraction of the remaining gap each frame, so it eases in
		// rather than snapping, with z pinned to 1.
		Vector3 newPosition = transform.position + ((timerPosition-transform.position)*Time.deltaTime*3);
		transform.position = newPosition;
	}

}
