using UnityEngine;

namespace BrateLix.Scene.Chat
{
    /// <summary>
    /// Bullet chat over the home: each message is a copy of labItem at (x, y) in its colour.
    /// </summary>
    public class ChatDanMu : MonoBehaviour
    {
        public UILabel labItem;

        public void Add(string content, Color color, int x, int y)
        {
            UILabel label = NGUITools.AddChild(gameObject, labItem.gameObject).GetComponent<UILabel>();
            label.text = content;
            label.color = color;
            label.transform.localPosition = new Vector3(x, y, 0);
            label.gameObject.SetActive(true);
        }
    }
}
