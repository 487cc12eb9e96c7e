/*
 * Registers itself with GameManager in Start as a scene controller; its Notify ignores every event
 * it receives.
 */
using System;
using com.jalnevo.framework;
using UnityEngine;
using UnityEngine.UI;

namespace com.jalnevo.zombieiomadness
{
    class LauncherSceneController : MonoBehaviour, ISubscriber
    {
        void Awake()
        {
        }

        void Start()
        {
            GameManager.Instance.SetController(this);
        }

        public void Notify(object sender, GameEvents gameEvent, EventArgs eventArg)
        {
        }

        
    }
}
