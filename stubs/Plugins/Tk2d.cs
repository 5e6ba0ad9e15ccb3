// Stand-in for the 2D Toolkit sprite package: only the members this game's scripts call. Not the real package.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public bool FlipX;
    public Color color = Color.white;
    public int SortingOrder;
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}

[System.Serializable]
public class tk2dSpriteAnimationFrame
{
    public string eventInfo = "";
    public bool triggerEvent;
}

[System.Serializable]
public class tk2dSpriteAnimationClip
{
    public string name;
    public tk2dSpriteAnimationFrame[] frames;
    public float fps = 30;
    public bool loop;   // false: plays once and stops on its last frame

    public tk2dSpriteAnimationFrame GetFrame(int n)
    {
        return frames[n];
    }
}

// A library of clips.
[System.Serializable]
public class tk2dSpriteAnimation
{
    public tk2dSpriteAnimationClip[] clips;

    // The first clip with that name, or null.
    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        foreach (tk2dSpriteAnimationClip clip in clips)
        {
            if (clip.name == name)
            {
                return clip;
            }
        }
        return null;
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    public tk2dSpriteAnimationClip CurrentClip;
    public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

    public bool Playing { get; private set; }

    private int frame;        // index of the frame shown
    private float clipTime;   // in frames since frame 0 of this pass through the clip
    private int starts;       // counts clip starts, so Update sees an event handler starting a clip

    // Restarts the current clip, or the library's first clip when there is none.
    public void Play()
    {
        StartClip(CurrentClip != null ? CurrentClip : Library.clips[0]);
    }

    // Starts the named clip from frame 0, unless it is the clip already playing.
    public void Play(string name)
    {
        tk2dSpriteAnimationClip clip = Library.GetClipByName(name);
        if (Playing && CurrentClip == clip)
        {
            return;
        }
        StartClip(clip);
    }

    public bool IsPlaying(string name)
    {
        return Playing && CurrentClip.name == name;
    }

    private void StartClip(tk2dSpriteAnimationClip clip)
    {
        CurrentClip = clip;
        Playing = true;
        frame = 0;
        clipTime = 0f;
        starts++;
        FrameReached(clip, 0);
    }

    private void Update()
    {
        if (!Playing)
        {
            return;
        }
        tk2dSpriteAnimationClip clip = CurrentClip;
        int start = starts;
        clipTime += Time.deltaTime * clip.fps;
        // Every frame passed this update is reached in turn, so none of their events is skipped.
        while (clipTime >= frame + 1)
        {
            if (frame == clip.frames.Length - 1)
            {
                if (!clip.loop)
                {
                    Playing = false;
                    return;
                }
                clipTime -= clip.frames.Length;
                frame = -1;
            }
            frame++;
            FrameReached(clip, frame);
            if (starts != start)
            {
                return;
            }
        }
    }

    private void FrameReached(tk2dSpriteAnimationClip clip, int index)
    {
        tk2dSpriteAnimationFrame f = clip.frames[index];
        if ((f.triggerEvent || !string.IsNullOrEmpty(f.eventInfo)) && AnimationEventTriggered != null)
        {
            AnimationEventTriggered(this, clip, index);
        }
    }
}
