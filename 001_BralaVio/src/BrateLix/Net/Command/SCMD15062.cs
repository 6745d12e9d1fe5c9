using System.Collections;
using LitJson;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 强化: the reply to 15062, with the strengthening result.
	/// </summary>
	public class SCMD15062 : BaseCommand
	{
		public int result;
		
		public override void PaseData (JsonData data)
		{
			if(((IDictionary)data).Contains("result")){
				result = ReadInt(data["result"]);
			}
		}
	}
}
