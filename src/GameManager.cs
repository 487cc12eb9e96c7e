/*
 * Acts as the long-lived singleton hub. Scene controllers hand themselves to it through
 * SetController in their Awake, and it wires them to each other when a scene loads. It takes
 * launcher and ad events through Notify and drives the Photon flow: connect, then join or create a
 * room, load the game scene, and on leaving go to the savior or launcher scene. Initialize must
 * run before any scene load so the sceneLoaded hook exists. Skill points, the rewarded-ad flags
 * and the Savior flag live here so they last across scene changes.
 */
using com.jalnevo.framework;
using ExitGames.Client.Photon;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace com.jalnevo.zombieiomadness
{
    class GameManager : SingletonPunBehaviour<GameManager>, ISubscriber
    {
        /// <summary>
        /// Captured from the current room on each game scene load. OnConnectedToMaster rejoins this
        /// name when Savior is set.
        /// </summary>
        public string RoomName;

        #region Controller References

        /// <summary>
        /// Each controller reference below stays null until that controller calls SetController.
        /// Anything that dereferences one must run after its scene's Awake calls.
        /// </summary>
        private LauncherSceneController launcherSceneController;
        private LauncherSceneViewController launcherSceneViewController;
        private GameSceneViewController gameSceneViewController;

        private VirtualJoystickController virtualJoystickController;
        private KeyboardController keyboardController;
        private GamepadController gamepadController;

        private PlayerController playerController;
        private CameraController cameraController;
        private DeadSplashController deadSplashController;

        private SkillPointController skillPointController;

        #endregion Controller References

        #region Field

        private string playerNickname;
        private string customRoomName;

        private OneSignalController onesignalController;

        /// <summary>
        /// Set on the first Play click. From then on, every launcher scene load rolls the 50%
        /// interstitial chance.
        /// </summary>
        private bool interstitialCanShow;
        /// <summary>
        /// Tells a user-requested join apart from a Savior rejoin in OnConnectedToMaster. It is
        /// cleared once a room is joined or a connect attempt fails.
        /// </summary>
        private bool isPlayButtonClicked;
        private string currentScene;
        private int skillPoint;
        private bool adMobRewardedLoaded;

        /// <summary>
        /// Cleared whenever the application is paused.
        /// </summary>
        public bool SaviorState;

        /// <summary>
        /// These two guards limit each rewarded callback to one +6 credit per launcher visit.
        /// OnJoinedRoom resets both when it heads into the game scene.
        /// </summary>
        private bool isRewardedWatched;
        private bool isRewardedClicked;

        #endregion Field

        #region Property

        /// <summary>
        /// When true, OnLeftRoom loads the savior scene instead of the launcher, and
        /// OnConnectedToMaster rejoins RoomName. Each game scene load resets it to false.
        /// </summary>
        public bool Savior;

        public bool SaviorPanel;

        /// <summary>
        /// The setter pushes the name to the input field, the Photon player name and PlayerPrefs,
        /// then re-evaluates Play. It dereferences launcherSceneViewController, so it must only be
        /// set while the launcher view is registered. An empty name disables Play.
        /// </summary>
        protected string PlayerNickname
        {
            get
            {
                return playerNickname;
            }
            set
            {
                playerNickname = value;
                launcherSceneViewController.NicknameInputField.text = playerNickname;
                PhotonNetwork.playerName = playerNickname;
                PlayerPrefs.SetString(GameProperties.PlayerNicknamePrefKey, playerNickname);
                CheckRoomEntry();
            }
        }

        /// <summary>
        /// Setting this only refreshes the label when the launcher view is registered. In the game
        /// scene the value still changes silently and is shown on the next launcher load.
        /// </summary>
        public int SkillPoint
        {
            get { return skillPoint; }
            set
            {
                skillPoint = value;
                if (launcherSceneViewController != null)
                {
                    launcherSceneViewController.YourSkillPointText.text = skillPoint.ToString();
                }
            }
        }

        /// <summary>
        /// Mirrors the ad-loaded state onto the launcher's rewarded button when that view exists.
        /// Otherwise the value waits for the next launcher load.
        /// </summary>
        public bool AdMobRewardedLoaded
        {
            get { return adMobRewardedLoaded; }
            set
            {
                adMobRewardedLoaded = value;
                if (launcherSceneViewController != null)
                {
                    launcherSceneViewController.RewardedButtonInteractable(adMobRewardedLoaded);
                }
            }
        }

        #endregion Property

        #region Public Methods

        /// <summary>
        /// With autoJoinLobby off, a connect lands on the master server and raises
        /// OnConnectedToMaster, where the join happens. automaticallySyncScene makes
        /// PhotonNetwork.LoadLevel apply to the room's other clients.
        /// </summary>
        internal void Initialize()
        {
            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
            SetResolution();
            PhotonNetwork.logLevel = GameProperties.LogLevel;
            PhotonNetwork.autoJoinLobby = false;
            PhotonNetwork.automaticallySyncScene = true;
            PhotonNetwork.BackgroundTimeout = 0;
        }

        /// <summary>
        /// Fixes the width and scales the height to keep the screen's aspect ratio. For example, on
        /// 1920x1080 the width becomes 1280 and the height 1280 / (1920 / 1080) = 720, in
        /// fullscreen.
        /// </summary>
        private void SetResolution()
        {
            float oldWidth = Screen.width;
            float oldHeight = Screen.height;
            float width = GameProperties.ScreenWidth;
            float height = width / (oldWidth / oldHeight);
            Screen.SetResolution((int)width, (int)height, true);
        }

        /// <summary>
        /// Unity raises sceneLoaded after the scene's Awake calls. That means every controller
        /// registered through SetController is already set when this runs.
        /// </summary>
        private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
        {
            currentScene = scene.name;
            if (currentScene == GameProperties.LauncherSceneName)
            {
                // Only a stored, non-empty nickname is restored. Otherwise the input stays as the
                // scene built it, and Play waits for a nickname event.
                if (PlayerPrefs.HasKey(GameProperties.PlayerNicknamePrefKey) && !string.IsNullOrEmpty(PlayerPrefs.GetString(GameProperties.PlayerNicknamePrefKey)))
                {
                    PlayerNickname = PlayerPrefs.GetString(GameProperties.PlayerNicknamePrefKey);
                }

                launcherSceneViewController.PhotonGameVersionText.text = GameProperties.GameVersion;
                launcherSceneViewController.RewardedButtonInteractable(AdMobRewardedLoaded);
                launcherSceneViewController.YourSkillPointText.text = skillPoint.ToString();
                if(interstitialCanShow)
                {
                    // Range(0, 100) on ints returns 0 to 99. Values 50 to 99 show the ad, which is
                    // 50 of 100 outcomes, an even chance.
                    int percent = UnityEngine.Random.Range(0, 100);
                    if(percent>=50)
                    {
                        AdMobController.Instance.Show_InterstitialAd();
                     }
                    
                }
            }
            else if (currentScene == GameProperties.GameSceneName)
            {
                // Joystick and gamepad input drive the player, and the gamepad's lightning press
                // also reaches the game view. Player events feed the camera and the game view, and
                // the game view's skill events feed the player.
                virtualJoystickController.AddSubscriber(playerController);
                gamepadController.AddSubscriber(playerController);
                gamepadController.AddSubscriber(gameSceneViewController);
                playerController.AddSubscriber(cameraController);
                gameSceneViewController.AddSubscriber(playerController);
                playerController.AddSubscriber(gameSceneViewController);
                Savior = false;
                // PhotonNetwork.room must be non-null here, since this scene is only loaded from
                // OnJoinedRoom.
                RoomName = PhotonNetwork.room.Name;
                onesignalController.SendNotificationToUs();
            }
        }

        /// <summary>
        /// These Register methods let objects spawned during play subscribe the game scene's
        /// controllers. They must be called after those controllers have registered, or the
        /// subscriber added is null.
        /// </summary>
        public void RegisterRealPlayer(RealPlayer realPlayer) 
        {
            realPlayer.AddSubscriber(playerController);
        }

        public void RegisterForDeadSplash(Zombie zombie)
        {
            zombie.AddSubscriber(deadSplashController);
        }

        public void RegisterForDeadSplash(RealPlayer realPlayer)
        {
            realPlayer.AddSubscriber(deadSplashController);
        }

        public void RegisterBattery(ItemScript item)
        {
            item.AddSubscriber(gameSceneViewController);
        }

        public void RegisterSkillItem(SkillItemScript skillItem)
        {
            skillItem.AddSubscriber(skillPointController);
        }

        /// <summary>
        /// GameManager subscribes to AdMob before initializing it, so AdMobRewardedLoaded
        /// notifications that arrive during or after initialization reach Notify.
        /// </summary>
        private void Awake()
        {
            onesignalController = gameObject.AddComponent<OneSignalController>();
            AdMobController.Instance.AddSubscriber(this);
            AdMobController.Instance.Initialize();
        }

        void Start()
        {
            
        }

        private void Update()
        {
            // Escape acts per scene. In the game it leaves the room, which continues in
            // OnLeftRoom. In the launcher it quits the app.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (SceneManager.GetActiveScene().name == GameProperties.GameSceneName)
                {
                    PhotonNetwork.LeaveRoom();
                }
                else if (SceneManager.GetActiveScene().name == GameProperties.LauncherSceneName)
                {
                    Application.Quit();
                }
            }
        }

        private void OnApplicationQuit()
        {
            PhotonNetwork.Disconnect();
        }

        private void OnApplicationPause(bool pause)
        {
            // A pause during play drops the Photon connection. In other scenes only SaviorState is
            // cleared.
            if (pause)
            {
                if (SceneManager.GetActiveScene().name == GameProperties.GameSceneName)
                {
                    PhotonNetwork.Disconnect();
                }

                SaviorState = false;
            }
            else
            {

            }
        }

        private void OnApplicationFocus(bool focus)
        {
            
        }

        /// <summary>
        /// Dispatch goes by the compile-time type T, not the object's runtime type. A caller must
        /// pass the exact controller type, as the controllers do with "this", or nothing is stored.
        /// Both view controllers also subscribe GameManager so their button and input events reach
        /// Notify.
        /// </summary>
        public void SetController<T>(T t)
        {
            if (typeof(T) == typeof(LauncherSceneController))
            {
                launcherSceneController = t as LauncherSceneController;
            }
            else if (typeof(T) == typeof(LauncherSceneViewController))
            {
                launcherSceneViewController = t as LauncherSceneViewController;
                launcherSceneViewController.AddSubscriber(this);
            }

            else if (typeof(T) == typeof(VirtualJoystickController))
            {
                virtualJoystickController = t as VirtualJoystickController;
            }
            else if (typeof(T) == typeof(KeyboardController))
            {
                keyboardController = t as KeyboardController;
            }
            else if (typeof(T) == typeof(PlayerController))
            {
                playerController = t as PlayerController;
            }
            else if (typeof(T) == typeof(CameraController))
            {
                cameraController = t as CameraController;
            }
            else if (typeof(T) == typeof(GameSceneViewController))
            {
                gameSceneViewController = t as GameSceneViewController;
                gameSceneViewController.AddSubscriber(this);
            }
            else if (typeof(T) == typeof(DeadSplashController))
            {
                deadSplashController = t as DeadSplashController;
            }
            else if(typeof(T) == typeof(GamepadController))
            {
                gamepadController = t as GamepadController;
            }
            else if (typeof(T) == typeof(SkillPointController))
            {
                skillPointController = t as SkillPointController;
            }
        }

        /// <summary>
        /// Each case casts eventArg with "as". A sender passing the wrong argument type yields null
        /// and a NullReferenceException on the property read.
        /// </summary>
        public void Notify(object sender, GameEvents gameEvent, EventArgs eventArg)
        {
            switch (gameEvent)
            {
                case GameEvents.PlayButtonClicked:
                    // Play is disabled at once so a second click cannot start another join. When
                    // offline, the join is deferred to OnConnectedToMaster. When online, it joins
                    // right away: a random room for an empty room name, or join-or-create of the
                    // named room capped at MaxPlayersPerRoom.
                    interstitialCanShow = true;
                    launcherSceneViewController.PlayButton.interactable = false;
                    isPlayButtonClicked = true;
                    if (!PhotonNetwork.connected)
                    {
                        PhotonNetwork.ConnectUsingSettings(GameProperties.GameVersion);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(customRoomName))
                        {
                            PhotonNetwork.JoinRandomRoom();
                        }
                        else
                        {
                            PhotonNetwork.JoinOrCreateRoom(customRoomName, new RoomOptions { MaxPlayers = GameProperties.MaxPlayersPerRoom }, null);
                        }
                    }
                    break;

                case GameEvents.RewardedVideoButtonClicked:  // AdMobi ile ilgili
                    // The button is marked not loaded before the ad is shown. It becomes usable
                    // again only when AdMob reports another load.
                    AdMobRewardedLoaded = false;
                    AdMobController.Instance.Show_RewardBasedVideoAd();
                    break;

                case GameEvents.NicknameInputFieldValueChanged:
                    PlayerNickname = (eventArg as StringEventArg).StringArg;
                    break;

                case GameEvents.RoomNameInputFieldValueChanged:
                    customRoomName = (eventArg as StringEventArg).StringArg;
                    break;
                // A click and a full watch each add 6 points, once per launcher visit. For
                // example, clicking and then watching in the same visit takes SkillPoint from 0 to
                // 12. Outside the launcher these callbacks add nothing.
                case GameEvents.AdMobRewardedAdClicked:

                    if(currentScene == GameProperties.LauncherSceneName && !isRewardedClicked)
                    {
                        isRewardedClicked = true;
                        SkillPoint += 6;
                    }
                    break;
                case GameEvents.AdMobRewardedAdWatched:
                    if (currentScene == GameProperties.LauncherSceneName)
                    {
                        if(!isRewardedWatched)
                        {
                            isRewardedWatched = true;
                            SkillPoint += 6;
                        }
                        
                    }
                    else if (currentScene == GameProperties.GameSceneName)
                    {
                        //FreePlaceHolder for Special Purpose
                    }
                    break;
                case GameEvents.AdMobRewardedLoaded:
                    AdMobRewardedLoaded = true;
                    break;
                case GameEvents.RewardedVideoButtonClickedInGame:
                    break;
                default:
                    break;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Keeps the rule that Play is enabled only while the nickname is non-empty.
        /// </summary>
        private void CheckRoomEntry()
        {
            // The launcher's view is gone in the game scene, where a timeout also lands here.
            if (launcherSceneViewController == null) return;
            launcherSceneViewController.PlayButton.interactable = !string.IsNullOrEmpty(PlayerNickname);
        }

        #endregion Private Methods

        // Photon Methods ...

        public override void OnJoinedRoom()
        {
            // Clearing the flag stops a later reconnect to master from joining a second room.
            // PhotonNetwork.LoadLevel is used so the scene sync set in Initialize applies.
            isPlayButtonClicked = false;
            if (currentScene != GameProperties.GameSceneName)
            {                
                isRewardedWatched = false;
                isRewardedClicked = false;
                PhotonNetwork.LoadLevel(GameProperties.GameSceneName);
            }
        }

        /// <summary>
        /// A null room name lets the Photon server assign one, so a failed random join always ends
        /// in a new room of up to MaxPlayersPerRoom players.
        /// </summary>
        public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
            PhotonNetwork.CreateRoom(null, new RoomOptions { MaxPlayers = GameProperties.MaxPlayersPerRoom }, null);
        }

        /// <summary>
        /// A user-started Play takes priority. Otherwise a set Savior flag rejoins the last room by
        /// name. With neither set, the connection just idles on master.
        /// </summary>
        public override void OnConnectedToMaster()
        {
            if (isPlayButtonClicked)
            {
                if (string.IsNullOrEmpty(customRoomName))
                {
                    PhotonNetwork.JoinRandomRoom();
                }
                else
                {
                    PhotonNetwork.JoinOrCreateRoom(customRoomName, new RoomOptions { MaxPlayers = GameProperties.MaxPlayersPerRoom }, null);
                }
            }
            else if (Savior)
            {
                PhotonNetwork.ReJoinRoom(RoomName);
            }
        }

        public override void OnConnectedToPhoton()
        {
        }

        /// <summary>
        /// Every cause is only logged. A client timeout also re-evaluates Play, because the connect
        /// flow that disabled it has ended.
        /// </summary>
        public override void OnConnectionFail(DisconnectCause cause)
        {            
            switch (cause)
            {
                case DisconnectCause.DisconnectByServerUserLimit:
                    Debug.Log("DisconnectByServerUserLimit");
                    break;
                case DisconnectCause.ExceptionOnConnect:
                    Debug.Log("ExceptionOnConnect");
                    break;
                case DisconnectCause.DisconnectByServerTimeout:
                    Debug.Log("DisconnectByServerTimeout");
                    break;
                case DisconnectCause.DisconnectByServerLogic:
                    Debug.Log("DisconnectByServerLogic");
                    break;
                case DisconnectCause.Exception:
                    Debug.Log("Exception");
                    break;
                case DisconnectCause.InvalidAuthentication:
                    Debug.Log("InvalidAuthentication");
                    break;
                case DisconnectCause.MaxCcuReached:
                    Debug.Log("MaxCcuReached");
                    break;
                case DisconnectCause.InvalidRegion:
                    Debug.Log("InvalidRegion");
                    break;
                case DisconnectCause.SecurityExceptionOnConnect:
                    Debug.Log("SecurityExceptionOnConnect");
                    break;
                case DisconnectCause.DisconnectByClientTimeout:
                    Debug.Log("DisconnectByClientTimeout");
                    CheckRoomEntry();
                    break;
                case DisconnectCause.InternalReceiveException:
                    Debug.Log("InternalReceiveException");
                    break;
                case DisconnectCause.AuthenticationTicketExpired:
                    Debug.Log("AuthenticationTicketExpired");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The Savior path keeps skill points and score for the continue flow. The normal path
        /// zeroes both before returning to the launcher.
        /// </summary>
        public override void OnLeftRoom()
        {
            if (Savior)
            {
                SceneManager.LoadSceneAsync(GameProperties.SavoirSceneName);                
            }
            else
            {
                SkillPoint = 0;
                PhotonNetwork.player.SetScore(0);
                SceneManager.LoadSceneAsync(GameProperties.LauncherSceneName);
            }
        }

        public override void OnFailedToConnectToPhoton(DisconnectCause cause)
        {          
            // Any failed connect turns Play back on, so the player can try again.
            isPlayButtonClicked = false;
            CheckRoomEntry();
            // Only the cause name is logged. Play is already re-enabled above when a nickname
            // exists.
            switch (cause)
            {
                case DisconnectCause.DisconnectByServerUserLimit:
                    Debug.Log("DisconnectByServerUserLimit");
                    break;
                case DisconnectCause.ExceptionOnConnect:
                    Debug.Log("ExceptionOnConnect");
                    break;
                case DisconnectCause.DisconnectByServerTimeout:
                    Debug.Log("DisconnectByServerTimeout");
                    break;
                case DisconnectCause.DisconnectByServerLogic:
                    Debug.Log("DisconnectByServerLogic");
                    break;
                case DisconnectCause.Exception:
                    Debug.Log("Exception");
                    break;
                case DisconnectCause.InvalidAuthentication:
                    Debug.Log("InvalidAuthentication");
                    break;
                case DisconnectCause.MaxCcuReached:
                    Debug.Log("MaxCcuReached");
                    break;
                case DisconnectCause.InvalidRegion:
                    Debug.Log("InvalidRegion");
                    break;
                case DisconnectCause.SecurityExceptionOnConnect:
                    Debug.Log("SecurityExceptionOnConnect");
                    break;
                case DisconnectCause.DisconnectByClientTimeout:
                    Debug.Log("DisconnectByClientTimeout");
                    break;
                case DisconnectCause.InternalReceiveException:
                    Debug.Log("InternalReceiveException");
                    break;
                case DisconnectCause.AuthenticationTicketExpired:
                    Debug.Log("AuthenticationTicketExpired");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clearing the kill board's repeat guard lets the next kill line show even if it matches
        /// the last one. This assumes the game view is registered.
        /// </summary>
        public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
            gameSceneViewController.prevVictimName = string.Empty;
        }
    }
}
