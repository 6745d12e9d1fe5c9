using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene.Arena;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 排名奖励: type, set by the opener right after ShowWindow, is what the awards are of; type 1
    /// lists the arena's rank awards (ArenaManager.arenaRankAwardList), a ChallengeAwardItem a row.
    /// </summary>
    public class ChallengeAwardWindow : BaseWindow
    {
        public int type;

        public UIScrollView listView;
        public UITable listContent;

        public override void OnStart()
        {
            if (type == 1)
            {
                foreach (ArenaAwardVO vo in ArenaManager.Instance.arenaRankAwardList)
                {
                    AddAwardItem(vo);
                }
            }
            listContent.repositionNow = true;
            base.OnStart();
        }

        // A row: the ranks it is for ("4-10", or one rank) and the honour and gold given.
        void AddAwardItem(ArenaAwardVO vo)
        {
            GameObject item = ResourcesManager.Instance.InstantiateHUDObject("ChallengeAwardItem");
            Transform trans = item.transform;
            item.name = vo.min_rank.ToString();
            string rank = vo.min_rank.ToString();
            if (vo.max_rank > vo.min_rank)
            {
                rank = rank + "-" + vo.max_rank;
            }
            trans.FindChild("labRank").GetComponent<UILabel>().text = rank;
            trans.FindChild("labHonour").GetComponent<UILabel>().text = vo.honour.ToString();
            trans.FindChild("labGold").GetComponent<UILabel>().text = vo.gold.ToString();

            item.AddComponent<UIDragScrollView>().scrollView = listView;
            trans.parent = listContent.transform;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
        }
    }
}
