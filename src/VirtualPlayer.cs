/*
 * A locally simulated rigidbody for the player: it moves at Direction times Speed, stays clamped
 * to the play area, and publishes its position, flattened to y = 0, to subscribers. The position
 * is sent as an unbuffered event at the start of each cycle and a buffered event at its end, and
 * each cycle lasts the current ping.
 */
using System.Collections.Generic;
using UnityEngine;
using com.jalnevo.framework;

namespace com.jalnevo.zombieiomadness
{
    class VirtualPlayer : MonoBehaviour, IPublisher
    {
        public Rigidbody VirtualPlayerRigidbody;

        private Vector3 velocity = Vector3.zero;

        private float speed = GameProperties.PlayerStartSpeed;
        public float Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        private Vector3 direction = Vector3.zero;
        public Vector3 Direction
        {
            get { return direction; }
            set
            {
                direction = value;
                // Velocity is computed only here, so a new Speed takes effect at the next
                // Direction assignment.
                velocity = direction * Speed;
            }
        }

        private Vector3 bufferedPosition;
        private float cooldown = 0f;
        private float cooldownLife = 0.1f;

        private void Awake()
        {
            
        }
        private void FixedUpdate()
        {
            // The cycle length is the current ping in seconds, so 100 ms gives 0.1 s; a ping of 0
            // makes every step a full cycle that sends both events.
            cooldownLife = PhotonNetwork.GetPing() / 1000f;
            VirtualPlayerRigidbody.velocity = velocity;

            // Keeps x within plus or minus Area.x and z within plus or minus Area.z; y is left
            // free.
            VirtualPlayerRigidbody.position = new Vector3(Mathf.Clamp(VirtualPlayerRigidbody.position.x, -GameProperties.Area.x, GameProperties.Area.x), VirtualPlayerRigidbody.position.y, Mathf.Clamp(VirtualPlayerRigidbody.position.z, -GameProperties.Area.z, GameProperties.Area.z));

            //Send the VirtualpLayerPosition to Realplayer with notification, as unbuffered player position
            if (cooldown == 0f)
            {
                // Subtracting the y component flattens the position to y = 0.
                bufferedPosition = VirtualPlayerRigidbody.position - new Vector3(0, VirtualPlayerRigidbody.position.y, 0);

                foreach (ISubscriber subscriber in subscribers)
                {
                    subscriber.Notify(this, GameEvents.PlayerUnbufferedPositionChanged, new Vector3EventArg(bufferedPosition));
                }
            }
            //Lifeo cycle for notification
            cooldown += Time.deltaTime;
            // Inside FixedUpdate, Time.deltaTime is the fixed step. The buffered event resends the
            // position captured at the cycle start, so it lags by about one ping: at 100 ms with a
            // 0.02 s step, the position sent on step 0 is resent around step 4, and the next step
            // starts a new cycle.
            if (cooldown >= cooldownLife)
            {
                cooldown = 0f;
                //Send the VirtualpLayerPosition to Realplayer with notification, as buffered player position
                foreach (ISubscriber subscriber in subscribers)
                {
                    subscriber.Notify(this, GameEvents.PlayerBufferedPositionChanged, new Vector3EventArg(bufferedPosition));
                }
            }
        }

        private List<ISubscriber> subscribers = new List<ISubscriber>();
        public void AddSubscriber(ISubscriber subscriber)
        {
            subscribers.Add(subscriber);
        }
    }
}
