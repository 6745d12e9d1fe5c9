/*
 * Basic role fields: name, realm, career, sex, hair and face.
 */
using ProtoBuf;

/// <summary>
/// 角色基本信息VO

/// </summary>
namespace BrateLix.Scene.VO
{
	public class BaseRoleVo
	{	
		public string Name;
		public int Realm;
		public int Career;
		public int Sex;
		public int hair;
		public int face;

		public BaseRoleVo()
		{
		}
	}
}
