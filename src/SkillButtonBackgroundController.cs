/*
 * Swaps a button's background to the sprite at the given index in its list; the index must be
 * within the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.jalnevo.zombieiomadness
{
    class SkillButtonBackgroundController : MonoBehaviour
    {
        public Image BackgroundImage;
        public List<Sprite> Images;
        public void SetImage(int index)
        {
            BackgroundImage.sprite = Images[index];
        }
    }
}
