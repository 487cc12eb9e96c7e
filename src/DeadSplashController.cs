using System;
using com.jalnevo.framework;
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
    /// <summary>
    /// Leaves a splash where a player or zombie died. Splashes are local decoration, so every
    /// client makes its own and nothing goes over the network.
    /// </summary>
    class DeadSplashController : MonoBehaviour, ISubscriber
    {
        public GameObject DeadSplashPrefab;

        private void Awake()
        {
            GameManager.Instance.SetController(this);
        }

        public void Notify(object sender, GameEvents gameEvent, EventArgs eventArg)
        {
            switch (gameEvent)
            {
                case GameEvents.PlayerDeadForSplash:
                    // The prefab's own rotation is kept so a sprite laid on the ground stays flat.
                    Instantiate(DeadSplashPrefab, (eventArg as Vector3EventArg).Vector3Arg, DeadSplashPrefab.transform.rotation);
                    break;
                default:
                    break;
            }
        }
    }
}
