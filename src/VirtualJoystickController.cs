/*
 * Turns two on-screen joysticks into game input events, registering with GameManager on Awake and
 * subscribing to both joysticks on Start. The movement stick's two floats become a ground-plane
 * direction. The aiming stick's floats become a yaw rotation plus a fire-start event, and
 * releasing either stick sends the matching stop events to every subscriber.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CnControls;
using com.jalnevo.framework;

namespace com.jalnevo.zombieiomadness
{
    class VirtualJoystickController : MonoBehaviour, ISubscriber, IPublisher
    {
        public SimpleJoystick JoystickPosition;
        public SimpleJoystick JoystickRotation;

        private void Awake()
        {
            GameManager.Instance.SetController(this);
        }
        private void Start()
        {
            JoystickPosition.AddSubscriber(this);
            JoystickRotation.AddSubscriber(this);
        }

        public void Notify(object sender, GameEvents gameEvent, EventArgs eventArg)
        {
            // Events are routed by the joystick that sent them; events from any other sender are
            // ignored.
            if (sender == JoystickPosition)
            {
                switch (gameEvent)
                {
                    case GameEvents.InputChanged:
                        // The stick's first float maps to world x and the second to z, with y kept
                        // at 0.
                        Vector3 direction = new Vector3((eventArg as FloatEventArgs).Float[0], 0f, (eventArg as FloatEventArgs).Float[1]);
                        foreach (ISubscriber subscriber in subscribers)
                        {
                            subscriber.Notify(this, GameEvents.DirectionChanged, new Vector3EventArg(direction));
                        }
                        break;
                    case GameEvents.InputStoped:
                        foreach (ISubscriber subscriber in subscribers)
                        {
                            subscriber.Notify(this, GameEvents.DirectionStoped, EventArgs.Empty);
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (sender == JoystickRotation)
            {
                switch (gameEvent)
                {
                    case GameEvents.InputChanged:
                        // Atan2(x, y) gives the yaw measured from +z toward +x, so input (0, 1)
                        // yields 0 degrees and (1, 0) yields 90. GunFiredStarted is sent again on
                        // every input change, so subscribers receive it repeatedly.
                        Quaternion q = Quaternion.Euler(new Vector3(0f, Mathf.Atan2((eventArg as FloatEventArgs).Float[0], (eventArg as FloatEventArgs).Float[1]) * Mathf.Rad2Deg, 0));
                        foreach (ISubscriber subscriber in subscribers)
                        {
                            subscriber.Notify(this, GameEvents.RotationChanged, new QuaternionEventArg(q));
                            subscriber.Notify(this, GameEvents.GunFiredStarted, EventArgs.Empty);
                        }
                        break;
                    case GameEvents.InputStoped:
                        foreach (ISubscriber subscriber in subscribers)
                        {
                            subscriber.Notify(this, GameEvents.RotationStoped, EventArgs.Empty);
                            subscriber.Notify(this, GameEvents.GunFiredStoped, EventArgs.Empty);
                        }
                        break;
                    default:
                        break;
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
