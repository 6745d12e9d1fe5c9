/*
 * Equipment icon cell that turns presses into three events. A release within 0.3 s is a click
 * (type 0), holding past 0.3 s fires a long press (type 1) from FixedUpdate, and a later release
 * or a drag fires type 2. Presses are handled only after SetData attaches OnPressItem.
 */
using UnityEngine;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Common;
using BrateLix;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows {
    public class IconItem:MonoBehaviour {
        public UITexture icon;

        [HideInInspector]
        public EquipVO equipVO;

        [HideInInspector]
        public ItemDelegateEvent ClickItemDelegateEvent;

        [HideInInspector]
        public ItemDelegateEvent LongPressItemDelegateEvent;

        [HideInInspector]
        public ItemDelegateEvent UnLongPressItemDelegateEvent;

        [HideInInspector]
        public ItemSelectDelegateEvent ItemSelectDelegateEvent;

        [HideInInspector]
        private bool selected;

        private bool isPress;

        private float pressTime;

        private GameObject pressItem;


        /// <summary>
        /// Ensures the listener that SetData later fetches with GetComponent exists.
        /// </summary>
        private void Awake() {
            if (GetComponent<UIEventListener>() == null) {
                gameObject.AddComponent<UIEventListener>();
            }
        }

        /// <summary>
        /// With a null item only the stars are updated; no icon is set and presses stay unhooked.
        /// </summary>
        public void SetData(EquipVO item) {
            
            EquipUtils.ShowStar(transform, item);
            if (item != null) {
                icon.mainTexture = item.basic.goodsIcon();
                GetComponent<UIEventListener>().onPress = OnPressItem;
            }
        }

        /// <summary>
        /// Fires at most once per hold, because OnLongPressItem clears isPress.
        /// </summary>
        private void FixedUpdate() {
            if (isPress && Time.time - pressTime > 0.3f) {
                OnLongPressItem(pressItem);
            }
        }

        /// <summary>
        /// Dragging cancels a pending long press and counts as a release (type 2), once a press:
        /// pressTime is 0 after the first movement.
        /// </summary>
        private void OnDrag(Vector2 delta) {
            if (pressTime == 0f) {
                return;
            }
            isPress = false;
            pressTime = 0f;
            OnItemEvent(gameObject, 2);
        }

        /// <summary>
        /// Example: a press at t = 10.0 released at 10.2 gives a click. If held instead,
        /// FixedUpdate fires the long press at about 10.31, and a release at 11.0 gives type 2.
        /// </summary>
        public void OnPressItem(GameObject go, bool state) {
            isPress = state;
            pressItem = go;
            if (state) {
                pressTime = Time.time;
            }
            else if (Time.time - pressTime < 0.3f) {
                OnItemEvent(go, 0);
            }
            else {
                isPress = false;
                OnItemEvent(go, 2);
            }
        }

        public void OnLongPressItem(GameObject go) {
            isPress = false;
            OnItemEvent(go, 1);
        }

        /// <summary>
        /// The equipment passed on is read from the WeaponItem on go. A click toggles selected and
        /// reports the new state before firing the click event, and each event is skipped when it
        /// has no listener.
        /// </summary>
        public void OnItemEvent(GameObject go, int type) {
            EquipVO equipVO = go.GetComponent<WeaponItem>().equipVO;
            if (type == 0) {
                selected = !selected;
                if (ItemSelectDelegateEvent != null) {
                    ItemSelectDelegateEvent(equipVO, selected);
                }
                if (ClickItemDelegateEvent != null) {
                    ClickItemDelegateEvent(equipVO);
                }
            }

            if (type == 1) {
                if (LongPressItemDelegateEvent != null) {
                    LongPressItemDelegateEvent(equipVO);
                }
            }

            if (type == 2) {
                if (UnLongPressItemDelegateEvent != null) {
                    UnLongPressItemDelegateEvent(equipVO);
                }
            }
        }
    }
}
