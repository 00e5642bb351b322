/*
 * Jitters the local position randomly around its starting point at a fixed rate. currentValue
 * scales the jitter, and SetShakeIntensity sets it.
 */
using UnityEngine;
using MiniatureTools;

public class Shaker : ValueBehaviour
{
    public Vector2 shakeIntensity = new Vector2(0.01f, 0.01f);
    public int framesPerSecond = 15;
    Vector3 startPosition;
    float spf = 0.16f;
    float timer;
    void Start()
    {
        startPosition = transform.localPosition;
        // At 15 frames per second, this gives one new offset about every 0.067 seconds.
        spf = 1 / (float)framesPerSecond;
        currentValue = 1;
		// A random starting phase keeps several shakers from jumping on the same frame.
		timer += Random.value * spf;
    }
    void Update()
    {
        if (timer < spf)
        {
            timer += Time.deltaTime;
        }
        else if (timer >= spf)
        {
            timer -= spf;
            // Each axis is offset uniformly between -intensity/2 and +intensity/2, multiplied by
            // currentValue.
            transform.localPosition = startPosition - (Vector3)shakeIntensity * 0.5f * currentValue + new Vector3(Random.value * shakeIntensity.x * currentValue, Random.value * shakeIntensity.y * currentValue, 0);
        }
    }
    public void SetShakeIntensity(float val)
    {
        currentValue = val;
    }
}
