/*
 * Rebuilds a text list of all room players every half second, ordered from highest score to
 * lowest, with the local player in green and everyone else in white. The list is drawn on the
 * first frame and again each time the timer passes 0.5 s and resets to zero.
 */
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
            if (timer == 0f)
            {
                ScoreBoardText.text = string.Empty;
                PhotonPlayer[] players = PhotonNetwork.playerList;
                // Sorts ascending and then reverses to put the highest score first; players with
                // equal scores have no fixed order.
                System.Array.Sort(players, delegate (PhotonPlayer a, PhotonPlayer b)
                {
                    return a.GetScore().CompareTo(b.GetScore());
                });
                System.Array.Reverse(players);

                for (int i = 0; i < players.Length; i++)
                {
                    string line = string.Empty;
                    string padding = string.Empty;
                    // Ranks 1 to 9 get a leading space so they line up with two-digit ranks.
                    if (i < 9)
                        padding = " ";
                    if (players[i].IsLocal)
                        line = "<b><color=#00ff00ff>" + padding + (i + 1).ToString() + "." + players[i].NickName + "</color></b>";
                    else
                        line = "<b><color=white>" + padding + (i + 1).ToString() + "." + players[i].NickName + "</color></b>";

                    ScoreBoardText.text += line + "\n";
                }
            }
            timer += Time.deltaTime;

            if (timer >= cooldown)
                timer = 0f;
        }
    }
}
