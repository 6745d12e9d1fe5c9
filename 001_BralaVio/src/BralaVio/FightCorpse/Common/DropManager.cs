using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Scene.Drop;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.VO.Player;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// The drop lists of drop.txt, loaded by InitData; an unknown id gives null. In a fight it
    /// leaves the drops of the 12005 answer on the ground and keeps those picked.
    /// </summary>
    public class DropManager
    {
        private static readonly DropManager _instance = new DropManager();

        public static DropManager Instance
        {
            get { return _instance; }
        }

        // 掉落列表[id：DropVO]
        private Dictionary<int, DropVO> _dropDic = new Dictionary<int, DropVO>();

        // 本场战斗拾取的掉落, sent with the fight's result
        public List<ItemVO> DropList = new List<ItemVO>();

        // 拾取掉落: raised with each drop picked in the fight
        public DropDelegateEvent OnDropDelegateEvent;

        // 地上的掉落物 of the area
        private List<DropItem> _dropItems = new List<DropItem>();

        public void InitData()
        {
            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("drop.txt"))
            {
                _dropDic = Serializer.Deserialize<Dictionary<int, DropVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        public DropVO GetDropVOById(int id)
        {
            if (_dropDic.ContainsKey(id))
            {
                return _dropDic[id];
            }
            return null;
        }

        /// <summary>
        /// The item of that id in any drop list (item ids are not shared between lists).
        /// </summary>
        public ItemVO GetItemVOById(int itemId)
        {
            foreach (DropVO drop in _dropDic.Values)
            {
                ItemVO item = drop.GetItemById(itemId);
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 新战斗: nothing picked, nothing lying.
        /// </summary>
        public void Clear()
        {
            DropList.Clear();
            _dropItems.Clear();
        }

        /// <summary>
        /// 怪物掉落: the monster killed num-th (from 0) leaves the num-th drop of the 12005 answer
        /// where it fell; a 0 there leaves nothing.
        /// </summary>
        public void AddMonsterDrop(int num, Vector3 pos)
        {
            List<int> drops = SceneManager.Instance.dropList;
            if (num < drops.Count && drops[num] != 0)
            {
                DropItem item = ResourcesManager.Instance.InstantiateDrop("item", pos).AddComponent<DropItem>();
                item.itemVo = GetItemVOById(drops[num]);
                _dropItems.Add(item);
            }
        }

        /// <summary>
        /// 区域结束: the drops still lying are picked, and the chests of the area's monsters
        /// (AreaMonsterVO.dropId, from the answer's tdrop) are left at pos.
        /// </summary>
        public void OnAreaEnd(AreaVO area, Vector3 pos)
        {
            foreach (DropItem item in _dropItems)
            {
                if (item != null)
                {
                    item.Pick();
                }
            }
            _dropItems.Clear();
            foreach (AreaMonsterVO monster in area.monsters)
            {
                TDropVO tdrop = SceneManager.Instance.tdropList.Find(vo => vo.drop_id == monster.dropId);
                if (tdrop != null)
                {
                    SceneManager.Instance.tdropList.Remove(tdrop);
                    DropItem box = ResourcesManager.Instance.InstantiateDrop("box", pos).AddComponent<DropItem>();
                    box.dropVo = GetTDropVO(tdrop);
                }
            }
        }

        /// <summary>
        /// 宝箱: a chest of the answer as a drop list of the items it holds, opened by its code.
        /// </summary>
        public DropVO GetTDropVO(TDropVO tdrop)
        {
            DropVO drop = GetDropVOById(tdrop.drop_id);
            DropVO chest = new DropVO();
            chest.id = drop.id;
            chest.msg1 = drop.msg1;
            chest.msg2 = drop.msg2;
            chest.price = drop.price;
            chest.serverKey = tdrop.code;
            foreach (string id in tdrop.itemStr.Split('|'))
            {
                chest.items.Add(drop.GetItemById(int.Parse(id)));
            }
            return chest;
        }

        /// <summary>
        /// 拾取: the drop is kept for the fight's result and shown by the HUD.
        /// </summary>
        public void PickDrop(ItemVO vo)
        {
            DropList.Add(vo);
            if (OnDropDelegateEvent != null)
            {
                OnDropDelegateEvent(vo);
            }
        }
    }
}
