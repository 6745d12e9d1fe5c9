/*
 * An exit's index, id, name and integer x, y coordinates.
 */
namespace BrateLix.Scene.VO
{
	public class ExitVo
	{
        public int index;
		public int id;
		public string name;
		public int x;
		public int y;
		public ExitVo()
		{
		}
	}
}
