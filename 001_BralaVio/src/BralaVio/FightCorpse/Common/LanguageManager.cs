/*
 * Loads key-to-text pairs from lan.txt into a dictionary and answers lookups through one eagerly
 * created instance. InitData must run before GetValueByKey, which throws while the dictionary is
 * null and returns an empty string for a missing key. EquipManager.InitData reads QUALITY_NAME
 * through it.
 */
using System.Collections.Generic;
using System.IO;
using BrateLix.LocalData;

namespace BralaVio.FightCorpse.Common
{
	public class LanguageKeyType
	{
		public static int CITY = 1;
		   
		public static int MAP = 2;
		    
		public static int SKILL_NAME = 3;
		    
		public static int SKILL_DETAIL = 4;
		    
		public static int TASK_NAME = 5;
		    
		public static int TASK_DETAIL = 6;
		    
		public static int EQUIP_PROPERTY = 7;
		//物品的名字
		public static int GOODS;
	}

	public class LanguageManager
	{

		private Dictionary<string, string> _lan;

		private static readonly LanguageManager _instance = new LanguageManager();

		
		public void InitData()
		{
			using (Stream m = LocalDataManager.Instance.LoadProtoBufFile("lan.txt"))
			{
				this._lan = ProtoBuf.Serializer.Deserialize<Dictionary<string, string>>(m);
				m.Close();
				m.Dispose();

			}
		}
		        
		    
		public static LanguageManager Instance
		{
			get{ return _instance;}
		}
		        

		public string GetValueByKey(string key)
		{
			if(_lan.ContainsKey(key))
				return _lan[key];
			return string.Empty;
		}

		
	}
}
