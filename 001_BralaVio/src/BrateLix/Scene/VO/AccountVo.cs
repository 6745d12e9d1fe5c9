/*
 * Holds an account's id, server number, nickname and account key.
 */
namespace BrateLix.Scene.VO
{
	public class AccountVo
	{
		public int accId;
		public int serverSn;
		public string nickName;
		public string accountkey;

        public AccountVo()
		{
		}
	}
}
