/*
 * Spins its object about its local z axis at 100 degrees per second in the negative direction,
 * independent of frame rate.
 */
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
    class Rotater : MonoBehaviour
    {
        private void Update()
        {
            transform.Rotate(0, 0, Time.deltaTime * -100f);
        }
    }
}
