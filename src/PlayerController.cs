/*
 * Spawns the local player and routes input and game events to it. Start places the VirtualPlayer
 * rigidbody at a random point inside GameProperties.Area and instantiates the networked RealPlayer
 * there. It then resets the score, tells subscribers where to put the camera, and instantiates the
 * bullet pool. Notify maps movement events onto VirtualPlayer; aim, fire, position, skill and rank
 * events go to RealPlayer, and death events are relayed outward. LateUpdate publishes the real
 * player's position each frame.
 */
using System;
using System.Collections.Generic;
using com.jalnevo.framework;
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
	class PlayerController : MonoBehaviour, ISubscriber, IPublisher
	{
		public GameObject RealPlayerPrefab;
		public GameObject BulletPrefab;
		public VirtualPlayer VirtualPlayer;
		List<ISubscriber> subscribers = new List<ISubscriber>();
		RealPlayer realPlayer;

		private void Awake()
		{
			GameManager.Instance.SetController(this);
			// Subscribes to VirtualPlayer so that its position events reach Notify below.
			VirtualPlayer.AddSubscriber(this);
		}

		private void Start()
		{
			// Random.Range with int arguments excludes the maximum, so the value is 0 to 5.
			object[] data = { UnityEngine.Random.Range(0, 6) };

			// The spawn point is on the ground plane at y 0, within ±Area on X and Z.
			Vector3 spawnPoint = new Vector3(UnityEngine.Random.Range(-GameProperties.Area.x,GameProperties.Area.x),0,UnityEngine.Random.Range(-GameProperties.Area.z,GameProperties.Area.z));
			this.VirtualPlayer.VirtualPlayerRigidbody.position = spawnPoint+new Vector3(0,this.VirtualPlayer.VirtualPlayerRigidbody.position.y,0);//Buralardaki yuksltige dikkat etmek lazim. Burdaki yuksklik olmasa az ileri gidip daha sonra maximum asagiya inebiliyor icine girerek. (Bunu ayaklarindan kamera ile gorsen bunu daha iyi anlyasin) Bunu girerek hareket ettiriyor. 

			GameObject player = PhotonNetwork.Instantiate(RealPlayerPrefab.name, spawnPoint, Quaternion.identity, 0, data);
			realPlayer = player.GetComponent<RealPlayer>();
			PhotonNetwork.player.SetScore(0);

			foreach (var subs in subscribers)
			{
				// Only subscribers added before Start receive this first camera position.
				subs.Notify(this, GameEvents.CameraFirstSetPosition, new Vector3EventArg(spawnPoint));
			}

			// Each pooled bullet gets the owner's view id as instantiation data; BulletPoolSize
			// bullets are created over the network.
			object[] bulletData = { player.GetComponent<PhotonView>().viewID };
			for (int i = 0; i < GameProperties.BulletPoolSize; i++)
			{
				PhotonNetwork.Instantiate("Bullet Prefab", Vector3.zero, Quaternion.identity, 0, bulletData);
			}
		}

		public void Notify(object sender, GameEvents gameEvent, EventArgs eventArg)
		{
			switch (gameEvent)
			{
				case GameEvents.DirectionChanged:
					// The `as` cast gives null for any other args type, and reading Vector3Arg
					// then throws.
					VirtualPlayer.Direction = (eventArg as Vector3EventArg).Vector3Arg;
					break;
				case GameEvents.DirectionStoped:
					VirtualPlayer.Direction = Vector3.zero;
					break;
				case GameEvents.RotationStoped:
					break;
				case GameEvents.RotationChanged:
					// Rotation, fire, position and skill events act on realPlayer, which Start
					// assigns.
					realPlayer.Rotation = (eventArg as QuaternionEventArg).quaternion;
					break;
				case GameEvents.GunFiredStarted:
					realPlayer.ShootController(true);
					break;
				case GameEvents.GunFiredStoped:
					realPlayer.ShootController(false);
					break;
				case GameEvents.PlayerUnbufferedPositionChanged:
					realPlayer.UnbufferedPosition = (eventArg as Vector3EventArg).Vector3Arg;
					break;
				case GameEvents.PlayerBufferedPositionChanged:
					// Buffered positions are dropped while the real player is deactivated.
					if (realPlayer.IsDeactivated)
					{
						return;
					}
					realPlayer.BufferedPosition = (eventArg as Vector3EventArg).Vector3Arg;
					break;
				case GameEvents.LightningButtonClick:
					realPlayer.LightningDamageActivate();
					break;
				case GameEvents.PlayerDead:
					// Death events are passed on unchanged to this controller's own subscribers.
					foreach (var subs in subscribers)
					{
						subs.Notify(this, GameEvents.PlayerDead, eventArg);
					}
					break;
				case GameEvents.SkillChanged_PlayerSpeed:
					// Each skill level adds a fixed step: +0.25 speed, +0.2 lightning range, +10
					// lightning damage, +0.5 regeneration and +30 maximum health. The three bullet
					// skills pass the event to ChangeBulletProperties.
					VirtualPlayer.Speed += 0.25f;
					break;
				case GameEvents.SkillChanged_LigthningRange:
					realPlayer.LightningDamageRange += 0.2f;
					break;
				case GameEvents.SkillChanged_LigthningDamage:
					realPlayer.LightningDamageAmount += 10f;
					break;
				case GameEvents.SkillChanged_BulletSpeed:
					realPlayer.ChangeBulletProperties(gameEvent);
					break;
				case GameEvents.SkillChanged_BulletReload:
					realPlayer.ChangeBulletProperties(gameEvent);
					break;
				case GameEvents.SkillChanged_BulletDamage:
					realPlayer.ChangeBulletProperties(gameEvent);
					break;
				case GameEvents.SkillChanged_HealthRegen:
					realPlayer.HealthController.RegenarationAmount += 0.5f;
					break;
				case GameEvents.SkillChanged_HealthMax:
					// CurrentHealth stays the same; while regeneration is on, HealthController's
					// Update then fills the difference.
					realPlayer.HealthController.MaximumHealth += 30f;
					break;
				case GameEvents.RankChanged:
					realPlayer.Rank = (eventArg as IntegerEventArgs).Integer;
					break;
				case GameEvents.SpendedSkillPoint:
					realPlayer.SpendedSkillPoint = (eventArg as IntegerEventArgs).Integer;
					break;
				case GameEvents.LocalPlayerDead:
					foreach (var subs in subscribers)
					{
						subs.Notify(this, GameEvents.LocalPlayerDead, eventArg);
					}
					break;
				default:
					break;
			}
		}

		public void Reactivate()
		{
			realPlayer.Reactivate();
		}

		private void LateUpdate()
		{
			// Skips the frames before Start has spawned the real player.
			if (realPlayer != null)
			{
				foreach (var subs in subscribers)
				{
					// Published every frame, whether or not the player moved.
					subs.Notify(this, GameEvents.PlayerBufferedPositionChanged, new Vector3EventArg(realPlayer.transform.position));
				}
			}
		}

		public void AddSubscriber(ISubscriber subscriber)
		{
			subscribers.Add(subscriber);
		}
	}
}
