/*
 * A pickup that jitters around its spawn point. When a player tagged "Real Player" touches it, the
 * master client destroys it over the network, and the touching player's own client sends
 * BatteryGathered with the item's power to subscribers. Start registers the item with GameManager
 * so subscribers can be attached, and reads power from the PhotonView instantiation data.
 */
using System;
using System.Collections.Generic;
using com.jalnevo.framework;
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
	class ItemScript : MonoBehaviour, IPublisher
	{
		PhotonView itemPhotonView;
		List<ISubscriber> subscribers = new List<ISubscriber>();
		private int power;
		float count;
		float cooldown = .2f;
		float randomNewPosX;
		float randomNewPosZ;
		float startPosX;
		float startPosZ;

		void Awake()
		{
			itemPhotonView = GetComponent<PhotonView>();
		}

		void Start()
		{
			GameManager.Instance.RegisterBattery(this);

			// Index 0 of the instantiation data must hold a boxed int, or the unboxing cast
			// throws.
			power = (int)itemPhotonView.instantiationData[0];
			randomNewPosX = startPosX = transform.position.x;
			randomNewPosZ = startPosZ = transform.position.z;
		}

		void Update()
		{
			count += Time.deltaTime;
			// Every 0.2 s a new target is picked within ±0.1 units of the start point on X and Z.
			if (count > cooldown)
			{
				count = 0;
				randomNewPosX = UnityEngine.Random.Range(-.1f, .1f) + startPosX;
				randomNewPosZ = UnityEngine.Random.Range(-.1f, .1f) + startPosZ;
			}

			// Moves toward the target at 0.05 units per second, so the item only drifts slightly;
			// Y is kept.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(randomNewPosX, transform.position.y, randomNewPosZ), .05f * Time.deltaTime);
		}

		private void OnTriggerEnter(Collider other)
		{
			if (other.gameObject.tag == "Real Player")
			{
				if (PhotonNetwork.isMasterClient)
				{
					DestroyItem();
				}

				// Only the owner of the colliding player notifies, so the power is credited once,
				// on that client.
				if (other.gameObject.GetComponent<PhotonView>().isMine)
				{
					foreach (var subs in subscribers)
					{
						subs.Notify(this, GameEvents.BatteryGathered, new IntegerEventArgs(power));
					}
				}
			}
		}

		[PunRPC]
		void DestroyItem()
		{
			if (PhotonNetwork.isMasterClient)
			{
				PhotonNetwork.Destroy(itemPhotonView);
			}
		}

		public void AddSubscriber(ISubscriber subscriber)
		{
			subscribers.Add(subscriber);
		}
	}
}
