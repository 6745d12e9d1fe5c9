/*
 * Integer difficulty codes, compared numerically in MapManager's pass-level calculation.
 */
namespace BrateLix.Scene.Map
{
	public class FUBEN_LEVEL
	{
		public const int NORMAL = 1; //挑战（普通难度副本）
        public const int MIDDLE = 2; //英雄（中等难度副本）
        public const int DIFFICULT = 3; //噩梦（高难度副本）
	}
}
