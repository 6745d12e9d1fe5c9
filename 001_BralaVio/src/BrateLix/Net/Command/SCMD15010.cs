namespace BrateLix.Net.Command
{
	/// <summary>
	/// 物品操作: the reply to 15010, 15020, 15130 and 15300 to 15307 but 15305 and 15306; the changed goods and skills are read by BaseCommand.CommonInfo.
	/// </summary>
	public class SCMD15010 : BaseCommand
	{
	}
}
