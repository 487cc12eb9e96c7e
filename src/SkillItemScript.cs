/*
 * A networked skill pickup that registers with GameManager on Start. When an object tagged "Real
 * Player" touches it, every client sees the trigger, but only the master client destroys the
 * networked item, and only the client that owns the touching player tells subscribers an item was
 * gathered.
 */
using com.jalnevo.framework;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
    class SkillItemScript : MonoBehaviour, IPublisher
    {
        private PhotonView skillItemPhotonView;//To determine who owns this item

        private void Awake()
        {
            skillItemPhotonView = GetComponent<PhotonView>();
        }
        private void Start()
        {
            GameManager.Instance.RegisterSkillItem(this);
        }

        private List<ISubscriber> subscribers = new List<ISubscriber>();
        public void AddSubscriber(ISubscriber subscriber)
        {
            subscribers.Add(subscriber);
        }
        //Destroy this object and send a notification
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Real Player")
            {
                // Destruction is left to the master so the network object is removed once;
                // DestroyItem checks the master flag again.
                if (PhotonNetwork.isMasterClient)
                    DestroyItem();

                // Only the toucher's own client raises the gathered event, so it fires on one
                // client per pickup.
                if (other.gameObject.GetComponent<PhotonView>().isMine)
                {
                    foreach (ISubscriber subscriber in subscribers)
                    {
                        subscriber.Notify(this, GameEvents.SkillItemGathered, EventArgs.Empty);
                    }
                }
            }
        }
        private void DestroyItem()
        {
            if (PhotonNetwork.isMasterClient)
                PhotonNetwork.Destroy(skillItemPhotonView);
        }
    }
}
