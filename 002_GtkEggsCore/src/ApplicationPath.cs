/*
 * Exposes Unity's persistent data folder as a static property, fetched from the engine on first
 * read and cached afterward.
 */
using System;

namespace GtkEggs.Core
{
    public class ApplicationPath
    {
        static String _dataPath = String.Empty;

        public static String dataPath
        {
            get
            {
                return path;
            }
        }

        static String path
        {
            get
            {
				// An empty cache triggers a fresh engine query.
				if (_dataPath == String.Empty) 
				{
					_dataPath = UnityEngine.Application.persistentDataPath ;
				}
                return _dataPath;
            }
        }
    }
}
