using System.IO;
using UnityEngine;

namespace BrateLix.Core
{
	/// <summary>
	/// Reads the config files shipped under Application.streamingAssetsPath by file name.
	/// </summary>
	public class ConfigLoadManager
	{
		private static readonly ConfigLoadManager instance = new ConfigLoadManager();
		public static ConfigLoadManager Instance
		{
			get
			{
				return ConfigLoadManager.instance;
			}
		}
		/// <summary>
		/// Null when the file cannot be opened; the caller owns the stream.
		/// </summary>
		public Stream LoadFileToStream(string filename)
		{
			try
			{
				return File.OpenRead(Path.Combine(Application.streamingAssetsPath, filename));
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Null when the file cannot be read.
		/// </summary>
		public string LoadFileToString(string filename)
		{
			try
			{
				return File.ReadAllText(Path.Combine(Application.streamingAssetsPath, filename));
			}
			catch
			{
				return null;
			}
		}
	}
}
