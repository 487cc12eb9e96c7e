/*
 * Runs the game scene's HUD. It registers with GameManager in Awake, publishes skill-upgrade,
 * lightning, rank and rewarded-ad events to its subscribers, and reacts to kill, battery, gamepad
 * and local-death events. Skill points come from SkillPointController and are spent one per
 * upgrade click, up to a per-button cap. The running spent total drives rank changes. Lightning
 * power counts charges in units of 100. On local death a countdown runs and then the room is left,
 * unless the player returns early or chooses to continue.
 */
using com.jalnevo.framework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.jalnevo.zombieiomadness
{
    class GameSceneViewController : MonoBehaviour, IPublisher, ISubscriber
    {
        #region Canvas & Buttons

        public Canvas ControlGroup;
        public Button LightningButton;
        public Text LightningButtonText;
        public Image LightningIndicator;

        public Text KillerBoardText;

        public ButtonExtended PlayerSpeed;
        public ButtonExtended LigthningRange;
        public ButtonExtended LigthningDamage;
        public ButtonExtended BulletSpeed;
        public ButtonExtended BulletReload;
        public ButtonExtended BulletDamage;
        public ButtonExtended HealthRegen;
        public ButtonExtended HealthMax;

        public Canvas DeadCanvas;

        public Text TextKilled;
        public Text Counter;
        public SetSpriteImage imageCounter;
        public Button ReturnButton;
        public Button ReturnLauncherButton;

        public Button WatchRewardedAndContinueButton;

        public GameObject SaviorPanel;

        #endregion Canvas & Buttons

        #region Control

        /// <summary>
        /// Each skill button can be upgraded 6 times.
        /// </summary>
        private int counterLimit = GameProperties.SkillPointSizePerSkill;
        private int prevRank;
        int spendSkillPoint;

        #region SkillPointController
        int totalSkillPoint;
        public SkillPointController SkillPointController;
        #endregion

        #endregion Control

        #region Screen

        public Text ScoreText;
        public Text SkillPointText;
        #endregion Screen;

        #region Field

        private List<ISubscriber> subscribers = new List<ISubscriber>();
        private GameEvents gameEvent;
        private int lightningPower;
        private bool isLightningCoolingDown;

        public string prevVictimName = string.Empty;

        #endregion Field

        #region Property        

        /// <summary>
        /// Rank is points spent divided by SkillTypeCount. For example, going from 5 to 6 points
        /// spent moves the rank from 0 to 1, so RankChanged(1) fires before SpendedSkillPoint(6).
        /// Every set fires SpendedSkillPoint, even when the rank holds.
        /// </summary>
        public int SpendSkillPoint 
        {
            get { return spendSkillPoint; }
            set
            {                
                spendSkillPoint = value;
                int currentRank = spendSkillPoint / GameProperties.SkillTypeCount;
                if (currentRank != prevRank)
                {
                    prevRank = currentRank;
                    foreach (var subscriber in subscribers)
                    {
                        subscriber.Notify(this, GameEvents.RankChanged, new IntegerEventArgs(currentRank));
                    }
                }
                foreach (var subscriber in subscribers)
                {
                    subscriber.Notify(this,GameEvents.SpendedSkillPoint,new IntegerEventArgs(spendSkillPoint));
                }            }
        }

        /// <summary>
        /// Each 100 points of power is one charge. At 250 the button is enabled unless cooling
        /// down, the fill is 0.5 and the text reads "2". At 150 the fill is 0.5 and the text is
        /// empty. At 100 the fill is 0, since 100 % 100 = 0.
        /// </summary>
        public int LightningPower
        {
            get
            {
                return lightningPower;
            }
            set
            {
                lightningPower = value;

                if (lightningPower >= 100)
                {
                    if (!isLightningCoolingDown)
                    {
                        LightningButton.interactable = true;
                    }
                }
                else
                {
                    LightningButton.interactable = false;
                }

                LightningIndicator.fillAmount = (lightningPower % 100) / 100f;

                if (lightningPower >= 200)
                {
                    LightningButtonText.text = (lightningPower/100).ToString();
                }
                else
                {
                    LightningButtonText.text = string.Empty;
                }
            }
        }

        #endregion Property

        #region MonoBehaviour Methods

        /// <summary>
        /// Registering in Awake lets GameManager's sceneLoaded handler find this view when it wires
        /// subscribers.
        /// </summary>
        private void Awake()
        {
            GameManager.Instance.SetController(this);
            KillerBoardText.text = string.Empty;
        }

        private void Start()
        {
            LightningButton.onClick.AddListener(LightningButtonClickHandler);
            // A start value of 100 gives one ready charge.
            LightningPower = GameProperties.LightningPowerStartValue;
            if(LightningPower >=100)
            {
                LightningButton.interactable = true;
            }

            #region Skill Button Click Event Handler

            PlayerSpeed.onClick.AddListener(() => SkillButtonClickHandler(PlayerSpeed));
            LigthningRange.onClick.AddListener(() => SkillButtonClickHandler(LigthningRange));
            LigthningDamage.onClick.AddListener(() => SkillButtonClickHandler(LigthningDamage));
            BulletSpeed.onClick.AddListener(() => SkillButtonClickHandler(BulletSpeed));
            BulletReload.onClick.AddListener(() => SkillButtonClickHandler(BulletReload));
            BulletDamage.onClick.AddListener(() => SkillButtonClickHandler(BulletDamage));
            HealthRegen.onClick.AddListener(() => SkillButtonClickHandler(HealthRegen));
            HealthMax.onClick.AddListener(() => SkillButtonClickHandler(HealthMax));
            SkillWriteToScreen();

            #endregion

            ReturnButton.onClick.AddListener(ReturnButtonHandler);
            ReturnLauncherButton.onClick.AddListener(ReturnLauncherButtonHandler);
            WatchRewardedAndContinueButton.onClick.AddListener(WatchRewardedAndContinueButtonHandler);
        }

        /// <summary>
        /// The score and point labels are refreshed every frame, so changes made elsewhere show
        /// without events.
        /// </summary>
        private void Update()
        {
            ScoreWriteToScreen();
            SkillWriteToScreen();
        }

        private void ScoreWriteToScreen()
        {
            ScoreText.text = PhotonNetwork.player.GetScore().ToString();
        }

        private void SkillWriteToScreen()
        { 
            SkillPointText.text = SkillPointController.TotalSkillPoint.ToString();
        }

        #endregion MonoBehaviour Methods

        #region Private Player Methods

        /// <summary>
        /// Spends one point only when the button-limit check hasRoom passes and points remain.
        /// SpendSkillPoint++ can therefore raise rank events.
        /// </summary>
        private bool CheckSkillPoint(bool hasRoom)
        {
            if (SkillPointController.TotalSkillPoint > 0 && hasRoom)
            {
                SkillPointController.TotalSkillPoint--;
                SkillPointText.text = SkillPointController.TotalSkillPoint.ToString();
                SpendSkillPoint++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counter runs from 0 up to counterLimit. The sprite index is Counter - 1, so the first
        /// upgrade shows image 0. At the cap, CheckSkillPoint gets false and no point is spent.
        /// </summary>
        private bool UpgradeSkillButton(ButtonExtended button)
        {
            if (CheckSkillPoint(button.Counter < counterLimit))
            {
                button.Counter++;
                button.Background.SetImage(button.Counter - 1);

                return true;
            }
            return false;
        }

        /// <summary>
        /// A SkillChanged event goes out only after a point was actually spent. The gameEvent field
        /// keeps the last choice between calls.
        /// </summary>
        private void SkillButtonClickHandler(ButtonExtended button)
        {
            if(!UpgradeSkillButton(button))
            {
                return;
            }

            if (button == PlayerSpeed)
            {
                gameEvent = GameEvents.SkillChanged_PlayerSpeed;
            }
            else if (button == LigthningRange)
            {
                gameEvent = GameEvents.SkillChanged_LigthningRange;
            }
            else if (button == LigthningDamage)
            {
                gameEvent = GameEvents.SkillChanged_LigthningDamage;
            }
            else if (button == BulletSpeed)
            {
                gameEvent = GameEvents.SkillChanged_BulletSpeed;
            }
            else if (button == BulletReload)
            {
                gameEvent = GameEvents.SkillChanged_BulletReload;
            }
            else if (button == BulletDamage)
            {
                gameEvent = GameEvents.SkillChanged_BulletDamage;
            }
            else if (button == HealthRegen)
            {
                gameEvent = GameEvents.SkillChanged_HealthRegen;
            }
            else if (button == HealthMax)
            {
                gameEvent = GameEvents.SkillChanged_HealthMax;
            }

            foreach (var subscriber in subscribers)
            {
                subscriber.Notify(this,gameEvent,EventArgs.Empty);
            }
        }

        /// <summary>
        /// The interactable check also applies to gamepad presses routed through Notify. For
        /// example, 200 drops to 100 here, the button is disabled and refills during cooldown. At
        /// 100 it drops to 0 and stays disabled until a battery brings power back to 100.
        /// </summary>
        private void LightningButtonClickHandler()
        {
            if (!LightningButton.interactable)
            {
                return;
            }

            LightningPower -= 100;

            foreach (var subscriber in subscribers)
            {
                subscriber.Notify(this, GameEvents.LightningButtonClick, EventArgs.Empty);
            }

            LightningButton.interactable = false;

            if (LightningPower >= 100)
            {
                isLightningCoolingDown = true;
                LightningButton.image.fillAmount = 0;
                StartCoroutine(RefillLightningCooldown());
            }
        }

        /// <summary>
        /// The fill rises 0.01 per frame, so the cooldown lasts roughly 100 frames. During it the
        /// LightningPower setter will not re-enable the button.
        /// </summary>
        IEnumerator RefillLightningCooldown()
        {
            while (LightningButton.image.fillAmount < 1)
            {
                LightningButton.image.fillAmount += 0.01f;

                yield return null;
            }

            isLightningCoolingDown = false;
            LightningButton.interactable = true;
        }

        #endregion Private Player Methods

        #region Interface Methods

        public void AddSubscriber(ISubscriber subscriber)
        {
            subscribers.Add(subscriber);
        }

        /// <summary>
        /// For PlayerDead, index 0 is read as killerName and index 1 as victimName. A line is
        /// prepended only when killerName differs from prevVictimName, so the newest line is on
        /// top.
        /// </summary>
        public void Notify(object sender, GameEvents gameEvent, EventArgs eventArg)
        {
            switch (gameEvent)
            {
                case GameEvents.PlayerDead:
                    // KillerBoard Maintance
                    string victimName = (eventArg as StringEventArgs).StringArgs[1];
                    string killerName = (eventArg as StringEventArgs).StringArgs[0];

                    if (prevVictimName != killerName)
                    {
                        prevVictimName = killerName;
                        KillerBoardText.text = victimName + " killed " + killerName + "\n" + KillerBoardText.text;
                    }
                    break;

                case GameEvents.BatteryGathered:
                    // Battery pickups add their amount, which may cross 100 and re-enable
                    // lightning through the setter.
                    LightningPower += (eventArg as IntegerEventArgs).Integer;
                    break;

                case GameEvents.LightningGamepadButtonClick:
                    LightningButtonClickHandler();
                    break;

                case GameEvents.LocalPlayerDead:
                    string killer = (eventArg as StringEventArg).StringArg;
                    TextKilled.text = killer.ToUpper() + " KILLED YOU";

                    ControlGroup.gameObject.SetActive(false);
                    DeadCanvas.gameObject.SetActive(true);

                    SaviorPanel.SetActive(false);

                    startTime = Time.time;
                    // The coroutine is started by name because Unity's StopCoroutine(string) in
                    // ReturnButtonHandler only stops coroutines started that way.
                    StartCoroutine("CountForDisconnect");
                    break;

                default:
                    break;
            }
        }

        public void Reactivate()
        {
            ControlGroup.gameObject.SetActive(true);
            DeadCanvas.gameObject.SetActive(false);
        }

        float timeForCount = 6.9f;
        float startTime;
        int remainingSeconds = 6;

        /// <summary>
        /// The count is int(6.9 - elapsed). At 0 seconds it is 6 and shows image 5. At 1 second it
        /// is 5. Once elapsed passes 5.9 seconds it truncates to 0, the loop ends and the room is
        /// left.
        /// </summary>
        IEnumerator CountForDisconnect()
        {
            while(remainingSeconds > 0)
            {
                remainingSeconds = (int) (timeForCount - (Time.time - startTime));
                imageCounter.Set(remainingSeconds-1);
                yield return null;
            }
            PhotonNetwork.LeaveRoom();
        }

        void WatchRewardedAndContinueButtonHandler()
        {
            // If this client is master and another player exists, the master role moves to that
            // next player.
            if (PhotonNetwork.isMasterClient && PhotonNetwork.masterClient.GetNext() != null)
            {
                PhotonNetwork.SetMasterClient(PhotonNetwork.masterClient.GetNext());
            }

            // Setting Savior makes OnLeftRoom choose the savior scene. GameManager, as a
            // subscriber, receives RewardedVideoButtonClicked and shows the rewarded video.
            GameManager.Instance.Savior = true;
            foreach (var subscriber in subscribers)
            {
                subscriber.Notify(this, GameEvents.RewardedVideoButtonClicked, EventArgs.Empty);
            }
        }

        void ReturnLauncherButtonHandler()
        {
            GameManager.Instance.SaviorPanel = false;
            PhotonNetwork.LeaveRoom();
        }

        /// <summary>
        /// Stopping the countdown first keeps it from calling LeaveRoom a second time.
        /// </summary>
        void ReturnButtonHandler()
        {
            StopCoroutine("CountForDisconnect");
            PhotonNetwork.LeaveRoom();
        }

        #endregion Interface Methods
    }
}
