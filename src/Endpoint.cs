/*
 * Pulls bubbles that enter its trigger into a swirl around its position. On entry a bubble is
 * removed from the wind, stored in paired rigidbody and transform lists, and told it has reached
 * the end. Every physics step then sets the velocity of each stored bubble.
 */
using System.Collections.Generic;
using UnityEngine;

public class Endpoint : MonoBehaviour
{
    [SerializeField] private float pullForce;
    private Vector3 dir;
    private Vector3 myPos;
    private List<Rigidbody2D> rbList = new List<Rigidbody2D>();
    private List<Transform> transList = new List<Transform>();
    private Vector3 normalDir = Vector2.one;

    // Start is called before the first frame update
    void Start()
    {
        myPos = transform.position;
    }

    private void FixedUpdate()
    {
        Pull();
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Velocity is half the inward unit direction plus its perpendicular (x = dir.y, y = -dir.x),
    /// so bubbles circle while closing in. For a bubble straight below, dir is (0,1), the
    /// perpendicular is (1,0), and the velocity is (1,0.5) times pullForce times deltaTime.
    /// </summary>
    void Pull()
    {
        for (int i = 0; i < rbList.Count; i++)
        {
            dir = (myPos - transList[i].position).normalized;
            normalDir.x = dir.y;
            normalDir.y = -dir.x;
            dir *= 0.5f;
            rbList[i].linearVelocity = (dir + normalDir) * pullForce * Time.deltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Bubbles"))
        {
            Rigidbody2D rb = collision.GetComponent<Rigidbody2D>();
            Wind.instance.RemoveBubble(rb);
            // Both lists are appended together, so index i names the same bubble in each.
            rbList.Add(rb);
            transList.Add(collision.transform);
            collision.GetComponent<Bubble>().ReachedEnd();
        }
    }
}
