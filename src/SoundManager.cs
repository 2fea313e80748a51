/*
 * Plays one-shot sound effects through a single AudioSource, picking the clip by Sfx value; other
 * scripts reach it through the static instance set in Awake.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    [SerializeField] private AudioClip bubblePops, bubbleMoves, bubbleCollected, spikeball, starCollected, endPoint;
    AudioSource source;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each enum case maps to one serialized clip, and PlayOneShot lets clips overlap on the same
    /// source. A value with no case plays nothing.
    /// </summary>
    public void PlayAudio(Sfx sfx)
    {
        switch (sfx)
        {
            case Sfx.bubblePops:
                source.PlayOneShot(bubblePops);
                break;
            case Sfx.bubbleMoves:
                source.PlayOneShot(bubbleMoves);
                break;
            case Sfx.bubbleCollected:
                source.PlayOneShot(bubbleCollected);
                break;
            case Sfx.spikeBall:
                source.PlayOneShot(spikeball);
                break;
            case Sfx.starCollected:
                source.PlayOneShot(starCollected);
                break;
            case Sfx.endpoint:
                source.PlayOneShot(endPoint);
                break;
        }
    }
}
