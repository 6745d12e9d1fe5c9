/*
 * Plain per-user chat record; the constructor sets id 0, an empty name, state false and a new
 * empty data list, so no field starts null.
 */
using System.Collections.Generic;

namespace BrateLix.Scene.Chat.Model.Vo
{
    public class UserChatInfo
    {
        public int id;
        public string name;
        public int career;
        public int sex;
        public bool state;

        public List<string> data;

        public UserChatInfo()
        {
            id = 0;
            name = string.Empty;
            career = 0;
            sex = 0;
            state = false;
            data = new List<string>();
        }
    }
}
