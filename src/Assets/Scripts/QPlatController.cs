/*
 * Makes an object fall after a delay: dropTimer counts seconds up to dropTimerMax, then the object
 * moves down 500 units per second each frame, and it destroys itself on touching anything not
 * tagged Player.
 */
using System;
using UnityEngine;

public class QPlatController : MonoBehaviour
{
    public float dropTimer;
    public float dropTimerMax;
    private Vector3 position;

    private void Start()
    {
    }

    private void Update()
    {
        if (this.dropTimer < this.dropTimerMax)
        {
            this.dropTimer += 1f * Time.deltaTime;
        }
        if (this.dropTimer >= this.dropTimerMax)
        {
            this.position = base.transform.position;
            this.position.y -= 500f * Time.deltaTime;
            base.transform.position = this.position;
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (!col.transform.tag.Equals("Player"))
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
}
