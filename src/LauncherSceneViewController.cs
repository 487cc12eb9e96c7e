/*
 * Connects the launcher UI widgets to the subscriber list. Button clicks and input field edits
 * become PlayButtonClicked, RewardedVideoButtonClicked and two value-changed events carrying the
 * new text. Awake registers with GameManager, disables the rewarded video button until
 * RewardedButtonInteractable enables it, and shows the skill points. From Start, two coroutines
 * pulse the rewarded button's scale between 0.9 and 1.1, each starting the other when it finishes
 * and storing itself in coro, so a Play click can stop whichever is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.jalnevo.framework;
using UnityEngine;
using UnityEngine.UI;

namespace com.jalnevo.zombieiomadness
{
    class LauncherSceneViewController : MonoBehaviour, IPublisher
    {
        public Button PlayButton;
        public Button RewardedVideoButton;
        public InputField NicknameInputField;
        public InputField RoomNameInputField;
        public Text PhotonGameVersionText;
        public Text YourSkillPointText;
        /// <summary>
        /// The pulse coroutine now running; it is replaced at each handoff between Arttir and
        /// Azalt.
        /// </summary>
        IEnumerator coro;
        List<ISubscriber> subscribers = new List<ISubscriber>();
        /// <summary>
        /// Scale step per frame; at .004, going from 0.9 to 1.1 takes about 50 frames.
        /// </summary>
        float factor = .004f;

        void Initialize()
        {
            GameManager.Instance.SetController(this);
            RewardedVideoButton.interactable = false;
            PlayButton.onClick.AddListener(PlayButtonClickHandler);
            RewardedVideoButton.onClick.AddListener(RewardedVideoButtonClickHandler);
            NicknameInputField.onValueChanged.AddListener(NicknameInputFieldValueChangedHandler);
            RoomNameInputField.onValueChanged.AddListener(RoomNameInputFieldValueChangedHandler);
            // SkillPoint is read once here; this class does not refresh the text later.
            YourSkillPointText.text = GameManager.Instance.SkillPoint.ToString();
        }

        public void AddSubscriber(ISubscriber subscriber)
        {
            subscribers.Add(subscriber);
        }

        void Awake()
        {
            Initialize();
        }

        void Start()
        {
            coro = Arttir();
            StartCoroutine(coro);
        }

        void PlayButtonClickHandler()
        {
            foreach (var subs in subscribers)
            {
                subs.Notify(this, GameEvents.PlayButtonClicked, EventArgs.Empty);
            }

            // Stopping the stored enumerator ends the pulse chain, because each coroutine starts
            // the other only when its loop finishes.
            if (coro != null)
            {
                StopCoroutine(coro);
            }
        }

        public void RewardedButtonInteractable(bool interactable)
        {
            RewardedVideoButton.interactable = interactable;
        }


        IEnumerator Arttir()
        {
            // Grows all three axes by factor each frame until X reaches 1.1, then hands over to
            // Azalt.
            while (RewardedVideoButton.transform.localScale.x < 1.1f)
            {
                RewardedVideoButton.transform.localScale = new Vector3(RewardedVideoButton.transform.localScale.x + factor, RewardedVideoButton.transform.localScale.y + factor, RewardedVideoButton.transform.localScale.z + factor);
                yield return null;
            }
            coro = Azalt();
            StartCoroutine(coro);
        }

        IEnumerator Azalt()
        {
            // Shrinks until X drops to 0.9, then restarts Arttir, so the pulse repeats until it is
            // stopped.
            while (RewardedVideoButton.transform.localScale.x > .9f)
            {
                RewardedVideoButton.transform.localScale = new Vector3(RewardedVideoButton.transform.localScale.x - factor, RewardedVideoButton.transform.localScale.y - factor, RewardedVideoButton.transform.localScale.z - factor);
                yield return null;
            }

            coro = Arttir();
            StartCoroutine(coro);
        }

        void RewardedVideoButtonClickHandler()
        {
            // Disabled on click so one press gives one event; RewardedButtonInteractable turns it
            // back on.
            RewardedVideoButton.interactable = false;
            
            foreach (var subs in subscribers)
            {
                subs.Notify(this, GameEvents.RewardedVideoButtonClicked, EventArgs.Empty);
            }
        }

        void NicknameInputFieldValueChangedHandler(string nickname)
        {
            foreach (var subs in subscribers)
            {
                // Fires on every keystroke with the whole current text.
                subs.Notify(this, GameEvents.NicknameInputFieldValueChanged, new StringEventArg(nickname));
            }
        }

        void RoomNameInputFieldValueChangedHandler(string roomName)
        {
            foreach (var subs in subscribers)
            {
                subs.Notify(this, GameEvents.RoomNameInputFieldValueChanged, new StringEventArg(roomName));
            }
        }
    }
}
