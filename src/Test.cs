/*
 * Creates a networked "TestObject" at the origin on Start, and leaves the Photon room when Click
 * is called.
 */
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
    class Test : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            PhotonNetwork.Instantiate("TestObject", Vector3.zero, Quaternion.identity, 0);
        }

        public void Click()
        {
            PhotonNetwork.LeaveRoom();
        }
    }
}
