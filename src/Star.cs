/*
 * Runs a collectible star. It registers with the game manager on start and shows its outline after
 * a random delay. When a bubble touches it, it hides itself, plays its effects and reports the
 * collection.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
    [SerializeField] private ParticleSystem particles;
    [SerializeField] private ParticleSystem trail;
    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private Collider2D col;
    [SerializeField] private GameObject outline;
    // Start is called before the first frame update
    void Start()
    {
        // The random delay of 0 to 2.2 seconds starts each star's outline out of step with the
        // others.
        Invoke(nameof(AnimateOutline), Random.Range(0.0f, 2.2f));
        if (GameManager.instance)
        {
            GameManager.instance.SetStarCount();
        }
    }

    void AnimateOutline()
    {
        outline.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Bubbles"))
        {
            Burst();
        }
    }

    void Burst()
    {
        GameManager.instance.StarsCollected();
        outline.SetActive(false);
        // Disabling the collider stops further triggers, so each star counts once.
        sprite.enabled = col.enabled = false;
        particles.Play();
        trail.Stop();
        SoundManager.instance.PlayAudio(Sfx.starCollected);
    }
}
