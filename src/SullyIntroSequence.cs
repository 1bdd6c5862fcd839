/*
 * Holds the intro's music and two radio clips. PlayRadio plays the first clip at once for squawk
 * 0, and plays the second clip 2.5 seconds later for any other value.
 */
using UnityEngine;
using DG.Tweening;

public class SullyIntroSequence : MonoBehaviour
{
    public SoundClip introMusic;
    public SoundClip radioSquawk1;
    public SoundClip radioSquawk2;

    void Start()
    {
    }

    void Update()
    {
    }

    public void PlayRadio(int squawk)
    {
        if (squawk == 0)
        {
            radioSquawk1.Play();
        }
        else
        {
            // Any value other than 0, including a negative one, takes this delayed path.
            DOVirtual.DelayedCall(2.5f, () => { radioSquawk2.Play(); });
        }
    }
}
