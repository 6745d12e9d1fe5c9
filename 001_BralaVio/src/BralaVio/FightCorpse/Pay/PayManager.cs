using UnityEngine;
using BrateLix.HUD;

namespace BralaVio.FightCorpse.Pay
{
    /// <summary>
    /// 支付管理: the in-app store, whose answers come back as messages to the object given to Add
    /// (the game's persistent root), where a PayListener hands them on.
    /// </summary>
    public class PayManager
    {
        public delegate void PayDelegateEvent(string paykey, string security);

        private static readonly PayManager _instance = new PayManager();

        private GameObject _payObject;

        /// <summary>
        /// What to do on a paid answer of the purchase under way; an unpaid answer drops it.
        /// </summary>
        private PayDelegateEvent _onPaid;

        public static PayManager Instance
        {
            get { return _instance; }
        }

        public void Add(GameObject go)
        {
            _payObject = go;
            go.AddComponent<PayListener>();
        }

        /// <summary>
        /// Readies the store when the home is entered; the store here needs no setting up.
        /// </summary>
        public void Init()
        {
        }

        /// <summary>
        /// 购买: asks the store for the product; onPaid runs only when the store answers paid.
        /// </summary>
        public void Pay(string identifier, PayDelegateEvent onPaid)
        {
            _onPaid = onPaid;
            HUDManager.Instance.ShowLoading(true);
            StoreBilling.Purchase(_payObject, identifier);
        }

        public void OnPaySuccess(string paykey, string security)
        {
            PayDelegateEvent onPaid = _onPaid;
            _onPaid = null;
            HUDManager.Instance.ShowLoading(false);
            if (onPaid != null)
            {
                onPaid(paykey, security);
            }
        }

        /// <summary>
        /// Not paid (cancelled or refused): nothing is bought.
        /// </summary>
        public void OnPayFail()
        {
            _onPaid = null;
            HUDManager.Instance.ShowLoading(false);
        }
    }
}
