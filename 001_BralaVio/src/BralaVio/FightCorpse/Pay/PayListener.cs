using UnityEngine;

namespace BralaVio.FightCorpse.Pay
{
    /// <summary>
    /// Sits on the pay object and hands the store's answers to PayManager. A paid answer carries
    /// "paykey|security".
    /// </summary>
    public class PayListener : MonoBehaviour
    {
        void OnPaySuccess(string result)
        {
            string[] arr = result.Split('|');
            PayManager.Instance.OnPaySuccess(arr[0], arr[1]);
        }

        void OnPayFail(string productId)
        {
            PayManager.Instance.OnPayFail();
        }
    }
}
