/*
 * Steps a rank sprite forward on every client, with each buffered call raising an index and
 * showing the matching sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Photon;

namespace com.jalnevo.zombieiomadness
{
    class RankController : Photon.MonoBehaviour
    {
        public List<Sprite> rankSprites;
        public SpriteRenderer spriteRenderer;

        /// <summary>
        /// Starts at -1 so the first RPC shows rankSprites[0].
        /// </summary>
        private int id = -1;

        public PhotonView PV;

        public void SetSprite(int id)
        {
            PV.RPC("SetSpriteRPC", PhotonTargets.AllBufferedViaServer);
        }

        [PunRPC]
        void SetSpriteRPC()
        {
            id++;

            spriteRenderer.sprite = rankSprites[id];
        }
    }
}
