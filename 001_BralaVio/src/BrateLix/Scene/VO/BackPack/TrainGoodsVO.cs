namespace BrateLix.Scene.VO.BackPack
{
	/// <summary>
	/// Times are plain ints; nothing here converts them to dates.
	/// </summary>
	public class TrainGoodsVO
	{
		public int id;
		public int hour;//已训练的时间
		public int exp;//目前获取的经验值
		public int begin_time;//开始时间
		public int expire_time;//过期时间
		public int status;//已训练状态

		public TrainGoodsVO()
		{
		}
	}
}
