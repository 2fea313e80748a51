/*
 * Pops any object tagged Bubbles that touches the wall's trigger.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Bubbles"))
        {
            collision.GetComponent<Bubble>().Pop();
        }
    }
}
