using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// A shown value (gold, cash ...): a change of it shows as "+n" or "-n" for a second.
    /// </summary>
    public class ValueItem : MonoBehaviour
    {
        public UILabel labChange;

        public void ValueChangeEffct(int value)
        {
            labChange.text = value > 0 ? "+" + value : value.ToString();
            labChange.gameObject.SetActive(true);
            CancelInvoke("HideChange");
            Invoke("HideChange", 1f);
        }

        private void HideChange()
        {
            labChange.gameObject.SetActive(false);
        }
    }
}
