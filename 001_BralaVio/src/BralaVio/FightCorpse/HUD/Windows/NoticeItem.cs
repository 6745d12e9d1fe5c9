using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// The red dot of a button: noticeGo is shown while isNotice is set.
    /// </summary>
    public class NoticeItem : MonoBehaviour
    {
        public GameObject noticeGo;

        private bool _isNotice;

        public bool isNotice
        {
            get { return _isNotice; }
            set
            {
                _isNotice = value;
                noticeGo.SetActive(_isNotice);
            }
        }
    }
}
