/*
 * Parents its object under the scene object tagged for the chosen container when it wakes. Other
 * code can call the public method to repeat this later, as RealPlayer does when it revives a
 * player.
 */
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
    class SetParent : MonoBehaviour
    {
        public enum ContainerType { PlayerContainer, ZombieContainer, BulletContainer }
        public ContainerType Container;
        private void Awake()
        {
            SetParentMethod();
        }
        public void SetParentMethod()
        {
            // Each case needs a scene object carrying that tag.
            switch (Container)
            {
                case ContainerType.PlayerContainer:
                    transform.parent = GameObject.FindGameObjectWithTag("Player Container").transform;
                    break;
                case ContainerType.ZombieContainer:
                    transform.parent = GameObject.FindGameObjectWithTag("Zombie Container").transform;
                    break;
                case ContainerType.BulletContainer:
                    transform.parent = GameObject.FindGameObjectWithTag("Bullet Container").transform;
                    break;
                default:
                    break;
            }
        }
    }
}
