namespace BrateLix.Scene.DialyCheck
{
	/// <summary>
	/// DialyCheckVO.status as the local server sets it: 0 not yet, 1 can be checked in today, 2
	/// checked in.
	/// </summary>
	public static class DialyCheckStatus
	{
		public const int 可检查 = 1;
	}
}
