// The game scene "2_Game_Scene" and the prefabs it spawns, as the editor would hold them, built in code.
using CnControls;
using com.jalnevo.zombieiomadness;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Builds the game scene's objects and registers the prefabs that scene spawns.
    /// </summary>
    static class GameScene
    {
        public static void Build()
        {
            // Four empty root objects, told apart by their tags.
            Object("PlayerContainer", null, "Player Container");
            Object("DeadPlayerContainer", null, "Dead Player Container");
            Object("ZombieContainer", null, "Zombie Container");
            Object("BulletContainer", null, "Bullet Container");
            Make<SetScale>("Ground");

            // The camera starts 20 units above the origin. CameraController only moves x and z, so
            // this height is kept for the whole game.
            GameObject camera = Object("Main Camera", null, "MainCamera");
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraController>();
            camera.transform.position = new Vector3(0, 20, 0);

            VirtualPlayer virtualPlayer = Make<VirtualPlayer>("VirtualPlayer");
            // The Rigidbody is added here and also handed to the script's field, and the object
            // sits half a unit above the ground.
            virtualPlayer.VirtualPlayerRigidbody = virtualPlayer.gameObject.AddComponent<Rigidbody>();
            virtualPlayer.transform.position = new Vector3(0, 0.5f, 0);
            PlayerController playerController = Make<PlayerController>("PlayerController");
            // These names match prefabs registered in RegisterPrefabs, which Scenes.Register calls
            // when it registers this scene, ahead of any load that runs Build.
            playerController.RealPlayerPrefab = Resources.Load<GameObject>("Real Player");
            playerController.BulletPrefab = Resources.Load<GameObject>("Bullet Prefab");
            playerController.VirtualPlayer = virtualPlayer;

            Make<DeadSplashController>("DeadSplashController").DeadSplashPrefab = Resources.Load<GameObject>("DeadSplashPrefab");
            Make<ZombieSpawner>("ZombieSpawner");
            Make<GamepadController>("GamepadController");
            Make<KeyboardController>("KeyboardController");
            SkillPointController skillPointController = Make<SkillPointController>("SkillPointController");

            Transform hud = Make<Canvas>("Hud").transform;
            // The score board text lives under the Hud canvas, next to the view's text fields
            // added further down.
            Make<ScoreBoardController>("ScoreBoardController", hud).ScoreBoardText = Make<Text>("ScoreBoardText", hud);

            Canvas control = Make<Canvas>("ControlGroup");
            VirtualJoystickController joysticks = Make<VirtualJoystickController>("VirtualJoystickController", control.transform);
            // SimpleJoystick measures the finger's offset from its own transform, so these
            // positions are the stick centres: one at (150, 150), the other at (1130, 150).
            joysticks.JoystickPosition = Make<SimpleJoystick>("JoystickPosition", control.transform);
            joysticks.JoystickPosition.transform.position = new Vector3(150, 150, 0);
            joysticks.JoystickRotation = Make<SimpleJoystick>("JoystickRotation", control.transform);
            joysticks.JoystickRotation.transform.position = new Vector3(1130, 150, 0);

            GameSceneViewController view = Make<GameSceneViewController>("GameSceneViewController");
            view.SkillPointController = skillPointController;
            view.ScoreText = Make<Text>("ScoreText", hud);
            view.SkillPointText = Make<Text>("SkillPointText", hud);
            view.KillerBoardText = Make<Text>("KillerBoardText", hud);
            view.ControlGroup = control;
            view.LightningButton = Button<Button>("LightningButton", control.transform);
            // The text and the indicator are children of the lightning button, so they go inactive
            // along with it.
            view.LightningButtonText = Make<Text>("LightningButtonText", view.LightningButton.transform);
            view.LightningIndicator = Make<Image>("LightningIndicator", view.LightningButton.transform);
            view.LightningIndicator.sprite = new Sprite("LightningIndicator");
            view.LightningIndicator.gameObject.AddComponent<LightningPowerController>();
            // Each skill is a ButtonExtended with its own background child (see Skill). The names
            // are kept exactly as the view's fields spell them.
            view.PlayerSpeed = Skill("PlayerSpeed", control.transform);
            view.LigthningRange = Skill("LigthningRange", control.transform);
            view.LigthningDamage = Skill("LigthningDamage", control.transform);
            view.BulletSpeed = Skill("BulletSpeed", control.transform);
            view.BulletReload = Skill("BulletReload", control.transform);
            view.BulletDamage = Skill("BulletDamage", control.transform);
            view.HealthRegen = Skill("HealthRegen", control.transform);
            view.HealthMax = Skill("HealthMax", control.transform);

            view.DeadCanvas = Make<Canvas>("DeadCanvas");
            Transform dead = view.DeadCanvas.transform;
            view.TextKilled = Make<Text>("TextKilled", dead);
            view.Counter = Make<Text>("Counter", dead);
            view.imageCounter = Make<SetSpriteImage>("imageCounter", dead);
            view.imageCounter.Image = view.imageCounter.gameObject.AddComponent<Image>();
            // Six counter sprites, "Counter 1" to "Counter 6".
            view.imageCounter.SpriteImageList = Sprites("Counter", 6);
            view.ReturnButton = Button<Button>("ReturnButton", dead);
            view.ReturnLauncherButton = Button<Button>("ReturnLauncherButton", dead);
            view.WatchRewardedAndContinueButton = Button<Button>("WatchRewardedAndContinueButton", dead);
            view.SaviorPanel = Object("SaviorPanel", dead);
            view.SaviorPanel.AddComponent<Image>().sprite = new Sprite("SaviorPanel");
            // Deactivated last, after every child is made, so the whole dead screen starts hidden.
            // Session's Find and Click then report its children as not on the screen or off until
            // the game turns the canvas on.
            view.DeadCanvas.gameObject.SetActive(false);
        }

        /// <summary>
        /// The background child takes six level sprites, for example "PlayerSpeed Level 1" to
        /// "PlayerSpeed Level 6".
        /// </summary>
        static ButtonExtended Skill(string name, Transform parent)
        {
            ButtonExtended button = Button<ButtonExtended>(name, parent);
            button.Background = Make<SkillButtonBackgroundController>(name + "Background", button.transform);
            button.Background.BackgroundImage = button.Background.gameObject.AddComponent<Image>();
            button.Background.Images = Sprites(name + " Level", 6);
            return button;
        }

        static HealthBarController HealthBar(Transform parent)
        {
            // A child object named "Healthbar" that carries its own PhotonView, a SpriteRenderer,
            // and ten sprites, "Health 1" to "Health 10".
            GameObject bar = Object("Healthbar", parent);
            bar.AddComponent<PhotonView>();
            bar.AddComponent<SpriteRenderer>();
            HealthBarController controller = bar.AddComponent<HealthBarController>();
            controller.Sprites = Sprites("Health", 10);
            return controller;
        }

        static void Item<T>(string name) where T : Component
        {
            // Pickup prefab with a kinematic body and a trigger box, so it detects overlaps
            // without being pushed. The script type comes from T and the sprite takes the prefab's
            // name.
            Engine.RegisterPrefab(name, item =>
            {
                item.AddComponent<PhotonView>();
                item.AddComponent<Rigidbody>().isKinematic = true;
                Collider<BoxCollider>(item, true);
                item.AddComponent<T>();
                Sprite(item, name);
            });
        }

        public static void RegisterPrefabs()
        {
            // Each lambda adds the prefab's parts onto the root object the Engine passes in.
            Engine.RegisterPrefab("Real Player", root =>
            {
                root.tag = "Real Player";
                root.AddComponent<PhotonView>();
                root.AddComponent<Rigidbody>();
                Collider<BoxCollider>(root, false);
                HealthController health = root.AddComponent<HealthController>();
                // The health bar is built before RealPlayer is added, so the player's Healthbar
                // field can take the bar's object further down.
                health.HealthBarController = HealthBar(root.transform);
                RealPlayer player = root.AddComponent<RealPlayer>();
                root.AddComponent<SetParent>().Container = SetParent.ContainerType.PlayerContainer;
                player.HealthController = health;
                player.Healthbar = health.HealthBarController.gameObject;

                player.PlayerRotationObject = Object("PlayerRotationObject", root.transform).transform;
                // The skin's sprite renderer goes on the rotation child, not the root, so turning
                // that child turns only the skin. Shadow is a separate child with its own sprite.
                player.SetSpriteImage = player.PlayerRotationObject.gameObject.AddComponent<SetSpriteImage>();
                player.SetSpriteImage.SpriteRenderer = player.PlayerRotationObject.gameObject.AddComponent<SpriteRenderer>();
                player.SetSpriteImage.SpriteImageList = Sprites("Skin", 6);
                player.Shadow = Object("Shadow", root.transform);
                Sprite(player.Shadow, "Shadow");

                player.RankController = Make<RankController>("RankController", root.transform);
                player.RankController.spriteRenderer = player.RankController.gameObject.AddComponent<SpriteRenderer>();
                player.RankController.rankSprites = Sprites("Rank", 6);
                player.RankController.PV = player.RankController.gameObject.AddComponent<PhotonView>();

                player.LightningEffect = Object("LightningEffect", root.transform);
                // Scaled up six times, with a Rotater, and left inactive until it is switched on.
                player.LightningEffect.transform.localScale = new Vector3(6, 6, 1);
                Sprite(player.LightningEffect, "Lightning");
                player.LightningEffect.AddComponent<Rotater>();
                player.LightningEffect.SetActive(false);

                player.NicknameTextMesh = Make<TextMesh>("NicknameTextMesh", root.transform);
                // Session's show prints a TextMesh only when its object has no MeshRenderer or
                // that renderer is enabled.
                player.NicknameTextMesh.gameObject.AddComponent<MeshRenderer>();
            });

            Engine.RegisterPrefab("Bullet Prefab", bullet =>
            {
                bullet.AddComponent<PhotonView>();
                bullet.AddComponent<Rigidbody>().isKinematic = true;
                // Bullet moves itself through its transform in Update and hits through
                // OnTriggerEnter. That is why the body is kinematic and the sphere, 0.15 in
                // radius, is a trigger.
                Collider<SphereCollider>(bullet, true).radius = 0.15f;
                bullet.AddComponent<Bullet>();
                bullet.AddComponent<SetParent>().Container = SetParent.ContainerType.BulletContainer;
                Sprite(bullet, "Bullet");
            });

            Engine.RegisterPrefab("Zombie Prefab", zombie =>
            {
                zombie.tag = "Zombie";
                zombie.AddComponent<PhotonView>();
                zombie.AddComponent<Rigidbody>();
                // Unlike the bullet, a zombie has a solid box and a non-kinematic body.
                Collider<BoxCollider>(zombie, false);
                zombie.AddComponent<HealthController>().HealthBarController = HealthBar(zombie.transform);
                zombie.AddComponent<Zombie>();
                zombie.AddComponent<SetParent>().Container = SetParent.ContainerType.ZombieContainer;
                Sprite(zombie, "Zombie");
            });

            Item<SkillItemScript>("Skill Item Prefab");
            Item<ItemScript>("Battery Prefab");
            // Only a sprite: DeadSplashController places copies of it using the prefab's own
            // rotation.
            Engine.RegisterPrefab("DeadSplashPrefab", splash => Sprite(splash, "Dead Splash"));
        }
    }
}
