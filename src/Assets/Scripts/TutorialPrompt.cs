/*
 * Shows a tutorial sprite that bobs and weaves around its start point and fades with the Character
 * object's distance from it. Each frame, checkVisible lets an appear trigger turn it on, and a
 * disappear trigger checked afterwards turns it off. A firstPrompt skips that check and starts
 * hidden, so it shows only when the public visible field is set.
 */
using UnityEngine;

public class TutorialPrompt : MonoBehaviour
{
	
	Vector3			realPosition;
	Vector3			startPosition;
	Vector3			bobPosition;
	Vector3			weavePosition;
	GameObject		scObject;
	tk2dSprite		sprite;
	float			bobAngle;
	/// <summary>
	/// -1 marks the random motion values as not yet chosen, so setupBobAndWeave draws them only
	/// once.
	/// </summary>
	float			bobSpeed = -1;
	float			bobAmplitude;
	float			weaveAngle;
	float			weaveSpeed;
	float			weaveAmplitude;

	public bool		firstPrompt;
	public bool		visible;
	public bool		bob = true;

	public int		appearOnTask = -1;
	public int		appearOnSCX = -1;
	public int		appearOnSCY = -1;

	public int		disappearOnTask = -1;
	public int		disappearOnSCX = -1;
	public int		disappearOnSCY = -1;

	// Use this for initialization
	void Start ()
	{
		sprite = gameObject.GetComponent<tk2dSprite>();
		startPosition = transform.position;
		realPosition = transform.position;

		scObject = GameObject.Find("Character");
		setupBobAndWeave(true);

		if (firstPrompt)
		{
			visible = false;
			sprite.color = Color.clear;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!firstPrompt)
		{
			checkVisible();
		}

		if (visible)
		{
			colorShift();
			bobAndWeave();
		}
		else
		{
			sprite.color = Color.clear;
		}
	}

	void checkVisible()
	{
		// With no appear trigger the prompt always shows; otherwise only a disappear trigger below
		// can clear visible once it is set.
		if (appearOnSCX == -1 && appearOnSCY == -1 && appearOnTask == -1)
		{
			visible = true;
		}
		else
		{
			if (appearOnSCX !=-1 && appearOnSCX < scObject.transform.position.x)
			{
				visible = true;
			}
			else if (appearOnSCY !=-1 && appearOnSCY < scObject.transform.position.y)
			{
				visible = true;
			}
			else if (appearOnTask != -1 && appearOnTask < globals.taskArray.Length && globals.taskArray[appearOnTask])
			{
				visible = true;
			}
		}

		if (disappearOnSCX !=-1 && disappearOnSCX < scObject.transform.position.x)
		{
			visible = false;
		}
		else if (disappearOnSCY !=-1 && disappearOnSCY < scObject.transform.position.y)
		{
			visible = false;
		}
		else if (disappearOnTask != -1 && disappearOnTask < globals.taskArray.Length && globals.taskArray[disappearOnTask])
		{
			visible = false;
		}
	}

	void colorShift()
	{
		float kuadrantX = 256;
		float kuadrantY = 256;
		float fadeDistanceX = 0;
		float fadeDistanceY = 0;
		Vector3 diff = (scObject.transform.position - startPosition);
		float distX = Mathf.Abs(diff.x);
		float distY = Mathf.Abs(diff.y);
		// Alpha on each axis is 1 within 256 units, falls linearly to 0 at 512 and stays 0 beyond
		// that. For example, distX 384 and distY 100 give 0.5 * 1 = 0.5.
		if (distX < kuadrantX)
		{
			fadeDistanceX = 1;
		} else
		if (distX < kuadrantX*2)
		{
			fadeDistanceX = 1-((distX-kuadrantX)/kuadrantX);
		}
		if (distY < kuadrantY)
		{
			fadeDistanceY = 1;
		} else
		if (distY < kuadrantY*2)
		{
			fadeDistanceY = 1-((distY-kuadrantY)/kuadrantY);
		}

		sprite.color = new Color(1,1,1,fadeDistanceX*fadeDistanceY);
	}

	void setupBobAndWeave(bool bobber)
	{
		if (bobSpeed < 0)
		{
			bobAngle = 0;
			// Int Random.Range excludes its upper bound, so speeds are 1 to 4, bob amplitude 5 to
			// 9 and weave amplitude 3 to 5.
			bobSpeed = Random.Range(1,5);
			bobAmplitude = Random.Range(5,10);
			weaveAngle = 0;
			weaveSpeed = Random.Range(1,5);
			weaveAmplitude = Random.Range(3,6);
		}
		bob = bobber;
	}

	void bobAndWeave()
	{
		bobAngle += bobSpeed * Time.deltaTime;
		weaveAngle += weaveSpeed * Time.deltaTime;
		bobPosition = new Vector3((weaveAmplitude * Mathf.Sin(weaveAngle)), (bobAmplitude * Mathf.Sin(bobAngle)), 0);
		// The offset is applied to realPosition, captured in Start, so any other movement of the
		// transform is overwritten each frame.
		transform.position = realPosition + bobPosition;
	}
}
