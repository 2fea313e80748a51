using UnityEngine;

/// <summary>
/// A hazard that pops the first bubble touching it, then disables itself.
/// </summary>
public class SpikeBall : MonoBehaviour
{
    [SerializeField] private ParticleSystem particle;
    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private Collider2D col;
    [SerializeField] private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Bubbles"))
        {
            collision.GetComponent<Bubble>().Pop();
            particle.Play();
            // Disabling the collider makes the spike ball single-use.
            anim.enabled = col.enabled = sprite.enabled = false;
            SoundManager.instance.PlayAudio(Sfx.spikeBall);
        }
    }
}
