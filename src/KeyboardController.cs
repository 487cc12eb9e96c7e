/*
 * Turns keyboard axes, mouse position and the left mouse button into DirectionChanged,
 * RotationChanged and GunFiredStarted/GunFiredStoped events, sent to every subscriber each frame.
 * All of this runs only while isKeyboardActivate is true, which Awake sets false, and Notify
 * ignores incoming events.
 */
using System;
using System.Collections.Generic;
using com.jalnevo.framework;
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
	class KeyboardController : MonoBehaviour, ISubscriber, IPublisher
	{
		List<ISubscriber> subscribers = new List<ISubscriber>();
		bool flag = false;
		Vector3 prevDirection = Vector3.zero;
		bool isKeyboardActivate;

		public void AddSubscriber(ISubscriber subscriber)
		{
			subscribers.Add(subscriber);
		}

		public void Notify(object sender, GameEvents gameEvent, EventArgs eventArg)
		{
		}

		void Awake()
		{
			isKeyboardActivate = false;
		}

		void Update()
		{
			if (!isKeyboardActivate)
			{
				return;
			}

			// Direction is sent every frame, zero included, so subscribers also see keys being
			// released.
			Vector3 newDirection = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));

			foreach (var subs in subscribers)
			{
				subs.Notify(this, GameEvents.DirectionChanged, new Vector3EventArg(newDirection));
			}

			Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;

			// When the mouse ray hits no collider, no rotation event is sent and the last rotation
			// stands.
			if (Physics.Raycast(ray, out hit))
			{
				// Yaw from the camera toward the hit point in the XZ plane. For a hit straight
				// ahead on +Z, dz = -d and dx = 0, so atan2 gives -90°, which is negated to 90 and
				// minus 90 gives 0°, facing +Z.
				var lookangle = -Mathf.Atan2(UnityEngine.Camera.main.transform.position.z - hit.point.z, UnityEngine.Camera.main.transform.position.x - hit.point.x) * Mathf.Rad2Deg - 90f;
				Quaternion newRotation = Quaternion.Euler(0f, lookangle, 0f);

				foreach (var subs in subscribers)
				{
					subs.Notify(this, GameEvents.RotationChanged, new QuaternionEventArg(newRotation));
				}
			}

			// Fire state is sent every frame: started while the button is held, stopped otherwise.
			if (Input.GetMouseButton(0))
			{
				foreach (var subs in subscribers)
				{
					subs.Notify(this, GameEvents.GunFiredStarted, EventArgs.Empty);
				}
			}
			else
			{
				foreach (var subs in subscribers)
				{
					subs.Notify(this, GameEvents.GunFiredStoped, EventArgs.Empty);
				}
			}
		}
	}
}
