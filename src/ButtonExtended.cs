using UnityEngine.UI;

namespace com.jalnevo.zombieiomadness
{
    /// <summary>
    /// Skill button that counts the points spent on it and shows that count on its background.
    /// </summary>
    class ButtonExtended : Button
    {
        public int Counter;
        public SkillButtonBackgroundController Background;
    }
}
