// The scenes and prefabs that the editor would hold, built in code. Names follow the scripts' fields and Resources names.
using com.jalnevo.zombieiomadness;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene(GameProperties.InitializeSceneName, () => Make<InitializeSceneController>("InitializeSceneController"));
            Engine.RegisterScene(GameProperties.LauncherSceneName, Launcher);
            Engine.RegisterScene(GameProperties.GameSceneName, GameScene.Build);
            // The savior scene only bridges the rejoin; GameManager drives it.
            Engine.RegisterScene(GameProperties.SavoirSceneName, () => { });
            GameScene.RegisterPrefabs();
        }

        static void Launcher()
        {
            Make<LauncherSceneController>("LauncherSceneController");
            Transform canvas = Make<Canvas>("Canvas").transform;
            LauncherSceneViewController controller = Make<LauncherSceneViewController>("LauncherSceneViewController", canvas);
            controller.PlayButton = Button<Button>("PlayButton", canvas);
            // Off until a nickname is there, as the scene holds it.
            controller.PlayButton.interactable = false;
            controller.RewardedVideoButton = Button<Button>("RewardedVideoButton", canvas);
            controller.NicknameInputField = Make<InputField>("NicknameInputField", canvas);
            controller.RoomNameInputField = Make<InputField>("RoomNameInputField", canvas);
            controller.PhotonGameVersionText = Make<Text>("PhotonGameVersionText", canvas);
            controller.YourSkillPointText = Make<Text>("YourSkillPointText", canvas);
        }
    }
}
