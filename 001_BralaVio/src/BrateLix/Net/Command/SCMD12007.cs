namespace BrateLix.Net.Command
{
	/// <summary>
	/// 怪物节点: a monster to add at (a_x, b_y), with its type, hp, mp and level.
	/// </summary>
	public class SCMD12007 : BaseCommand
	{
		public ushort a_x;
		public ushort b_y;
		public int c_typeId;
		public int d_hp;
		public int e_mp;
		public int f_hp_lim;
		public int g_mp_lim;
		public int h_lev;
	}
}
