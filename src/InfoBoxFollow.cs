/*
 * Each frame, moves this UI rectangle to the screen point of a world target, shifted by a fixed
 * pixel offset.
 */
using UnityEngine;

public class InfoBoxFollow : MonoBehaviour
{
    [SerializeField]
    private Transform targetPos;
    [SerializeField]
    private Vector2 positionOffset;

    private Camera cam;
    private RectTransform rect;

    void Start()
    {
        cam = Camera.main;
        rect = GetComponent<RectTransform>();
    }

    void Update()
    {
        rect.position = cam.WorldToScreenPoint(targetPos.position) + (Vector3)positionOffset;
    }
}
