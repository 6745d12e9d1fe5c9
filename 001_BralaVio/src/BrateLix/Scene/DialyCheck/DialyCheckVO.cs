/*
 * Plain data record of four integer fields with no behavior.
 */
namespace BrateLix.Scene.DialyCheck
{
	public class DialyCheckVO
	{
        public int id;
        public int goods;
        public int num;
        public int status;
	}
}
