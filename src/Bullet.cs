using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
    /// <summary>
    /// Pooled bullet of one player. Every client holds the same pool, so each copy flies and hits
    /// on its own; the damaged side decides whether the hit counts.
    /// </summary>
    class Bullet : Photon.MonoBehaviour
    {
        public float Speed = 15f;
        public float DamageAmount = 10f;
        public float Range = 12f;

        private PhotonView ownerPhotonView;
        private Vector3 startPosition;

        private Vector3 direction = Vector3.forward;
        public Vector3 Direction
        {
            get { return direction; }
            set
            {
                direction = value;
                // RealPlayer sets the position just before the direction, so each shot measures
                // its range from here.
                startPosition = transform.position;
            }
        }

        private void Awake()
        {
            // The first instantiation data item is the owner's view ID.
            ownerPhotonView = PhotonView.Find((int)photonView.instantiationData[0]);
            RealPlayer owner = ownerPhotonView.GetComponent<RealPlayer>();
            owner.Bullets.Add(this);
            owner.BulletQueue.Enqueue(gameObject);

            // Waits in the pool until the owner fires it.
            gameObject.SetActive(false);
        }

        private void Update()
        {
            transform.position += direction * Speed * Time.deltaTime;

            if (Vector3.Distance(startPosition, transform.position) >= Range)
            {
                gameObject.SetActive(false);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // One bullet hits once, even if it starts to overlap two targets in the same step.
            if (!gameObject.activeSelf)
            {
                return;
            }

            IDamageable damageable = other.gameObject.GetComponent<IDamageable>();
            // The bullet leaves from beside its owner, so the owner is passed through.
            if (damageable == null || other.gameObject == ownerPhotonView.gameObject)
            {
                return;
            }

            damageable.TakeDamage(DamageAmount, ownerPhotonView.ownerId);
            gameObject.SetActive(false);
        }
    }
}
