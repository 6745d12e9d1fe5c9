/*
 * Shows one item's tip through its EquipInfoPanel and turns the panel's choices into the caller's
 * delegates. ShowTipMsg stores the item, hands the panel its mode and callbacks, and, for the
 * weapon window's part types, relabels and rewires the panel's three buttons. Every choice first
 * passes the kept item or count to its delegate, then closes the tip. From OnStart until OnDestroy
 * the tip is subscribed to the bag's equip callback, so putting goods on or off closes it.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// The tip of an item: its EquipInfoPanel, with the panel's buttons for the place it is shown
    /// from (type). A count chosen on the panel goes to OnSelNumDelegateEvent, its select button to
    /// OnSelGoodsDelegateEvent; a part of the weapon window gets fit, or unload and replace.
    /// viewOnly hides the buttons. A click beside the tip closes it while clickSpaceHidden is set.
    /// </summary>
    public class WeaponTip : BaseWindow
    {
        /// <summary>
        /// Place codes passed as type to ShowTipMsg and on to the panel; in this class, only
        /// TYPE_FOR_PATR and TYPE_FOR_UNPATR change the buttons.
        /// </summary>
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

        public EquipInfoPanel equipInfoPanel;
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
            transform.FindChild("EquipInfoPanel/offset/buttons/btnParts/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_117");
            transform.FindChild("EquipInfoPanel/offset/buttons/btnEquip/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_118");
            transform.FindChild("EquipInfoPanel/offset/buttons/btnStrengthen/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_119");
            equipInfoPanel.OnAwake();
            mask.AddComponent<UIEventListener>().onClick = OnClickSpace;
        }

        public override void OnStart()
        {
            // The mask also catches clicks beside the tip, so it is on whenever either flag is
            // set: isMask false with clickSpaceHidden true still shows it.
            mask.SetActive(isMask || clickSpaceHidden);
            // 穿脱装备返回: the tip shows the item as it was, so it goes.
            BagPackManager.Instance.OnEquipGoodsCallBack += Close;
            base.OnStart();
        }

        public void ShowTipMsg(EquipVO vo, int type)
        {
            _equipVO = vo;
            // Set before the panel's ShowTipMsg so the panel builds its view in this mode; the
            // panel's callbacks are routed through this class so that every choice also closes the
            // tip.
            equipInfoPanel.viewOnly = viewOnly;
            equipInfoPanel.OnSelGoodsDelegateEvent = OnSelNum;
            equipInfoPanel.OnSelectItemDelegateEvent = OnSelectItem;
            equipInfoPanel.ShowTipMsg(vo, type);
            // A view-only tip keeps the panel's own buttons as the panel left them.
            if (viewOnly)
            {
                return;
            }
            // Any other type keeps the buttons the panel chose for it.
            if (type == TYPE_FOR_PATR)
            {
                // Fitting a part shows only the middle button.
                ShowPartButton(equipInfoPanel.btn1, null, null);
                ShowPartButton(equipInfoPanel.btn2, "LABEL12", OnPartEquip);
                ShowPartButton(equipInfoPanel.btn3, null, null);
            }
            else if (type == TYPE_FOR_UNPATR)
            {
                // A part already in a hole offers unload on the left and replace on the right; the
                // middle button is hidden.
                ShowPartButton(equipInfoPanel.btn1, "LABEL14", OnUnPartEquip);
                ShowPartButton(equipInfoPanel.btn2, null, null);
                ShowPartButton(equipInfoPanel.btn3, "LABEL15", OnReplacePartEquip);
            }
        }

        /// <summary>
        /// A button without a text is hidden.
        /// </summary>
        private void ShowPartButton(GameObject button, string key, UIEventListener.VoidDelegate onClick)
        {
            // A null key hides the button and leaves its listener as it was.
            button.SetActive(key != null);
            if (key != null)
            {
                button.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey(key);
                // This overwrites the click handler on the button's existing listener, so whatever
                // the panel had attached for this button no longer runs.
                button.GetComponent<UIEventListener>().onClick = onClick;
            }
        }

        /// <summary>
        /// The count is passed on only if someone listens, but the tip closes in either case.
        /// </summary>
        private void OnSelNum(int num)
        {
            if (OnSelNumDelegateEvent != null)
            {
                OnSelNumDelegateEvent(num);
            }
            Close();
        }

        private void OnSelectItem()
        {
            if (OnSelGoodsDelegateEvent != null)
            {
                OnSelGoodsDelegateEvent();
            }
            Close();
        }

        private void OnPartEquip(GameObject button)
        {
            // The item is the one kept by ShowTipMsg, not whatever the panel shows later.
            OnPartEquipDelegateEvent(_equipVO);
            Close();
        }

        private void OnUnPartEquip(GameObject button)
        {
            OnUnPartEquipDelegateEvent(_equipVO);
            Close();
        }

        private void OnReplacePartEquip(GameObject button)
        {
            OnReplacePartEquipDelegateEvent(_equipVO);
            Close();
        }

        private void OnClickSpace(GameObject button)
        {
            if (clickSpaceHidden)
            {
                Close();
            }
        }

        private void OnDestroy()
        {
            // This undoes the subscription made in OnStart, so the bag manager does not go on
            // calling Close on a destroyed tip.
            BagPackManager.Instance.OnEquipGoodsCallBack -= Close;
        }
    }
}
