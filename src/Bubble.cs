/*
 * Runs one bubble from start to finish. On start it registers with the game manager and begins its
 * float animation after a random delay. It ends in one of two ways: it pops, or it shrinks away at
 * the end point. Other objects' triggers call Pop and ReachedEnd, and each path reports back to
 * the game manager, which counts the outcomes to decide when the level ends.
 */
using System.Collections;
using UnityEngine;

public class Bubble : MonoBehaviour
{
    [SerializeField] private SpriteRenderer[] sprite;
    [SerializeField] private ParticleSystem particle;
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private Collider2D col;
    [SerializeField] private Animator anim;
    [SerializeField] private float endDuration;


    // Start is called before the first frame update
    void Start()
    {
        if(GameManager.instance)
        {
            GameManager.instance.SetBubbleCount();
        }
        // The random delay of 0 to 2.2 seconds starts each bubble's float animation out of step
        // with the others.
        Invoke(nameof(AnimateFloat), Random.Range(0.0f, 2.2f));
    }

    void AnimateFloat()
    {
        anim.enabled = true;
    }
    void Update()
    {
        
    }

    public void Pop()
    {
        // Both sprite slots are hidden, so the array needs at least two entries.
        sprite[0].enabled = false;
        sprite[1].enabled = false;
        particle.Play();
        col.enabled = false;
        rb.linearVelocity = Vector2.zero;
        SoundManager.instance.PlayAudio(Sfx.bubblePops);

        GameManager.instance.SetBubblePop();
    }

    public void ReachedEnd()
    {
        col.enabled = false;
        anim.enabled = false;
        SoundManager.instance.PlayAudio(Sfx.endpoint);
        StartCoroutine(Lerp());
    }

    /// <summary>
    /// Shrinks the scale linearly from its current size to zero over endDuration seconds; with
    /// endDuration 0.5, a frame at 0.25 s gives half scale. The scale is forced to exactly zero at
    /// the end because the last lerp step stops short of it.
    /// </summary>
    IEnumerator Lerp()
    {
        float timeElapsed = 0;
        Vector3 startValue = transform.localScale;
        while (timeElapsed < endDuration)
        {
            transform.localScale = Vector3.Lerp(startValue, Vector3.zero, timeElapsed / endDuration);
            timeElapsed += Time.deltaTime;
            yield return null;
        }
        GameManager.instance.BubbleCollected();
        SoundManager.instance.PlayAudio(Sfx.bubbleCollected);
        transform.localScale = Vector3.zero;
    }
}
