/*
 * Animates one pop-up goods icon toward a target and then removes it. SetData stores the target,
 * value, linked ValueItem and icon; it must run before Start, which reads what SetData stores.
 * Start moves the icon from the local origin to the target over movetime, calls ValueChangeEffct
 * on the ValueItem at movetime, and destroys the object half a second later.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class PopGoodsItem : MonoBehaviour
    {
        public UISprite icon;

        private Vector3 targetPos;
        private ValueItem valueItem;
        public int curValue = 0;
        private int changeValue = 0;

        private float movetime = 0.5f;

        public void SetData(Vector3 pos,int type,ValueItem item,int value)
        {
            valueItem = item;
            changeValue = value;

            curValue += changeValue;

            targetPos = pos;
            // Type 1 uses the 34x34 coin sprite; any other type uses the 49x37 box sprite.
            if (type == 1)
            {
                icon.spriteName = "xiaocoin";
                icon.width = 34;
                icon.height = 34;
            }
            else
            {
                icon.spriteName = "lbox01";
                icon.width = 49;
                icon.height = 37;
            }
        }

        void Start()
        {
            transform.localPosition = Vector3.zero;
            MoveToTargetPos();
            // With movetime 0.5, the value effect fires at 0.5 s and the object is destroyed at
            // 1.0 s.
            Invoke("DoDestory", movetime + 0.5f);
            if(valueItem!=null)
                Invoke("ValueItemEffect", movetime);
        }

        private void ValueItemEffect()
        {
            valueItem.ValueChangeEffct(changeValue);
        }

        private void MoveToTargetPos()
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "time", movetime, "easetype", iTween.EaseType.linear));
        }

        private void DoDestory()
        {
            CancelInvoke("DoDestory");
            CancelInvoke("ValueItemEffect");
            Destroy(gameObject);
        }
    }
}
