/*
 * A single eagerly created instance that forwards file loading to ConfigLoadManager and
 * ConfigDataManager and stores small settings in Unity PlayerPrefs: account key, server number,
 * home URL and a per-city model. Getters return an empty string, 0 or 0f when a key is absent, so
 * a missing setting and a stored zero read the same. The save methods call only the PlayerPrefs
 * setters, never PlayerPrefs.Save.
 */
using System.IO;
using LitJson;
using UnityEngine;
using BrateLix.Core;

namespace BrateLix.LocalData
{
	public class LocalDataManager
	{
		private static readonly LocalDataManager instance = new LocalDataManager();
		private static readonly string ACCOUNT_KEY = "account_key";
		private static readonly string SERVER_KEY = "server_sn";
		private static readonly string FUBEN_MODEL = "fuben_model";
		private static readonly string HOME_URL = "home_url";
		public static LocalDataManager Instance
		{
			get
			{
				return LocalDataManager.instance;
			}
		}
		/// <summary>
		/// Returns exactly what LoadFileToStream returns.
		/// </summary>
		public Stream LoadProtoBufFile(string filename)
		{
			return this.LoadFileToStream(filename);
		}
		public Stream LoadFileToStream(string filename)
		{
			return ConfigLoadManager.Instance.LoadFileToStream(filename);
		}
		public string LoadFileToString(string filename)
		{
			return ConfigLoadManager.Instance.LoadFileToString(filename);
		}
		public JsonData LoadFileToJson(string filename)
		{
			return ConfigDataManager.Instance.LoadFileToJson(filename);
		}
		public JsonData LoadStringToJson(string content)
		{
			return ConfigDataManager.Instance.LoadStringToJson(content);
		}
		public JsonData LoadScenesConfig()
		{
			// The scenes configuration is read from the file named "Sences.txt" through the JSON
			// loader.
			return this.LoadFileToJson("Sences.txt");
		}
		public void SaveAccountKey(string value)
		{
			this.SaveValue(LocalDataManager.ACCOUNT_KEY, value);
		}
		public string GetAccountKey()
		{
			return this.GetStringValue(LocalDataManager.ACCOUNT_KEY);
		}
		public void SaveServerSN(int sn)
		{
			this.SaveValue(LocalDataManager.SERVER_KEY, sn);
		}
		public int GetServerSN()
		{
			return this.GetIntValue(LocalDataManager.SERVER_KEY);
		}
		/// <summary>
		/// The key appends the city id to "fuben_model", so city 12 uses "fuben_model12" and each
		/// city keeps its own value.
		/// </summary>
		public void SaveFuBenModel(int cityId, int model)
		{
			this.SaveValue(LocalDataManager.FUBEN_MODEL + cityId, model);
		}
		public int GetFuBenModel(int cityId)
		{
			return this.GetIntValue(LocalDataManager.FUBEN_MODEL + cityId);
		}
		public void SaveHomeURL(string key)
		{
			this.SaveValue(LocalDataManager.HOME_URL, key);
		}
		public string GetHomeURL()
		{
			return this.GetStringValue(LocalDataManager.HOME_URL);
		}
		public void SaveValue(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}
		public void SaveValue(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}
		public void SaveValue(string key, float value)
		{
			PlayerPrefs.SetFloat(key, value);
		}
		public string GetStringValue(string key)
		{
			if (PlayerPrefs.HasKey(key))
			{
				return PlayerPrefs.GetString(key);
			}
			return string.Empty;
		}
		public int GetIntValue(string key)
		{
			if (PlayerPrefs.HasKey(key))
			{
				return PlayerPrefs.GetInt(key);
			}
			return 0;
		}
		public float GetFloatValue(string key)
		{
			if (PlayerPrefs.HasKey(key))
			{
				return PlayerPrefs.GetFloat(key);
			}
			return 0f;
		}
		/// <summary>
		/// Returns Unity's streaming assets folder path.
		/// </summary>
		public string GetAppDataPath()
		{
			return Application.streamingAssetsPath;
		}
	}
}
