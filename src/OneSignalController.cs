/*
 * Sets up OneSignal push notifications in Awake, and when an opened notification carries a
 * SkillPoint entry, adds that amount to GameManager's skill points. SendNotificationToUs posts a
 * notification to a fixed list of five player ids when the Photon player list has fewer than two
 * entries, with the cached PUN best region in the text. The result of that post is only logged.
 */
using OneSignalPush.MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
	class OneSignalController : MonoBehaviour
	{
		private static string oneSignalDebugMessage;

		public OneSignalController()
		{
		}

		public void Awake()
		{
			// Registers the received and opened handlers, and shows notifications rather than
			// in-app alerts while the app is in focus; EndInit closes the builder chain.
			OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID").
				HandleNotificationReceived(this.HandleNotificationReceived).
				InFocusDisplaying(OneSignal.OSInFocusDisplayOption.Notification).
				HandleNotificationOpened(this.HandleNotificationOpened).EndInit();
		}

		private void Start()
		{
		}

		private void HandleNotificationOpened(OSNotificationOpenedResult result)
		{
			// The null and key checks mean only notifications carrying SkillPoint grant points.
			if (result.notification.payload.additionalData != null && result.notification.payload.additionalData.ContainsKey("SkillPoint"))
			{
				// Convert.ToInt32 accepts a numeric or a string value; a fractional number is
				// rounded and a non-numeric string throws.
				GameManager.Instance.SkillPoint += Convert.ToInt32(result.notification.payload.additionalData["SkillPoint"]);
			}
		}

		private void HandleNotificationReceived(OSNotification notification)
		{
		}


		public void SendNotificationToUs()
		{
			// Sends only when fewer than two players are listed, for example one player waiting
			// alone.
			if (PhotonNetwork.playerList.Length < 2)
			{
				string turkey = "PLAYER_ID_1";
				string france = "PLAYER_ID_2";
				string canada = "PLAYER_ID_3";
				string camlica = "PLAYER_ID_4";
				string fifth = "PLAYER_ID_5";

				List<string> us = new List<string>();
				us.Add(turkey);
				us.Add(france);
				us.Add(canada);
				us.Add(camlica);
				us.Add(fifth);
				// The best region PUN stored in PlayerPrefs, or an empty string if none is stored.
				string regionForCloud = PlayerPrefs.GetString("PUNCloudBestRegion", String.Empty);

				// include_player_ids sends to these exact OneSignal player ids.
				var notification = new Dictionary<string, object>
				{
					{ "contents", new Dictionary<string, string>{{ "en", "One player in game... Region: "+regionForCloud}} } , // Requires english key
					{ "include_player_ids", us }
				};
				// Both callbacks store the serialized response in the static oneSignalDebugMessage
				// and log it.
				OneSignal.PostNotification(notification, (Dictionary<string, object> responseSuccess) =>
				{
					oneSignalDebugMessage = "Notification posted successful! Delayed by about 30 secounds to give you time to press the home button to see a notification vs an in-app alert.\n" + Json.Serialize(responseSuccess);
					Debug.Log("_____ " + oneSignalDebugMessage);
				}, (Dictionary<string, object> responseFailure) =>
				{
					oneSignalDebugMessage = "Notification failed to post:\n" + Json.Serialize(responseFailure);
					Debug.Log("_____ " + oneSignalDebugMessage);
				});
			}
		}
	}
}
