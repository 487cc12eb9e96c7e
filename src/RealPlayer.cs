/*
 * Networked player avatar built on Photon. On the owning client, the Rotation and
 * UnbufferedPosition setters and the BufferedPosition field drive rotation and movement, and
 * OnPhotonSerializeView streams position and rotation to the other copies, which lerp toward what
 * they receive. Shooting, skill upgrades, the lightning skill, death and revival are sent as RPCs
 * so every copy changes the same way, while damage is applied only on the owner. Death spawns
 * skill items on the master client, notifies subscribers and deactivates the player, which blocks
 * the position and rotation inputs, movement and new shoot starts until Reactivate runs.
 */
using com.jalnevo.framework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.jalnevo.zombieiomadness
{
    class RealPlayer : Photon.MonoBehaviour, IDamageable, IPublisher
    {
        /// <summary>
        /// True from Deactivate until ReactivateRPC. While it is set, the position and rotation
        /// setters and FixedUpdate return early, and ShootController treats any input as a stop.
        /// </summary>
        public bool IsDeactivated = false;
        public RankController RankController;//Ranking
        public GameObject LightningEffect;//Skill Object

        public HealthController HealthController;//Health
        public SetSpriteImage SetSpriteImage;

        private PhotonView playerPhotonView;//To determine who own this player
        private Rigidbody playerRigidbody;//For network synchronize and for movement of real player
        /// <summary>
        /// The owner's own rigidbody lerps toward this in FixedUpdate; remote copies ignore it.
        /// </summary>
        public Vector3 BufferedPosition;//Synchronize with network player
        /// <summary>
        /// On the owner this is the value sent in OnPhotonSerializeView. On remote copies it is
        /// overwritten by the received value and used as their lerp target.
        /// </summary>
        private Vector3 unbufferedPosition;//Synchronize with network player
        /// <summary>
        /// Only bullets in this list get the speed and damage upgrades from
        /// ChangeBulletPropertiesRPC.
        /// </summary>
        public List<Bullet> Bullets = new List<Bullet>();//To add bullets list to queue
        /// <summary>
        /// Update reuses these round-robin, so the queue must not be empty while shooting.
        /// </summary>
        public Queue<GameObject> BulletQueue = new Queue<GameObject>();//For memory performance

        public GameObject Shadow;//Shadow
        public GameObject Healthbar;//Healtbar

        private bool isShooting = false;//Is player shooting
        /// <summary>
        /// Seconds since the last shot; Update fires only while it is exactly 0.
        /// </summary>
        private float shootCooldown = 0f;//for shooting cooldown
        public float ShootRate = 0.3f;//How fast player shoot

        public Transform PlayerRotationObject;//Rotational object
        private Quaternion rotationNew;//Rotation with shoot direction
        /// <summary>
        /// The owner's turn target, which trails rotationNew by about one ping because the setter
        /// assigns it through ExecuteRotationAfterTime.
        /// </summary>
        private Quaternion rotationLag;//Rotation goal
        private Quaternion rotationOther;//Rotation on other clients
        private float lerpFactorRotation = 15f;//Lerp factor

        private Vector3 lightningEffectScaleStartValue;//For lightning skill
        private float lightningDamageRange = 0f;//For lightning skill
        public float LightningDamageRange
        {
            get { return lightningDamageRange; }
            set
            {
                lightningDamageRange = value;

                // Example: a value twice the start value gives a factor of 2, which doubles the
                // effect's x and y scale on every client.
                float factor = value / GameProperties.LightningDamageRangeStartValue;

                // The RPC runs on all clients so that every copy shows the same lightning size
                // and damages with the same range.
                playerPhotonView.RPC("ChangeLightningEffectScale", PhotonTargets.AllViaServer, factor);
            }
        }
        [PunRPC]
        private void ChangeLightningEffectScale(float factor)
        {
            // The range is rebuilt from the factor, so every client, including the sender, ends up
            // with the range the setter chose.
            lightningDamageRange = factor * GameProperties.LightningDamageRangeStartValue;
            LightningEffect.transform.localScale = new Vector3(lightningEffectScaleStartValue.x * factor, lightningEffectScaleStartValue.y * factor, 1f);
        }
        private float lightningDamageAmount = 100f;//For lightning skill
        public float LightningDamageAmount
        {
            get { return lightningDamageAmount; }
            set { lightningDamageAmount = value; }
        }

        private float lerpPositionTime = 10f;//For player movement
        public TextMesh NicknameTextMesh;//Player name

        private Quaternion rotation = Quaternion.identity;//Current rotation
        public Quaternion Rotation
        {
            set
            {
                if (IsDeactivated) return;

                rotation = value;
                rotationNew = rotation;

                // Unity's overloaded null check skips starting the coroutine once the component
                // has been destroyed. The delay is the ping in seconds, so 80 ms gives 0.08 s.
                if (this != null)
                    StartCoroutine(ExecuteRotationAfterTime(rotationNew, PhotonNetwork.GetPing() / 1000f));
            }
        }
        private IEnumerator ExecuteRotationAfterTime(Quaternion quaternion, float time)
        {
            yield return new WaitForSeconds(time);

            rotationLag = quaternion;
        }
        public Vector3 UnbufferedPosition
        {
            set
            {
                if (IsDeactivated) return;

                // Only the owner stores the value; it reaches the other copies through
                // OnPhotonSerializeView.
                if (playerPhotonView.isMine)
                {
                    unbufferedPosition = value;
                }
            }
        }
        private int rank;
        public int Rank//For ranking on player name
        {
            get { return rank; }
            set
            {
                rank = value;
                // Ranks start at 1, so rank 1 selects sprite index 0.
                RankController.SetSprite(rank - 1);
            }
        }
        /// <summary>
        /// Destroy passes this to DestroyRPC as the number of skill items to spawn, before the cap
        /// is applied.
        /// </summary>
        private int spendedSkillPoint;//For spawning skill item when player died
        public int SpendedSkillPoint
        {
            set { spendedSkillPoint = value; }
        }
        private void Awake()
        {
            HealthController = GetComponent<HealthController>();

            playerPhotonView = GetComponent<PhotonView>();
            playerRigidbody = GetComponent<Rigidbody>();

            lightningDamageRange = GameProperties.LightningDamageRangeStartValue;
            lightningEffectScaleStartValue = LightningEffect.transform.localScale;

            // Only the owner sets the starting health here; other copies keep whatever
            // HealthController already holds.
            if (playerPhotonView.isMine)
            {
                HealthController.CurrentHealth = GameProperties.HealthPlayerStartValue;
                HealthController.MaximumHealth = GameProperties.HealthPlayerStartValue;
            }
        }
        private void Start()
        {
            // The instantiation data must carry an int in its first element, which is used as the
            // sprite index.
            SetSpriteImage.Set((int)playerPhotonView.instantiationData[0]);

            GameManager.Instance.RegisterRealPlayer(this);
            GameManager.Instance.RegisterForDeadSplash(this);

            NicknameTextMesh.text = playerPhotonView.owner.NickName;

            // FixedUpdate does not move the player until this coroutine sets isPositionSyncReady
            // half a second later.
            StartCoroutine(ReadyPositionSync());
        }
        private void Update()
        {
            // The owner turns toward the delayed rotationLag, and remote copies turn toward the
            // streamed rotationOther. With factor 15 at 60 fps, each frame closes about a quarter
            // of the gap (15/60 = 0.25).
            if (playerPhotonView.isMine)
                PlayerRotationObject.rotation = Quaternion.Lerp(PlayerRotationObject.rotation, rotationLag, Time.deltaTime * lerpFactorRotation);
            else
                PlayerRotationObject.rotation = Quaternion.Lerp(PlayerRotationObject.rotation, rotationOther, Time.deltaTime * lerpFactorRotation);

            //Shooting
            if (isShooting)
            {
                // A shot fires on the frame the cooldown is zero. With ShootRate 0.3 at 60 fps,
                // the cooldown grows about 0.0167 per frame, reaches 0.3 after about 18 frames and
                // resets to 0, so shots come roughly every 18 frames; any overshoot past ShootRate
                // is dropped, not carried over.
                if (shootCooldown == 0f)
                {
                    // The dequeued bullet goes straight back to the tail, so the oldest bullet is
                    // recycled even if it is still flying.
                    GameObject bullet = BulletQueue.Dequeue();
                    
                    bullet.SetActive(true);
                    // The bullet spawns one unit ahead of the player and 0.11 units to its right.
                    bullet.transform.position = transform.position + PlayerRotationObject.forward * 1f + PlayerRotationObject.right * 0.11f;
                    bullet.GetComponent<Bullet>().Direction = PlayerRotationObject.forward;

                    BulletQueue.Enqueue(bullet);
                }

                shootCooldown += Time.deltaTime;

                if (shootCooldown >= ShootRate)
                    shootCooldown = 0f;
            }
        }
        //Skill
        public void LightningDamageActivate()
        {
            // Every client runs the overlap test. RealPlayer.TakeDamage acts only on the owning
            // client, so a hit player is damaged once, by its own client.
            playerPhotonView.RPC("LightningDamageActivateRPC", PhotonTargets.AllViaServer);
        }
        [PunRPC]
        private void LightningDamageActivateRPC()
        {
            LightningEffect.SetActive(true);
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, lightningDamageRange);
            if (hitColliders.Length > 0)
            {
                for (int i = 0; i < hitColliders.Length; i++)
                {
                    // Skips the caster's own object and anything without an IDamageable, and
                    // passes -1f with the caster's owner id to TakeDamage.
                    if (hitColliders[i].gameObject.GetComponent<IDamageable>() != null && hitColliders[i].gameObject != gameObject)
                        hitColliders[i].gameObject.GetComponent<IDamageable>().TakeDamage(-1f, playerPhotonView.ownerId);
                }
            }
        }
        public void ChangeBulletProperties(GameEvents gameEvent)
        {
            // The RPC is buffered, so a client that joins later replays every upgrade in order and
            // its copy ends with the same bullet stats and ShootRate.
            playerPhotonView.RPC("ChangeBulletPropertiesRPC", PhotonTargets.AllBufferedViaServer, gameEvent);
        }
        [PunRPC]
        public void ChangeBulletPropertiesRPC(GameEvents gameEvent)
        {
            switch (gameEvent)
            {
                case GameEvents.SkillChanged_BulletSpeed:
                    for (int i = 0; i < Bullets.Count; i++)
                    {
                        Bullets[i].Speed += 0.5f;
                    }
                    break;
                case GameEvents.SkillChanged_BulletReload:
                    // Shortens the interval between shots; three upgrades take the default 0.3 to
                    // 0.24.
                    ShootRate -= 0.02f;
                    break;
                case GameEvents.SkillChanged_BulletDamage:
                    for (int i = 0; i < Bullets.Count; i++)
                    {
                        Bullets[i].DamageAmount += 3f;
                    }
                    break;
            }
        }
        //Player movement using rigidbody
        private void FixedUpdate()
        {
            if (IsDeactivated) return;

            // With factor 10 and a 0.02 s fixed step, each step moves the body a fifth of the
            // remaining distance.
            if (isPositionSyncReady)
            {
                if (playerPhotonView.isMine)
                    playerRigidbody.position = Vector3.Lerp(playerRigidbody.position, BufferedPosition, Time.fixedDeltaTime * lerpPositionTime);
                else
                    playerRigidbody.position = Vector3.Lerp(playerRigidbody.position, unbufferedPosition, Time.fixedDeltaTime * lerpPositionTime);
            }
        }
        private bool isPositionSyncReady = false;//To determine is everything is ready to sync
        private IEnumerator ReadyPositionSync()
        {
            yield return new WaitForSeconds(0.5f);
            isPositionSyncReady = true;
        }
        //Write and read params
        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            if (stream.isWriting)
            {
                if (playerPhotonView.isMine)
                {
                    //We own this player: send the others our data
                    stream.SendNext(unbufferedPosition);
                    // The read side receives in this same order; changing the order or count on
                    // one side breaks the other.
                    stream.SendNext(rotationNew);
                }
            }
            else
            {
                if (!playerPhotonView.isMine)
                {
                    //Network player, receive data
                    this.unbufferedPosition = (Vector3)stream.ReceiveNext();
                    this.rotationOther = (Quaternion)stream.ReceiveNext();
                }
            }
        }
        private bool sentShootState = false;//Last shoot state sent
        //Take shoot state properly
        public void ShootController(bool shootState)
        {
            if (IsDeactivated)
            {
                // A deactivated player always reports not shooting, so a stop is sent if a start
                // was outstanding.
                shootState = false;
            }

            // sentShootState remembers the last state sent, so RPCs go out only when the state
            // changes and not every frame.
            if (sentShootState && !shootState)
            {
                sentShootState = false;
                // Start and stop are buffered, so late joiners replay them in order and end in the
                // current state.
                playerPhotonView.RPC("ShootStop", PhotonTargets.AllBufferedViaServer);
            }
            else if (!sentShootState && shootState)
            {
                sentShootState = true;
                playerPhotonView.RPC("ShootStart", PhotonTargets.AllBufferedViaServer);
            }
        }
        [PunRPC]
        private void ShootStart()
        {
            isShooting = true;
        }
        [PunRPC]
        private void ShootStop()
        {
            isShooting = false;
        }
        //Taking damage
        public void TakeDamage(float damageAmount, int shooterID)
        {
            // Only the owning client applies damage and awards score, so when every client calls
            // this for the same hit, only one call takes effect.
            if (playerPhotonView.isMine)
            {
                // A true result means the hit killed the player, and the shooter gets 200 score;
                // otherwise the shooter gets 10. An id of -1 credits nobody, and an id with no
                // matching player is skipped by the null-conditional call.
                if (HealthController.TakeDamage(damageAmount))//Destroy player if player died
                {
                    Destroy(shooterID);

                    if (shooterID != -1)
                        PhotonPlayer.Find(shooterID)?.AddScore(200);
                }
                else
                {
                    if (shooterID != -1)
                        PhotonPlayer.Find(shooterID)?.AddScore(10);
                }
            }
        }
        //Every single public method like this one has RPC of it, for more message just take a look at RPC method.
        private void Destroy(int killerID)
        {
            if (playerPhotonView.isMine)
            {
                // The owner's spendedSkillPoint travels in the RPC so the master uses the owner's
                // count when spawning items.
                playerPhotonView.RPC("DestroyRPC", PhotonTargets.AllViaServer, killerID, spendedSkillPoint);
            }
        }
        [PunRPC]
        private void DestroyRPC(int killerID, int playerSpendedSkillPoint)
        {
            // Only the master spawns these scene-owned items, so they are created once, not once
            // per client.
            if (PhotonNetwork.isMasterClient)
            {
                // Example: with 12 points spent and a cap product of 9, nine items spawn. Zero or
                // negative spends spawn none.
                int itemCount = Mathf.Min(playerSpendedSkillPoint, GameProperties.SkillPointSizePerSkill * GameProperties.SkillTypeCount);
                for (int j = 0; j < itemCount; j++)
                {
                    // Each item lands within 4 units on x and z and is then clamped into the play
                    // area, so an item rolled past the border sits on the border.
                    Vector3 scatteredPosition = new Vector3(transform.position.x + UnityEngine.Random.Range(-4f, 4f), transform.position.y, transform.position.z + UnityEngine.Random.Range(-4f, 4f));
                    Vector3 spawnPosition = new Vector3(Mathf.Clamp(scatteredPosition.x, -GameProperties.Area.x, GameProperties.Area.x), scatteredPosition.y, Mathf.Clamp(scatteredPosition.z, -GameProperties.Area.z, GameProperties.Area.z));
                    PhotonNetwork.InstantiateSceneObject("Skill Item Prefab", spawnPosition, Quaternion.identity, 0, null);
                }
            }

            foreach (ISubscriber subscriber in subscribers)
            {
                subscriber.Notify(this, GameEvents.PlayerDeadForSplash, new Vector3EventArg(transform.position));
            }
            // Remote copies send PlayerDead with the victim's and killer's names, and the owner
            // sends LocalPlayerDead with the killer's name. A killer id of -1 is named "Zombie",
            // and an id with no matching player gives an empty name.
            if (!playerPhotonView.isMine)
            {
                foreach (ISubscriber subscriber in subscribers)
                {
                    string killerName = killerID != -1 ? PhotonPlayer.Find(killerID)?.NickName ?? string.Empty : "Zombie";
                    subscriber.Notify(this, GameEvents.PlayerDead, new StringEventArgs(new List<string> { playerPhotonView.owner.NickName, killerName }));
                }
            }
            else
            {
                foreach (ISubscriber subscriber in subscribers)
                {
                    string killerName = killerID != -1 ? PhotonPlayer.Find(killerID)?.NickName ?? string.Empty : "Zombie";
                    subscriber.Notify(this, GameEvents.LocalPlayerDead, new StringEventArg(killerName));
                }
            }

            Deactivate();
        }
        private List<ISubscriber> subscribers = new List<ISubscriber>();
        public void AddSubscriber(ISubscriber subscriber)
        {
            subscribers.Add(subscriber);
        }
        //Deactivate everything in this player
        public void Deactivate()
        {
            IsDeactivated = true;

            Shadow.SetActive(false);
            RankController.gameObject.GetComponent<SpriteRenderer>().enabled = false;
            NicknameTextMesh.GetComponent<MeshRenderer>().enabled = false;
            Healthbar.GetComponent<SpriteRenderer>().enabled = false;
            PlayerRotationObject.gameObject.SetActive(false);
            gameObject.GetComponent<BoxCollider>().enabled = false;

            transform.parent = GameObject.FindGameObjectWithTag("Dead Player Container").transform;
            playerRigidbody.isKinematic = true;
        }
        //Reactivate everything in this player
        public void Reactivate()
        {
            // Every client restores health to maximum and reverses each Deactivate step, moving
            // the player back under whatever container its SetParent component names.
            playerPhotonView.RPC("ReactivateRPC", PhotonTargets.AllViaServer);
        }
        [PunRPC]
        private void ReactivateRPC()
        {
            HealthController.CurrentHealth = HealthController.MaximumHealth;

            IsDeactivated = false;

            Shadow.SetActive(true);
            RankController.gameObject.GetComponent<SpriteRenderer>().enabled = true;
            NicknameTextMesh.GetComponent<MeshRenderer>().enabled = true;
            Healthbar.GetComponent<SpriteRenderer>().enabled = true;
            PlayerRotationObject.gameObject.SetActive(true);
            gameObject.GetComponent<BoxCollider>().enabled = true;

            gameObject.GetComponent<SetParent>().SetParentMethod();
            playerRigidbody.isKinematic = false;
        }
    }
}
