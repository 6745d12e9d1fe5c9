/*
 * Turns the reply's "material" list into materialDic, keyed by goods id, adding up the counts of
 * entries that share an id.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using BralaVio.FightCorpse.VO.Material;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 分解: the reply to 15306 (sell, decompose); its shared parts are read by BaseCommand.CommonInfo.
	/// </summary>
	public class SCMD15307 : BaseCommand
	{
		// 分解得到的材料[goods_id：MaterialDeComposeVO]
		public Dictionary<int, MaterialDeComposeVO> materialDic = new Dictionary<int, MaterialDeComposeVO>();

		public override void PaseData(JsonData data)
		{
			// Without a "material" key, materialDic is left as it was.
			if (((IDictionary)data).Contains("material"))
			{
				JsonData list = data["material"];
				for (int i = 0; i < list.Count; i++)
				{
					int id = ReadInt(list[i]["id"]);
					if (!materialDic.ContainsKey(id))
					{
						MaterialDeComposeVO vo = new MaterialDeComposeVO();
						vo.goods_id = id;
						materialDic.Add(id, vo);
					}
					// For an id already in the dictionary, num is added to, not replaced: a second
					// entry for id 5 with num 3 adds 3 to that entry's num.
					materialDic[id].num += ReadInt(list[i]["num"]);
				}
			}
		}
	}
}
