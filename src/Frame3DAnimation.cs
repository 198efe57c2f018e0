/*
 * Plays a flip-book animation by keeping one child active at a time among the children whose names
 * start with "frame", ignoring case. Awake counts those children into NumFrames, calls Reset, and
 * starts playback when PlayOnAwake is set. Update then advances CurrentFrame each time Interval
 * seconds build up, looping back to 0 or bouncing between the ends when PingPong is set, and
 * activates only the matching child.
 */
using UnityEngine;

public class Frame3DAnimation : MonoBehaviour {

    public bool PingPong;
    public bool RandomStartFrame;
    public bool IsPlaying;

    public float Interval = 0.1f;
    public bool PlayOnAwake = true;

    public int CurrentFrame;
    public int NumFrames;

    private float currentFrameTime = 0f;


    private int dir = 1;

    private void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name.ToLower().StartsWith("frame"))
            {
                NumFrames += 1;
            }
        }

        Reset();

        if (PlayOnAwake)
        {
            Play();
        }
    }

    private void Update()
    {
        if (NumFrames <= 0 || !IsPlaying)
        {
            return;
        }

        currentFrameTime += Time.deltaTime;

        if (currentFrameTime >= Interval)
        {
            // Leftover time past Interval is dropped, so at most one frame advances per Update.
            currentFrameTime = 0f;

            CurrentFrame += dir;

            // With 3 frames, PingPong and a start at 0, the frames shown run 1, 2, 2, 1, 0, 0, 1.
            if (dir == 1 && CurrentFrame == NumFrames)
            {
                if (PingPong)
                {
                    CurrentFrame -= 1;
                    dir = -1;
                }
                else
                {
                    CurrentFrame = 0;
                }
            }
            else if (dir == -1 && CurrentFrame < 0)
            {
                // Below 0 it steps back to frame 0 and turns around, so frame 0 is also shown
                // twice at the bottom.
                CurrentFrame = 0;
                dir = 1;
            }

            // j counts only the frame children, so CurrentFrame indexes them in child order and
            // other children are left alone. Until the first step, this code toggles no child.
            int j = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).name.ToLower().StartsWith("frame"))
                {
                    transform.GetChild(i).gameObject.SetActive(false);

                    if (CurrentFrame == j)
                    {
                        transform.GetChild(i).gameObject.SetActive(true);
                    }

                    j++;
                }
            }
        }
    }

    public void Play()
    {
        IsPlaying = true;
    }

    public void Pause()
    {
        IsPlaying = false;
    }

    public void Reset()
    {
        IsPlaying = false;

        if (RandomStartFrame)
        {
            // The int Random.Range excludes its upper bound, so any frame can be picked.
            CurrentFrame = Random.Range(0, NumFrames);
        }
        else
        {
            CurrentFrame = 0;
        }
        currentFrameTime = 0f;
    }

    public void ResetMesh()
    {
        Debug.Log("resetMesh");
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name.ToLower().StartsWith("frame"))
            {
                transform.GetChild(i).GetComponent<MeshRenderer>().enabled = true;
            }
        }
    }
}
