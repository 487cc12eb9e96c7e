/*
 * Tracks the local player's spendable skill points, adding one for every 500 score earned and one
 * for every gathered skill item. Both sources stop once score points, item points and
 * GameManager's stored SkillPoint together reach SkillPointSizePerSkill times SkillTypeCount. It
 * reads the starting points from GameManager on Awake, registers itself on Start and polls the
 * score every frame.
 */
using System;
using UnityEngine;
using com.jalnevo.framework;

namespace com.jalnevo.zombieiomadness
{
    class SkillPointController : MonoBehaviour, ISubscriber
    {
        private int totalSkillPoint;

        public int TotalSkillPoint
        {
            get { return totalSkillPoint; }
            set
            {
                // Negative values are stored as 0.
                if (value > -1)
                    totalSkillPoint = value;
                else
                    totalSkillPoint = 0;
            }
        }

        private int givenSkillPoint = 0;
        private int itemgivenSkillPoint = 0;
        private int skillPointBuffer = 0;
        private int previousScore = 0;
        private int skillPointBoundary = 500;
        private int maxSkillPoint = GameProperties.SkillPointSizePerSkill * GameProperties.SkillTypeCount;
        private void Awake()
        {
            TotalSkillPoint = GameManager.Instance.SkillPoint;
        }
        private void Start()
        {
            GameManager.Instance.SetController(this);
        }
        private void Update()
        {
            if (previousScore != PhotonNetwork.player.GetScore())
            {
                previousScore = PhotonNetwork.player.GetScore();

                if ((itemgivenSkillPoint + givenSkillPoint) + GameManager.Instance.SkillPoint < maxSkillPoint)
                {
                    // Keeps skillPointBuffer equal to the score minus 500 for each point already
                    // awarded from score. Example: a score change from 0 to 520 makes the buffer
                    // 520, awards one point and leaves 20; a later score of 530 adds 530 - (20 +
                    // 500) = 10, leaving 30.
                    skillPointBuffer += previousScore - (skillPointBuffer + givenSkillPoint * skillPointBoundary);

                    // Awards at most one point per score change: a jump from 0 to 1200 awards one
                    // point and leaves 700 in the buffer until the score changes again.
                    if (skillPointBuffer >= skillPointBoundary)
                    {
                        skillPointBuffer -= skillPointBoundary;
                        TotalSkillPoint++;
                        givenSkillPoint++;
                    }
                }
            }
        }
        public void Notify(object sender, GameEvents gameEvent, EventArgs eventArg)
        {
            switch (gameEvent)
            {
                case GameEvents.SkillItemGathered:
                    if ((itemgivenSkillPoint + givenSkillPoint) + GameManager.Instance.SkillPoint < maxSkillPoint)
                    {
                        TotalSkillPoint++;
                        itemgivenSkillPoint++;
                    }
                    break;
            }
        }
    }
}
