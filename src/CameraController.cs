using System;
using com.jalnevo.framework;
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
    /// <summary>
    /// Keeps the camera above the local player. Only x and z follow, so the camera keeps the
    /// height the scene gives it.
    /// </summary>
    class CameraController : MonoBehaviour, ISubscriber
    {
        private void Awake()
        {
            GameManager.Instance.SetController(this);
        }

        public void Notify(object sender, GameEvents gameEvent, EventArgs eventArg)
        {
            switch (gameEvent)
            {
                case GameEvents.CameraFirstSetPosition:
                case GameEvents.PlayerBufferedPositionChanged:
                    Vector3 target = (eventArg as Vector3EventArg).Vector3Arg;
                    transform.position = new Vector3(target.x, transform.position.y, target.z);
                    break;
                default:
                    break;
            }
        }
    }
}
