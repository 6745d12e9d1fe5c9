/*
 * Search filter: name, parent and subtype ids, career, level and color.
 */
namespace BrateLix.Scene.VO.BackPack
{
	public class GoodsSearchData
	{

		public string name;
		public int parentID;
		public int subTypeID;	
		public int career;
		public int level;
		public int color;
	
		

	
	}
}
