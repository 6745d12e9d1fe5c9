/*
 * Fixed user-facing texts for loading, network failures, role creation and deletion, and area or
 * dungeon progress. Because they are const, each value is copied into calling code at compile
 * time, so an edit only takes effect once callers are rebuilt.
 */
namespace BralaVio.FightCorpse.Common
{
	public class MessageManager
	{
		public const string LOADING_TEXT_DEFUALT	= "正在加载...";
		public const string LOADING_TEXT_CONNECTING	= "正在连接...";
		public const string NET_CONNECT_FUAILED		= "服务器链接失败，请检查您的网络是否已打开。";
		public const string NET_DISCONNECT			= "网络异常断线，请重新登录！";
		public const string CREATE_ROLE_ERROR1		= "角色创建失败,已存在相同名字的角色！";
		public const string CREATE_ROLE_ERROR2		= "角色创建失败,角色名字不合法！";
		public const string CREATE_ROLE_ERROR3		= "角色创建失败！";
		public const string DELETE_ROLE_ERROR		= "角色删除失败！";
		public const string GOTO_NEXT_AREA       = "进入下一区域！";
		public const string FINISH_FUBEN         = "副本完成！";




	}
}
