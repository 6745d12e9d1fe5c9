using UnityEngine;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.HUD.Components
{
    /// <summary>
    /// The model of the weapon the weapon window shows, under the object it is put on. A drag turns
    /// it round; RotateWeapon turns it back to the front. A weapon without a model shows nothing.
    /// </summary>
    public class WeaponShow : MonoBehaviour
    {
        private GameObject _weapon;

        public void ShowWeapon(EquipVO vo)
        {
            if (_weapon != null)
            {
                Destroy(_weapon);
            }
            _weapon = ResourcesManager.Instance.InstantiateWeapon(vo.basic.modelId, Vector3.zero);
            if (_weapon != null)
            {
                _weapon.transform.parent = transform;
                _weapon.transform.localPosition = Vector3.zero;
            }
        }

        public void RotateWeapon()
        {
            if (_weapon != null)
            {
                _weapon.transform.localRotation = Quaternion.identity;
            }
        }

        public void OnDrag(Vector2 delta)
        {
            if (_weapon != null)
            {
                _weapon.transform.Rotate(0f, -delta.x, 0f);
            }
        }
    }
}
