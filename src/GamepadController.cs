/*
 * Polls the first connected gamepad every frame and publishes left-stick movement, right-stick
 * aim, fire start and stop, and lightning presses to its subscribers. GameManager wires those
 * subscribers when the game scene loads. Input is read only when the first joystick name is
 * non-empty.
 */
using com.jalnevo.framework;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
    class GamepadController : MonoBehaviour, IPublisher
    {
        float counter; 

        private List<ISubscriber> subscribers = new List<ISubscriber>();

        private float cooldown = 1f;

        public void AddSubscriber(ISubscriber subscriber)
        {
            subscribers.Add(subscriber);
        }

        /// <summary>
        /// Registering in Awake lets GameManager subscribe the player and game view on scene load.
        /// </summary>
        void Awake()
        {
            GameManager.Instance.SetController(this);
        }

        private void Update()
        {
            string[] names = Input.GetJoystickNames();
            

            if (names.Length > 0) {
                // An empty first joystick name is treated as no gamepad.
                if(names[0].Length > 0)
                {
                    // The vertical axis is negated so that pushing the stick up gives +z movement.
                    Vector3 leftFinalDirection = new Vector3(Input.GetAxis("Samsung_Horizontal_Left"), 0, -Input.GetAxis("Samsung_Vertical_Left"));
                    foreach (var subscriber in subscribers)
                    {
                        subscriber.Notify(this, GameEvents.DirectionChanged, new Vector3EventArg(leftFinalDirection));
                    }

                    // Atan2(x, -y) turns the right stick into a yaw angle, so up faces 0 degrees
                    // and right faces 90. A centered stick sends no rotation, so the heading
                    // holds.
                    Quaternion rightFinalDirection = Quaternion.Euler(new Vector3(   0,Mathf.Atan2(  Input.GetAxis("Samsung_Horizontal_Right"), -Input.GetAxis("Samsung_Vertical_Right"))* Mathf.Rad2Deg    , 0));
                    // The rotation is computed every frame but published only while the right
                    // stick is off center.
                    if (Input.GetAxis("Samsung_Horizontal_Right") != 0f || Input.GetAxis("Samsung_Vertical_Right") != 0f)
                    {
                        foreach (var subscriber in subscribers)
                        {
                            subscriber.Notify(this, GameEvents.RotationChanged, new QuaternionEventArg(rightFinalDirection));
                        }
                    }

                    // While the button is held, GunFiredStarted goes out every frame. Otherwise
                    // GunFiredStoped is sent every frame.
                    if (Input.GetKey(KeyCode.JoystickButton7))
                    {
                        Debug.Log("_____ JoystickButton7 _____");
                        foreach (var subscriber in subscribers)
                        {
                            subscriber.Notify(this, GameEvents.GunFiredStarted, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        foreach (var subscriber in subscribers)
                        {
                            subscriber.Notify(this, GameEvents.GunFiredStoped, EventArgs.Empty);
                        }
                    }

                    // GetKeyDown fires once per press. The game view routes it to its lightning
                    // handler.
                    if (Input.GetKeyDown(KeyCode.JoystickButton0))
                    {
                        foreach (var subscriber in subscribers)
                        {
                            subscriber.Notify(this, GameEvents.LightningGamepadButtonClick, EventArgs.Empty);
                        }
                    }
                }
                else
                {
                    Debug.Log("NN_____ GAMEPAD _____");
                } 
            }
            else
            {
                Debug.Log("N_____ GAMEPAD _____");
            }
        }
    }
}
