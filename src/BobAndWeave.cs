/*
 * Adds a sine-based floating motion on top of wherever the object is placed. Each frame it removes
 * last frame's offset, advances two angles and adds a fresh offset, so the offset never builds up
 * into drift.
 */
using System;
using UnityEngine;

public class BobAndWeave : MonoBehaviour
{
    public float bobSpeed;
    public bool bob;
    public float bobAngle;
    public float bobAmplitude;
    public float weaveSpeed;
    public float weaveAngle;
    public float weaveAmplitude;
    public Vector3 lastBobPosition;
    public Vector3 lastTransformPosition;
    public bool spin;

    public BobAndWeave()
    {
        this.bobSpeed = -1f;
        this.bob = true;
    }

    private void Start()
    {
        this.lastTransformPosition = base.transform.position;
        this.lastBobPosition = Vector3.zero;
        // A negative bobSpeed marks the values as unset and picks random ones: bob speed 1 to 4,
        // bob amplitude 5 to 29, weave speed 0.04 to 1.96 and weave amplitude 25 to 99.
        if (this.bobSpeed < 0f)
        {
            this.bobAngle = 0f;
            this.bobSpeed = (float)UnityEngine.Random.Range(1, 5);
            this.bobAmplitude = (float)UnityEngine.Random.Range(5, 30);
            this.weaveAngle = 0f;
            this.weaveSpeed = (float)UnityEngine.Random.Range(1, 50) / 25f;
            this.weaveAmplitude = (float)UnityEngine.Random.Range(25, 100);
        }
    }

    private void Update()
    {
        if (this.bob)
        {
            // Runs only while the object sits within its last offset (plus 0.01) of its recorded
            // base. If something moves it farther, bobbing stops, because the base is updated only
            // inside this branch.
            if ((base.transform.position - this.lastTransformPosition).magnitude < this.lastBobPosition.magnitude + 0.01f)
            {
                base.transform.position -= this.lastBobPosition;
                this.lastTransformPosition = base.transform.position;
                this.bobAngle += this.bobSpeed * Time.deltaTime;
                this.weaveAngle += this.weaveSpeed * Time.deltaTime;
                if (this.spin)
                {
                    // With spin, the weave becomes a rotation of up to weaveAmplitude degrees
                    // about z, and the offset is vertical only.
                    base.transform.localRotation = Quaternion.AngleAxis(this.weaveAmplitude * Mathf.Sin(this.weaveAngle), Vector3.forward);
                    this.lastBobPosition = new Vector3(0f, this.bobAmplitude * Mathf.Sin(this.bobAngle), 0f);
                }
                else
                {
                    this.lastBobPosition = new Vector3(this.weaveAmplitude * Mathf.Sin(this.weaveAngle), this.bobAmplitude * Mathf.Sin(this.bobAngle), 0f);
                }
                base.transform.position += this.lastBobPosition;
            }
        }
    }
}
