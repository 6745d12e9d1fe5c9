using UnityEngine;

namespace BrateLix.Core
{
    /// <summary>
    /// 资源管理: loads the assets under Resources by path. ResourcesManager wraps it.
    /// </summary>
    public class ResourceManager
    {
        private static readonly ResourceManager _instance = new ResourceManager();

        public static ResourceManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Null when there is no asset at path.
        /// </summary>
        public Object GetObject(string path)
        {
            return UnityEngine.Resources.Load(path);
        }
    }
}
