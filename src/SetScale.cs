/*
 * Scales its object to the play area doubled plus two, mapping the area's x and z to local x and
 * y; for example, Area.x 10 gives a width of 22.
 */
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
    class SetScale : MonoBehaviour
    {
        private void Awake()
        {
            transform.localScale = new Vector3(GameProperties.Area.x, GameProperties.Area.z, 0) * 2 + new Vector3(2, 2, 0);
        }
    }
}
