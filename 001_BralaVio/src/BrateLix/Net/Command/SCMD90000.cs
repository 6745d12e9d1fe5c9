using LitJson;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 获取账号: the reply to 9000, this device's account (accid, accname).
	/// </summary>
	public class SCMD90000 : BaseCommand
	{
		public int accid;
		public string accname = string.Empty;
		
		public override void PaseData (JsonData data)
		{
			accid = ReadInt(data["accid"]);
			accname = ReadString(data["accname"]);
		}
	}
}
