using UnityEngine;
using UnityEngine.UI;

namespace com.jalnevo.zombieiomadness
{
    class ScoreBoardController : MonoBehaviour
    {
        public Text ScoreBoardText;
        private float cooldown = 0.5f;
        private float timer = 0f;
        private void Update()
        {
            // The board rebuilds only every 0.5 s, not every frame.
            if (timer == 0f)
            {
                ScoreBoardText.text = string.Empty;
                PhotonPlayer[] array = PhotonNetwork.playerList;
                System.Array.Sort(array, delegate (PhotonPlayer a, PhotonPlayer b)
                {
                    // Sorts ascending, then reverses so the highest score comes first.
                    return a.GetScore().CompareTo(b.GetScore());
                });
                System.Array.Reverse(array);

                for (int i = 0; i < array.Length; i++)
                {
                    string str = string.Empty;
                    string temp = string.Empty;
                    // Ranks 1 to 9 get one leading space so they line up with two-digit ranks.
                    if (i < 9)
                        temp = " ";
                    if (array[i].IsLocal)
                        str = "<b><color=#00ff00ff>" + temp + (i + 1).ToString() + "." + array[i].NickName + "</color></b>";
                    else
                        str = "<b><color=white>" + temp + (i + 1).ToString() + "." + array[i].NickName + "</color></b>";

                    ScoreBoardText.text += str + "\n";
                }
            }
            timer += Time.deltaTime;

            if (timer >= cooldown)
                timer = 0f;
        }
    }
}
