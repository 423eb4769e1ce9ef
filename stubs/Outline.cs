// Stand-in for the cakeslice outline effect: it keeps whether the outline is hidden; nothing is
// drawn.
using UnityEngine;

namespace cakeslice
{
    public class Outline : MonoBehaviour
    {
        public bool eraseRenderer;
    }
}
