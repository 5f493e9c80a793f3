/*
 * Moves a platform back and forth on both axes every frame. Update copies the transform position
 * into the shared position field, lrMovement adjusts x, udMovement adjusts y, and the result is
 * written back once. Each axis keeps its own leg counter and flips direction when a leg is done,
 * so the two motions run independently of each other.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public float lrDistTravelled;
    public float lrDistMax;
    public float lrSpeed;
    public float udDistTravelled;
    public float udDistMax;
    public float udSpeed;
    public bool movingLeft;
    public bool movingUp;
    public Vector3 position;

    private void Start()
    {
    }

    private void Update()
    {
        this.position = base.transform.position;
        this.lrMovement();
        this.udMovement();
        base.transform.position = this.position;
    }

    /// <summary>
    /// While movingLeft is true x increases, otherwise it decreases. A leg can overshoot its end:
    /// with lrDistMax 50, lrSpeed 100 and a 0.02 s frame, a count of 49 becomes 51. On the next
    /// frame the method only resets the counter and flips direction, without moving the platform.
    /// </summary>
    private void lrMovement()
    {
        if (this.movingLeft)
        {
            if (this.lrDistTravelled < this.lrDistMax)
            {
                this.lrDistTravelled += this.lrSpeed * Time.deltaTime;
                this.position.x += this.lrSpeed * Time.deltaTime;
            }
            else
            {
                this.lrDistTravelled = 0f;
                this.movingLeft = false;
            }
        }
        else if (this.lrDistTravelled < this.lrDistMax)
        {
            this.lrDistTravelled += this.lrSpeed * Time.deltaTime;
            this.position.x -= this.lrSpeed * Time.deltaTime;
        }
        else
        {
            this.lrDistTravelled = 0f;
            this.movingLeft = true;
        }
    }

    private void udMovement()
    {
        if (this.movingUp)
        {
            if (this.udDistTravelled < this.udDistMax)
            {
                this.udDistTravelled += this.udSpeed * Time.deltaTime;
                this.position.y += this.udSpeed * Time.deltaTime;
            }
            else
            {
                this.udDistTravelled = 0f;
                this.movingUp = false;
            }
        }
        else if (this.udDistTravelled < this.udDistMax)
        {
            this.udDistTravelled += this.udSpeed * Time.deltaTime;
            this.position.y -= this.udSpeed * Time.deltaTime;
        }
        else
        {
            this.udDistTravelled = 0f;
            this.movingUp = true;
        }
    }
}
