/*
 * Patrols a 2D object between two limits fixed in Start from its starting position, along x or y
 * depending on horizontalPatrol. Each Update calls Move, which steps by moveSpeed per second in
 * moveDirection and calls Turn on reaching a limit. Trigger contacts also call Turn, rate-limited
 * by timeout.
 */
using UnityEngine;

public class TreadRobot : MonoBehaviour
{
    [Tooltip("For vertical, right is up.")]
    [SerializeField]
    private float rightPatrolDistance;
    [Tooltip("For vertical, left is down.")]
    [SerializeField]
    private float leftPatrolDistance;

    [SerializeField]
    private bool horizontalPatrol = true;
    [SerializeField]
    private float moveSpeed;
    
    /// <summary>
    /// Absolute coordinates on the patrol axis, fixed once in Start. For example, a start x of 3
    /// with distances 5 and 2 gives limits of 8 and 1.
    /// </summary>
    private float rightPatrolBoundary;
    private float leftPatrolBoundary;
    private int moveDirection = 1;
    /// <summary>
    /// Earliest Time.time at which a trigger may turn the robot again. Because it starts at 0, the
    /// first contact always turns it.
    /// </summary>
    private float timeout;
    
    private void Start()
    {
        if (horizontalPatrol)
        {
            rightPatrolBoundary = transform.position.x + rightPatrolDistance;
            leftPatrolBoundary = transform.position.x - leftPatrolDistance;
        }
        else
        {
            rightPatrolBoundary = transform.position.y + rightPatrolDistance;
            leftPatrolBoundary = transform.position.y - leftPatrolDistance;
        }
    }

    private void Update()
    {
        Move();
    }

    private void Move()
    {
        if (horizontalPatrol)
        {
            if (moveDirection == 1)
            {
                if (transform.position.x >= rightPatrolBoundary)
                {
                    // After turning, the step already goes the new way, so the object heads back
                    // toward the range on the same frame.
                    Turn();
                    transform.Translate(-moveSpeed * Time.deltaTime, 0, 0);
                }
                else
                    transform.Translate(moveSpeed * Time.deltaTime, 0, 0);
            }
            else
            {
                if (transform.position.x <= leftPatrolBoundary)
                {
                    Turn();
                    transform.Translate(moveSpeed * Time.deltaTime, 0, 0);
                }
                else
                    transform.Translate(-moveSpeed * Time.deltaTime, 0, 0);
            }
        }
        else
        {
            if (moveDirection == 1)
            {
                if (transform.position.y >= rightPatrolBoundary)
                {
                    Turn();
                    transform.Translate(-moveSpeed * Time.deltaTime, 0, 0);
                }
                else
                    transform.Translate(moveSpeed * Time.deltaTime, 0, 0);
            }
            else
            {
                if (transform.position.y <= leftPatrolBoundary)
                {
                    Turn();
                    transform.Translate(moveSpeed * Time.deltaTime, 0, 0);
                }
                else
                    transform.Translate(-moveSpeed * Time.deltaTime, 0, 0);
            }
        }
    }

    private void Turn()
    {
        Vector3 scale = transform.localScale;
        // Negating the x scale mirrors the object, so its facing tracks moveDirection. The two are
        // flipped together, so they stay in step.
        scale.x *= -1;
        transform.localScale = scale;

        moveDirection *= -1;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        if (horizontalPatrol)
        {
            // Markers are offset from the current position, not from the stored boundaries, so
            // during play they move with the robot. Each marker is a 4-unit line across the patrol
            // axis.
            Gizmos.DrawLine(transform.position + new Vector3(rightPatrolDistance, 2), transform.position + new Vector3(rightPatrolDistance, -2));
            Gizmos.DrawLine(transform.position + new Vector3(-leftPatrolDistance, 2), transform.position + new Vector3(-leftPatrolDistance, -2));
        }
        else
        {
            Gizmos.DrawLine(transform.position + new Vector3(2, rightPatrolDistance), transform.position + new Vector3(-2, rightPatrolDistance));
            Gizmos.DrawLine(transform.position + new Vector3(2, -leftPatrolDistance), transform.position + new Vector3(-2, -leftPatrolDistance));
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Time.time >= timeout)
        {
            Turn();
            // The 0.3-second lockout keeps repeated contacts from turning the robot back and forth
            // within a few frames.
            timeout = Time.time + 0.3f;
        }
    }
}
