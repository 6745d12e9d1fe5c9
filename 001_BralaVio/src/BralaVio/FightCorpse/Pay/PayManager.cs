using UnityEngine;

namespace BralaVio.FightCorpse.Pay
{
    /// <summary>
    /// 支付管理: the in-app store, whose answers come back as messages to the object given to Add
    /// (the game's persistent root).
    /// </summary>
    public class PayManager
    {
        private static readonly PayManager _instance = new PayManager();

        private GameObject _payObject;

        public static PayManager Instance
        {
            get { return _instance; }
        }

        public void Add(GameObject go)
        {
            _payObject = go;
        }

        /// <summary>
        /// Readies the store when the home is entered. Offline there is no store to set up: the
        /// payments go to the local server (30000).
        /// </summary>
        public void Init()
        {
        }
    }
}
