/*
 * Shows the sprite chosen by index on a SpriteRenderer, a UI Image, or both, whichever are
 * assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.jalnevo.zombieiomadness
{    
    class SetSpriteImage : MonoBehaviour
    {
        public List<Sprite> SpriteImageList;
        public SpriteRenderer SpriteRenderer;
        public Image Image;

        private void Start()
        {
            
        }

        public void Set(int id)
        {
            // Negative ids fall back to the first sprite; ids must stay below the list's count.
            if (id < 0)
                id = 0;

            if (SpriteRenderer != null)
                SpriteRenderer.sprite = SpriteImageList[id];
            if (Image != null)
                Image.sprite = SpriteImageList[id];
        }
    }
}
