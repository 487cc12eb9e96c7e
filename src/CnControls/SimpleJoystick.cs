using System;
using System.Collections.Generic;
using com.jalnevo.framework;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
    /// <summary>
    /// On-screen stick. The object stays at the stick's centre; the finger's offset from it is
    /// the input, so the stick works the same wherever the scene places it.
    /// </summary>
    class SimpleJoystick : MonoBehaviour, IPublisher, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public float MovementRange = 50f;//Screen distance that gives full input

        private List<ISubscriber> subscribers = new List<ISubscriber>();

        public void AddSubscriber(ISubscriber subscriber)
        {
            subscribers.Add(subscriber);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // A touch without movement already counts, so a tap on the aim stick fires.
            OnDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector3 offset = (Vector3)eventData.position - transform.position;
            offset.z = 0f;

            // Clamped to a circle, so a diagonal is no stronger than a straight push.
            if (offset.magnitude > MovementRange)
            {
                offset = offset.normalized * MovementRange;
            }

            float[] input = { offset.x / MovementRange, offset.y / MovementRange };
            foreach (ISubscriber subscriber in subscribers)
            {
                subscriber.Notify(this, GameEvents.InputChanged, new FloatEventArgs(input));
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            foreach (ISubscriber subscriber in subscribers)
            {
                subscriber.Notify(this, GameEvents.InputStoped, EventArgs.Empty);
            }
        }
    }
}
