using System.Collections.Generic;
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
    class HealthBarController : Photon.MonoBehaviour
    {

        PhotonView pv;
        int currentFrame;
        public List<Sprite> Sprites;
        SpriteRenderer spriteRenderer;
        int frameCount;

        private void Awake()
        {
            pv = GetComponent<PhotonView>();
            frameCount = Sprites.Count;
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        public void CalculateFrame(float currHealth, float maxHealth)
        {
            // Truncating cast maps the health ratio onto a sprite index: with 10 sprites, 45 of
            // 100 health gives frame 4. Zero maxHealth gives infinity or NaN here.
            int nextFrame = (int)(currHealth * frameCount / maxHealth);
            if (nextFrame >= frameCount)
            {
                nextFrame = frameCount - 1;
            }
            if (nextFrame < 0)
            {
                nextFrame = 0;
            }
            // Only the owning client broadcasts, and only on a change, so each change costs one
            // RPC to every client. It is buffered so that players who join later get the frame.
            if (nextFrame != currentFrame && pv.isMine)
            {
                pv.RPC("SetFrame", PhotonTargets.AllBuffered, nextFrame);
            }

            return;
        }

        [PunRPC]
        void SetFrame(int frameNumber)
        {
            // Guards against an out-of-range index arriving over the network.
            if (frameNumber < 0 || frameNumber >= Sprites.Count)
            {
                return;
            }

            currentFrame = frameNumber;
            spriteRenderer.sprite = Sprites[frameNumber];

            return;
        }


    }

}
