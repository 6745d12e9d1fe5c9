using UnityEngine;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// The tip of an item: its name, stars and count. When picking goods to sell or break down,
    /// btnSel puts the item in the list; for a material, btnCompose starts its compose. viewOnly
    /// hides both. A click beside the tip closes it while clickSpaceHidden is set.
    /// </summary>
    public class WeaponTip : BaseWindow
    {
        public const int TYPE_ONBODY = 0;
        public const int TYPE_INBAG = 1;
        public const int TYPE_FOR_SALE = 2;
        public const int TYPE_FOR_DEC = 3;
        public const int TYPE_FOR_COMP = 4;
        // 武器窗口: the weapon chosen, a part in the list, a part in a hole
        public const int TYPE_IN_PATR = 6;
        public const int TYPE_FOR_PATR = 7;
        public const int TYPE_FOR_UNPATR = 8;
        public const int TYPE_FOR_POLISH = 9;
        public const int TYPE_FOR_STREN = 10;

        public UILabel labName;
        public UILabel labCount;
        public GameObject btnSel;
        public GameObject btnCompose;
        public GameObject mask;

        [HideInInspector]
        public bool clickSpaceHidden = true;
        [HideInInspector]
        public bool isMask = true;
        [HideInInspector]
        public bool viewOnly;

        public SelNumDelegateEvent OnSelNumDelegateEvent;
        public MaterialComposeDelegateEvent OnSelGoodsDelegateEvent;
        public ItemDelegateEvent OnPartEquipDelegateEvent;
        public ItemDelegateEvent OnUnPartEquipDelegateEvent;
        public ItemDelegateEvent OnReplacePartEquipDelegateEvent;

        private EquipVO _equipVO;

        public override void Initialize()
        {
            base.Initialize();
            btnSel.AddComponent<UIEventListener>().onClick = OnSel;
            btnCompose.AddComponent<UIEventListener>().onClick = OnCompose;
            mask.AddComponent<UIEventListener>().onClick = OnClickSpace;
        }

        public override void OnStart()
        {
            mask.SetActive(isMask || clickSpaceHidden);
            base.OnStart();
        }

        public void ShowTipMsg(EquipVO vo, int type)
        {
            _equipVO = vo;
            labName.text = vo.name;
            labCount.text = vo.num.ToString();
            EquipUtils.ShowStar(transform, vo);
            btnSel.SetActive(!viewOnly && (type == TYPE_FOR_SALE || type == TYPE_FOR_DEC) && OnSelNumDelegateEvent != null);
            btnCompose.SetActive(!viewOnly && OnSelGoodsDelegateEvent != null);
        }

        private void OnSel(GameObject button)
        {
            OnSelNumDelegateEvent(1);
            Close();
        }

        private void OnCompose(GameObject button)
        {
            OnSelGoodsDelegateEvent();
            Close();
        }

        private void OnClickSpace(GameObject button)
        {
            if (clickSpaceHidden)
            {
                Close();
            }
        }
    }
}
