/*
 * Steps a SpriteRenderer through frames at framesPerSecond. At the end of each pass it loops,
 * holds the last frame or reshuffles the order. OnEnable gets the renderer and starts playback.
 * Update advances at most one frame each time the accumulated timer passes the delay. Play, Stop,
 * GoToFrame, NextFrame and Empty let other code drive it, and currentValue reads 1 after Play and
 * 0 after Stop.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SpriteSwapAnimator : ValueBehaviour
{

    public bool playing = true;

    [HideWhenTrue("playing")]
    public bool setFirstFrameOnEnable = true;

    public int framesPerSecond = 2;
    public bool loop = true;

    [HideWhenFalse("loop")]
    public bool randomTimeBetweenLoop;
    [HideWhenFalse("randomTimeBetweenLoop")]
    public float maxTimeBetweenLoop = 2;

    public bool randomTimeOffset = true;

    [FormerlySerializedAs("randomOrder")]
    public bool randomFrameOrder;

    [HideWhenFalse("randomFrameOrder")]
    public bool randomlyFlipX;

    public Sprite[] frames;

    private float delay = 0.16f;

    private SpriteRenderer spriteRenderer;

    private int currentFrame = 0;
    private float timer = 0;


    public bool emptySpriteOnStop;

    void OnEnable()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        if (randomFrameOrder)
            ShuffleSprites();

        if (playing)
            Play();

        // This runs after Play zeroes the timer, so the first frame change comes up to one frame
        // interval early.
        if (randomTimeOffset)
            timer = Random.value * (1f/framesPerSecond);

        if (!playing && setFirstFrameOnEnable) spriteRenderer.sprite = frames[currentFrame]; //Edited 4/5/15 to get around Unity's lack of order for OnEnable calls and disabling itself

       
    }

    public void Stop()
    {
        playing = false;
        currentValue = 0;
        if (emptySpriteOnStop)
        {
            spriteRenderer.sprite = null;
        }
    }

    public void ResetToFirstFrame()
    {
        spriteRenderer.sprite = frames[0];
    }

    public void Play()
    {
        if (frames == null || frames.Length == 0)
        {
            Debug.Log("Empty spritesheet animator here!", gameObject);
            enabled = false;
            return;
        }
        
        // At 2 frames per second the delay is 0.5 seconds; with framesPerSecond at 0 the delay is
        // infinite and Update never advances.
        delay = 1f / framesPerSecond;
        timer = 0;
        currentFrame = 0;
        currentValue = 1f;
        playing = true;
        spriteRenderer.sprite = frames[currentFrame];
    }

    public void GoToFrame(int frame)
    {
        if (frame >= frames.Length || frame < 0)
        {
            Debug.LogError("Can't set the frame to an index that's higher than the max!", gameObject);
            return;
        }
        currentFrame = frame;
        spriteRenderer.sprite = frames[currentFrame];
    }

    public void NextFrame()
    {
        currentFrame++;
        if (currentFrame >= frames.Length)
        {
            currentFrame = 0;
            // Without looping, the index returns to 0 but the shown sprite is left unchanged.
            if (!loop) return;


            //Randomize the order of sprites 
            if (randomFrameOrder)
            {
                ShuffleSprites();
            }
        }

        spriteRenderer.sprite = frames[currentFrame];
    }

    void ShuffleSprites()
    {
        // In-place Fisher-Yates shuffle, repeated until the new first sprite differs from the old
        // last one so no sprite shows twice across the wrap; a single frame runs it once.
        Sprite lastSprite = frames[frames.Length - 1];
        do
        {
            for (int t = 0; t < frames.Length; t++)
            {

                int r = Random.Range(t, frames.Length);
                Sprite tmp = frames[r];
                frames[r] = frames[t];
                frames[t] = tmp;
            }
            //Make sure we don't repeat on the start of the frame
        } while (frames.Length > 1 && frames[0] == lastSprite);

    }

   
    void Update()
    {
        if (playing == false) return;

        if (timer < delay)
        {
            timer += Time.deltaTime;
        }
        else if (timer >= delay)
        {
            // Subtracting instead of zeroing carries the leftover time, so delay 0.5 and timer
            // 0.55 leave 0.05.
            timer -= delay;

            currentFrame++;
            if (currentFrame >= frames.Length)
            {
                if (loop)
                {
                    currentFrame = 0;

                    if (randomTimeBetweenLoop)
                    {
                        // A negative timer holds the first frame for up to maxTimeBetweenLoop
                        // extra seconds.
                        timer -= Random.value * maxTimeBetweenLoop;
                    }
                }
                else
                {
                    currentFrame = frames.Length - 1;//Go back down a frame
                    playing = false;
                }

                if (randomFrameOrder)
                {
                    // This also runs when not looping, after the index is held on the last slot,
                    // so the final frame shown comes from the reshuffled order.
                    ShuffleSprites();
                }
            }

            spriteRenderer.sprite = frames[currentFrame];

            if (randomlyFlipX)
            {
                spriteRenderer.flipX = Random.value > 0.5f ? true : false;
            }
         


        }
    }

    public void Empty()
    {
        Stop();
        spriteRenderer.sprite = null;
    }


    void Reset()
    {
        // Editor reset seeds frames with the sprite already on this renderer.
        frames = new Sprite[] { GetComponent<SpriteRenderer>().sprite };
    }

}
