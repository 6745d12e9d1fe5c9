using System.Collections;
using LitJson;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 复活: the reply to 20004, with the cost of the next revive.
	/// </summary>
	public class SCMD20004 : BaseCommand
	{
		public int reviveCost;
		
		public override void PaseData (JsonData data)
		{
			if(((IDictionary)data).Contains("revivecost")){
				reviveCost = ReadInt(data["revivecost"]);
			}
		}
	}
}
