using LitJson;

namespace BrateLix.Core
{
	/// <summary>
	/// Parses JSON config text, from a config file or from a string.
	/// </summary>
	public class ConfigDataManager
	{
		private static readonly ConfigDataManager instance = new ConfigDataManager();
		public static ConfigDataManager Instance
		{
			get
			{
				return ConfigDataManager.instance;
			}
		}
		public JsonData LoadFileToJson(string filename)
		{
			return this.LoadStringToJson(ConfigLoadManager.Instance.LoadFileToString(filename));
		}
		public JsonData LoadStringToJson(string content)
		{
			return JsonMapper.ToObject(content);
		}
	}
}
