/*
 * Plays one of three spin animations on the attached tk2d sprite when the object starts, each with
 * equal chance.
 */
using UnityEngine;

public class AnticharmSpin : MonoBehaviour
{
	tk2dAnimatedSprite anim;	

	public AnticharmSpin()
	{
	}

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<tk2dAnimatedSprite>();
        // The integer overload of Range excludes 3, so randInt is 0, 1 or 2.
        int randInt = UnityEngine.Random.Range(0, 3);
        if (randInt == 0)
        {
            anim.Play("Antispin20");
        }
        else if (randInt == 1)
        {
            anim.Play("Antispin40");
        }
        else
        {
            anim.Play("Antispin");
        }
    }

	// Update is called once per frame
    void Update()
    {
    }

    void stopSpinningAndGoToPosition(Vector3 newPos)
    {
    }
}
