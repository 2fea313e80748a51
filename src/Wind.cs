using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The space wind the player draws with the mouse; it pushes the bubbles that enter it along its path.
/// </summary>
public class Wind : MonoBehaviour
{
    public static Wind instance;
    [SerializeField] private float force;
    private LineRenderer line;
    private EdgeCollider2D edge;
    private List<Vector2> points = new List<Vector2>();
    private List<Rigidbody2D> rbList = new List<Rigidbody2D>();
    private bool drawing;

    private void Awake()
    {
        instance = this;
        line = GetComponent<LineRenderer>();
        edge = GetComponent<EdgeCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only one wind: a new one can be drawn once the old one is removed.
        if (Input.GetMouseButtonDown(0) && points.Count == 0)
            drawing = true;
        if (Input.GetMouseButtonUp(0))
            drawing = false;

        if (drawing)
        {
            Vector2 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (points.Count == 0 || points[points.Count - 1] != mouse)
            {
                points.Add(mouse);
                line.positionCount = points.Count;
                line.SetPosition(points.Count - 1, mouse);
                edge.points = points.ToArray();
            }
        }

        if (Input.GetMouseButtonDown(1))
        {
            points.Clear();
            rbList.Clear();
            line.positionCount = 0;
            edge.points = points.ToArray();
        }
    }

    private void FixedUpdate()
    {
        for (int i = 0; i < rbList.Count; i++)
        {
            // Velocity is set each physics step rather than accumulated as force.
            rbList[i].linearVelocity = NearestDirection(rbList[i].transform.position) * force * Time.deltaTime;
        }
    }

    /// <summary>
    /// The direction of the wind segment nearest to pos.
    /// </summary>
    Vector2 NearestDirection(Vector2 pos)
    {
        Vector2 dir = Vector2.zero;
        float nearest = float.MaxValue;
        for (int i = 1; i < points.Count; i++)
        {
            Vector2 segment = points[i] - points[i - 1];
            float t = Mathf.Clamp01(Vector2.Dot(pos - points[i - 1], segment) / segment.sqrMagnitude);
            float distance = Vector2.Distance(points[i - 1] + segment * t, pos);
            if (distance < nearest)
            {
                nearest = distance;
                dir = segment.normalized;
            }
        }
        return dir;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Bubbles"))
        {
            Rigidbody2D rb = collision.GetComponent<Rigidbody2D>();
            if (!rbList.Contains(rb))
                rbList.Add(rb);
            SoundManager.instance.PlayAudio(Sfx.bubbleMoves);
        }
    }

    public void RemoveBubble(Rigidbody2D rb)
    {
        rbList.Remove(rb);
    }
}
