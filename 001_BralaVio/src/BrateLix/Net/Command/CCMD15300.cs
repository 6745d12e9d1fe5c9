using System.Collections.Generic;

namespace BrateLix.Net.Command
{
	/// <summary>
	/// 押注: num draws (1 or 10) of bet kind type (0 gold, 1 cash, 2 love), paid with it (costtype 0)
	/// or a material.
	/// </summary>
	public class CCMD15300 : BaseCommand
	{
		public int type;
		public int num;
		public int costtype;

		public override Dictionary<string, string> paramData ()
		{
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param.Add ("type", type.ToString ());
			param.Add ("num", num.ToString ());
			param.Add ("costtype", costtype.ToString ());
			return param;
		}
	}
}
