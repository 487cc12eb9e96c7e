using System.Collections.Generic;
using com.jalnevo.framework;
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
    /// <summary>
    /// Scene-owned enemy. The master moves it and decides its death; every client hurts its own
    /// local player on touch and shows the splash.
    /// </summary>
    class Zombie : Photon.MonoBehaviour, IDamageable, IPublisher
    {
        public float Speed = 1.5f;
        public float TouchDamage = 5f;
        public int BatteryPower = 20;//int, because ItemScript unboxes its data as int

        private HealthController healthController;
        private Rigidbody zombieRigidbody;

        private float touchRange = 0.5f;
        private float touchRate = 1f;
        private float touchCooldown = 0f;

        private List<ISubscriber> subscribers = new List<ISubscriber>();

        private void Awake()
        {
            healthController = GetComponent<HealthController>();
            zombieRigidbody = GetComponent<Rigidbody>();

            // Zombies don't regenerate; a fight wears them down.
            healthController.IsRegen = false;
        }

        private void Start()
        {
            GameManager.Instance.RegisterForDeadSplash(this);

            // Set here rather than in Awake, so the health bar has woken before its first frame
            // is computed. Maximum first, since the bar divides by it.
            healthController.MaximumHealth = GameProperties.HealthZombieStartValue;
            healthController.CurrentHealth = GameProperties.HealthZombieStartValue;
        }

        private void FixedUpdate()
        {
            // Only the owner, the master for a scene object, steers; the others follow it.
            if (!photonView.isMine)
            {
                return;
            }

            RealPlayer target = FindNearestPlayer();
            if (target == null)
            {
                zombieRigidbody.velocity = Vector3.zero;
                return;
            }

            Vector3 toTarget = target.transform.position - transform.position;
            toTarget.y = 0f;
            zombieRigidbody.velocity = toTarget.normalized * Speed;
        }

        private RealPlayer FindNearestPlayer()
        {
            RealPlayer nearest = null;
            float nearestDistance = float.MaxValue;
            foreach (GameObject playerObject in GameObject.FindGameObjectsWithTag("Real Player"))
            {
                RealPlayer player = playerObject.GetComponent<RealPlayer>();
                // Dead bodies stay in the scene until they respawn, so they are skipped.
                if (player == null || player.IsDeactivated)
                {
                    continue;
                }

                float distance = Vector3.Distance(transform.position, playerObject.transform.position);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearest = player;
                }
            }
            return nearest;
        }

        private void Update()
        {
            if (touchCooldown > 0f)
            {
                touchCooldown -= Time.deltaTime;
                return;
            }

            // OnTriggerEnter only reports the first touch, so staying on a player is checked here.
            // Only the local player is hurt, because RealPlayer applies damage on its owner alone.
            Collider[] touched = Physics.OverlapSphere(transform.position, touchRange);
            for (int i = 0; i < touched.Length; i++)
            {
                if (touched[i].gameObject.tag != "Real Player")
                {
                    continue;
                }

                RealPlayer player = touched[i].gameObject.GetComponent<RealPlayer>();
                if (player != null && !player.IsDeactivated && player.photonView.isMine)
                {
                    // -1 marks a zombie as the shooter: no score, "Zombie" in the kill message.
                    player.TakeDamage(TouchDamage, -1);
                    touchCooldown = touchRate;
                    break;
                }
            }
        }

        public void TakeDamage(float damageAmount, int shooterID)
        {
            // Every client's bullet copy reports the hit, so only the owner counts it once.
            if (!photonView.isMine)
            {
                return;
            }

            if (healthController.TakeDamage(damageAmount))
            {
                photonView.RPC("DieRPC", PhotonTargets.AllViaServer, transform.position);
            }
        }

        [PunRPC]
        private void DieRPC(Vector3 deathPosition)
        {
            foreach (ISubscriber subscriber in subscribers)
            {
                subscriber.Notify(this, GameEvents.PlayerDeadForSplash, new Vector3EventArg(deathPosition));
            }

            // One battery for the room, so only the master drops it; the owner (the same client)
            // brings the zombie back elsewhere at full health.
            if (PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.InstantiateSceneObject("Battery Prefab", deathPosition, Quaternion.identity, 0, new object[] { BatteryPower });
            }
            if (photonView.isMine)
            {
                zombieRigidbody.position = new Vector3(UnityEngine.Random.Range(-GameProperties.Area.x, GameProperties.Area.x), transform.position.y, UnityEngine.Random.Range(-GameProperties.Area.z, GameProperties.Area.z));
                healthController.CurrentHealth = healthController.MaximumHealth;
            }
        }

        public void AddSubscriber(ISubscriber subscriber)
        {
            subscribers.Add(subscriber);
        }
    }
}
