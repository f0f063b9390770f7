/*
 * Holds one named sprite sequence, its timing and its frame events, and hands them to a
 * DalsadexSpriteAnimator, which runs the frames in a coroutine. SetTarget must be called before
 * Play, or Play returns false. When Play is given a follow-up animation, it plays once without
 * looping and passes that animation on to the runner.
 */
using System.Collections.Generic;
using UnityEngine;

public class DalsadexSpriteAnimation
{
    // This method is called by animation events
    public delegate void AE_Method();

    private SpriteRenderer sr;
    private Sprite[] sprites;
    private WaitForSeconds delay;
    private bool loop;
    private string name;
    private DalsadexSpriteAnimator spriteAnimator;
    private DalsadexSpriteAnimation next;
    public Dictionary<int, AE_Method> events;
    public bool valid = true;

    // Controls the execution.
    private int currentIndex;

    public DalsadexSpriteAnimation(string name, Sprite[] sprites)
    {
        this.name = name;


        // A null or empty sprite array marks the animation invalid: adding events does nothing and
        // Play returns false.
        if((this.sprites = sprites) == null || sprites.Length == 0)
        {
            valid = false;
        }
        else
        {
            // The whole sequence lasts one second at normal speed; with 10 sprites each frame
            // waits 0.1 s.
            delay = new WaitForSeconds(1f / sprites.Length);
        }
        events = new Dictionary<int, AE_Method>();
    }

    public void SetTarget(SpriteRenderer sr, DalsadexSpriteAnimator spriteAnimator)
    {
        this.sr = sr;
        this.spriteAnimator = spriteAnimator;
    }

    public void AddEvent(int index, AE_Method ae_method)
    {
        if (valid)
        {
            // Keys are zero-based sprite indexes, and Dictionary.Add throws if an index already
            // has an event.
            events.Add(index, ae_method);
        }
    }

    public void AddEndEvent(AE_Method ae_method)
    {
        if (valid)
        {
            // This uses the last sprite index, so it throws if AddEvent has already registered
            // that index.
            events.Add(sprites.Length - 1, ae_method);
        }
    }

    public void SetSpeedFactor(float f)
    {
        // The factor scales the playback rate: 10 sprites with f = 2 wait 1 / 20 = 0.05 s per
        // frame.
        delay = new WaitForSeconds(1f / (sprites.Length * f));
    }

    public bool Play()
    {
        return Play(true);
    }

    public bool Play(bool loop)
    {
        if(valid && sr != null)
        {
            this.loop = loop;

            spriteAnimator.CR_M_Play(sprites, events, loop, delay, next, sr);
            return true;
        }
        else
            return false;
        
    }

    public bool Play(DalsadexSpriteAnimation next)
    {
        this.next = next;
        return Play(false);
    }

    public string GetName()
    {
        return name;
    }

    public int GetLastIndex()
    {
        return sprites.Length - 1;
    }
}
