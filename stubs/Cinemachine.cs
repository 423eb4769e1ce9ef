// Stand-in for Cinemachine's confiner: it keeps the shape that bounds the camera; no camera
// moves here.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineConfiner : MonoBehaviour
    {
        public Collider2D m_BoundingShape2D;
    }
}
