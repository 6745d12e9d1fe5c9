/*
 * Title label over a home-scene object, with a notice marker; it is fully transparent on awake
 * and, 0.3 s after start, fades to opaque over 1 s.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;

namespace BrateLix.HUD.Windows {
    public class HomeObjectTitle : BaseWindow {
        public UILabel txtTitle;

        public GameObject noticeGo;

        private bool _isNotice;

        [HideInInspector]
        public bool isNotice {
            get { return _isNotice; }
            set {
                _isNotice = value;
                noticeGo.SetActive(_isNotice);
            }
        }

        public override void OnAwake() {
            TweenAlpha.Begin(gameObject, 0f, 0f);
            base.OnAwake();
        }

        public override void OnStart() {
            // Reapplies any value set through isNotice before start.
            noticeGo.SetActive(_isNotice);
            base.OnStart();
            Invoke("AlphaShow", 0.3f);
        }

        private void AlphaShow() {
            TweenAlpha.Begin(gameObject, 1f, 1f);
        }
    }
}
