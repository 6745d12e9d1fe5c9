using UnityEngine;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// An item cell: the goods icon, its count and stars, and a check mark while it is selected. A
    /// click reports the item; holding it a second reports a long press, and letting go after
    /// that its end.
    /// </summary>
    public class WeaponItem : MonoBehaviour
    {
        public UITexture icon;
        public UILabel labCount;
        public GameObject selectGo;
        public int width = 96;
        public int height = 96;
        public bool showNum;
        public bool showChecked;

        [HideInInspector]
        public EquipVO equipVO;

        public ItemDelegateEvent ClickItemDelegateEvent;
        public ItemDelegateEvent LongPressItemDelegateEvent;
        public ItemDelegateEvent UnLongPressItemDelegateEvent;
        public ItemSelectDelegateEvent ItemSelectDelegateEvent;

        private bool _isSelect;
        private bool _isLongPress;

        public void SetData(EquipVO vo)
        {
            SetData(vo, 0);
        }

        /// <summary>
        /// num is how many of the item are picked; with showChecked a picked item shows checked.
        /// </summary>
        public void SetData(EquipVO vo, int num)
        {
            equipVO = vo;
            labCount.text = string.Empty;
            EquipUtils.ShowStar(transform, vo);
            SetSelect(vo != null && showChecked && num > 0);
            if (vo == null)
            {
                icon.mainTexture = null;
                return;
            }
            icon.mainTexture = vo.basic != null ? vo.basic.goodsIcon() : null;
            if (showNum)
            {
                labCount.text = vo.num.ToString();
            }
        }

        public void SetSelect(bool isSelect)
        {
            _isSelect = isSelect;
            if (selectGo != null)
            {
                selectGo.SetActive(isSelect);
            }
        }

        void OnClick()
        {
            if (equipVO == null || _isLongPress)
            {
                return;
            }
            if (ItemSelectDelegateEvent != null)
            {
                SetSelect(!_isSelect);
                ItemSelectDelegateEvent(equipVO, _isSelect);
            }
            if (ClickItemDelegateEvent != null)
            {
                ClickItemDelegateEvent(equipVO);
            }
        }

        void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                _isLongPress = false;
                Invoke("OnLongPress", 1f);
                return;
            }
            CancelInvoke("OnLongPress");
            if (_isLongPress && UnLongPressItemDelegateEvent != null)
            {
                UnLongPressItemDelegateEvent(equipVO);
            }
        }

        private void OnLongPress()
        {
            if (equipVO == null)
            {
                return;
            }
            _isLongPress = true;
            if (LongPressItemDelegateEvent != null)
            {
                LongPressItemDelegateEvent(equipVO);
            }
        }
    }
}
