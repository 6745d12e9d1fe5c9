using System.Collections;
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.VO;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 进入场景: the reply to 12005. A map with monsters also brings its drops: the monsters' drop
	/// ids, the chests (tdrop) and the boss chest (odrop).
	/// </summary>
	public class SCMD12005 : BaseCommand
	{
		public int result;
		public int sceneid;
		public int reviveCost;
		public List<int> dropList = new List<int>();
		public List<TDropVO> tdropList = new List<TDropVO>();
		public List<TDropVO> overDropList = new List<TDropVO>();
		
		public override void PaseData (JsonData data)
		{
			result = ReadInt(data["result"]);
			sceneid = ReadInt(data["sceneid"]);
			reviveCost = ReadInt(data["revivecost"]);
			if(((IDictionary)data).Contains("drop")){
				JsonData drop = data["drop"];
				for (int i = 0; i < drop.Count; i++) {
					dropList.Add(ReadInt(drop[i]));
				}
				if(((IDictionary)data).Contains("tdrop")){
					PaseTDrop(data["tdrop"], tdropList);
				}
				if(((IDictionary)data).Contains("odrop")){
					PaseTDrop(data["odrop"], overDropList);
				}
			}
		}
		
		private void PaseTDrop(JsonData data, List<TDropVO> list){
			for (int i = 0; i < data.Count; i++) {
				TDropVO vo = new TDropVO();
				vo.code = ReadString(data[i]["code"]);
				vo.drop_id = ReadInt(data[i]["drop_id"]);
				vo.itemStr = ReadString(data[i]["items"]);
				list.Add(vo);
			}
		}
	}
}
