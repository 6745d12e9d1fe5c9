/*
 * Keeps per-user chat info keyed by user id, plus two fixed text tables: action phrases keyed
 * "a200" to "a215" and canned replies keyed by number. An action line is built by putting a name
 * between two halves. moveDic1 and moveDic2 wrap a target's name, and moveDic3 and moveDic4 wrap
 * the current role's own name. The constructor fills every table, so the shared object from
 * Instance can be used as soon as it is read.
 */
using System.Collections.Generic;
using BrateLix.Scene.Chat.Model.Vo;
using BrateLix.Scene.Characters;

namespace BrateLix.Scene.Chat.Model
{
    public class PersonModel
    {
        /// <summary>
        /// Keyed by UserChatInfo.id. addUser keeps the first entry stored for an id and never
        /// replaces it.
        /// </summary>
        private Dictionary<int, UserChatInfo> data;
        /// <summary>
        /// Four parallel tables with the same keys. For a key k, moveDic1[k] and moveDic2[k] are
        /// the prefix and suffix around a target name, and moveDic3[k] and moveDic4[k] are the same
        /// around the role's name.
        /// </summary>
        private Dictionary<string, string> moveDic1, moveDic2, moveDic3, moveDic4;
        /// <summary>
        /// Holds only keys 0 to 8 and 50 to 59. getReply turns any other key into an empty string.
        /// </summary>
        private Dictionary<int, string> replyDic;

        public PersonModel()
        {
            data = new Dictionary<int, UserChatInfo>();
            moveDic1 = new Dictionary<string, string>();
            moveDic2 = new Dictionary<string, string>();
            moveDic3 = new Dictionary<string, string>();
            moveDic4 = new Dictionary<string, string>();
            // getMoveString and getOtherMoveString index these tables directly, so initMove must
            // fill them before any lookup happens.
            initMove();

            replyDic = new Dictionary<int, string>();
            initReply();
        }

        private static PersonModel _instance = null;

        public static PersonModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PersonModel();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Returns null for an unknown id, so callers must check the result before using it.
        /// </summary>
        public UserChatInfo getUserById(int id)
        {
            if (data.ContainsKey(id))
            {
                return data[id];
            }
            return null;
        }

        /// <summary>
        /// For an id already present it returns false and leaves the stored object as it is. An
        /// existing user's fields can then be changed only through the object that getUserById
        /// returns.
        /// </summary>
        public bool addUser(UserChatInfo user)
        {
            if (!data.ContainsKey(user.id))
            {
                data.Add(user.id, user);
                return true;
            }
            return false;
        }

        private void initMove()
        {
            // i runs from 200 to 215, which adds 16 keys, "a200" to "a215", to each table with
            // empty text. The assignments below then use the indexer, which overwrites those
            // existing keys.
            for (int i = 200; i < 216; i++)
            {
                moveDic1.Add("a"+i.ToString(), string.Empty);
                moveDic2.Add("a" + i.ToString(), string.Empty);
                moveDic3.Add("a" + i.ToString(), string.Empty);
                moveDic4.Add("a" + i.ToString(), string.Empty);
            }
            // Each prefix in moveDic1 and moveDic3 starts with the key itself and a space. For
            // example, face "a204" and name "N" give "a204 你颁发给" + "N" + "最佳人品奖。".
            moveDic1["a200"] = "a200 你轻佻地勾起";
            moveDic2["a200"] = "的下巴：妞儿，给爷笑一个。";
            moveDic3["a200"] = "a200 ";
            moveDic4["a200"] = "轻佻地勾起你的下巴：妞儿，给爷笑一个。";
            moveDic1["a201"] = "a201 你冲";
            moveDic2["a201"] = "say hello：好久不见，腰粗了啊。";
            moveDic3["a201"] = "a201 ";
            moveDic4["a201"] = "冲你say hello：好久不见，腰粗了啊。";
            moveDic1["a202"] = "a202 你殷勤地给";
            moveDic2["a202"] = "揉揉肩捶捶腿。";
            moveDic3["a202"] = "a202 ";
            moveDic4["a202"] = "殷勤地给你揉揉肩捶捶腿。";
            moveDic1["a203"] = "a203 你深情地抱着";
            moveDic2["a203"] = "的小蛮腰，说：You Jump, I jump!";
            moveDic3["a203"] = "a203 ";
            moveDic4["a203"] = "深情地抱着你的小蛮腰，说：You Jump, I jump!";
            moveDic1["a204"] = "a204 你颁发给";
            moveDic2["a204"] = "最佳人品奖。";
            moveDic3["a204"] = "a204 ";
            moveDic4["a204"] = "颁发给你最佳人品奖。";
            moveDic1["a205"] = "a205 你回眸一笑，含情脉脉地向";
            moveDic2["a205"] = "暗送秋天的菠菜。";
            moveDic3["a205"] = "a205 ";
            moveDic4["a205"] = "回眸一笑，含情脉脉地向你暗送秋天的菠菜。";
            moveDic1["a206"] = "a206 你给";
            moveDic2["a206"] = "一张去火星的单程票说：看来地球不适合你...";
            moveDic3["a206"] = "a206 ";
            moveDic4["a206"] = "给你一张去火星的单程票说：看来地球不适合你...";
            moveDic1["a207"] = "a207 你一把搂住";
            moveDic2["a207"] = "狠狠地亲了一口。";
            moveDic3["a207"] = "a207 ";
            moveDic4["a207"] = "一把搂住你狠狠地亲了一口。";
            moveDic1["a208"] = "a208 你捏着";
            moveDic2["a208"] = "的衣角，可怜巴巴地说：好饿，给点吃的吧...";
            moveDic3["a208"] = "a208 ";
            moveDic4["a208"] = "捏着你的衣角，可怜巴巴地说：好饿，给点吃的吧...";
            moveDic1["a209"] = "a209 你扔给";
            moveDic2["a209"] = "一张信用卡，并说：随便刷！";
            moveDic3["a209"] = "a209 ";
            moveDic4["a209"] = "扔给你一张信用卡，并说：随便刷！";
            moveDic1["a210"] = "a210 你从身后拿出一大束玫瑰花，深情地对";
            moveDic2["a210"] = "说：生日快乐！";
            moveDic3["a210"] = "a210 ";
            moveDic4["a210"] = "从身后拿出一大束玫瑰花，深情地对你说：生日快乐！";
            moveDic1["a211"] = "a211 你抚摸着";
            moveDic2["a211"] = "的脸蛋，心疼道：你看你，都快瘦得和梅超风一样了。喝碗鸡汤吧。";
            moveDic3["a211"] = "a211 ";
            moveDic4["a211"] = "抚摸着你的脸蛋，心疼道：你看你，都快瘦得和梅超风一样了。喝碗鸡汤吧。";
            moveDic1["a212"] = "a212 你驾着私人飞机请";
            moveDic2["a212"] = "去迪拜共进烛光晚餐。";
            moveDic3["a212"] = "a212 ";
            moveDic4["a212"] = "驾着私人飞机请你去迪拜共进烛光晚餐。";
            moveDic1["a213"] = "a213 你怒火中烧，拿起十根面条对";
            moveDic2["a213"] = "一顿狂抽。";
            moveDic3["a213"] = "a213 ";
            moveDic4["a213"] = "怒火中烧，拿起十根面条对你一顿狂抽。";
            moveDic1["a214"] = "a214 你对";
            moveDic2["a214"] = "翻了个白眼，说：咱能别丢人吗？";
            moveDic3["a214"] = "a214 ";
            moveDic4["a214"] = "对你翻了个白眼，说：咱能别丢人吗？";
            moveDic1["a215"] = "a215 你对即将远行的";
            moveDic2["a215"] = "挥了挥手中的小手绢：撒哟那拉，记得想我哦！";
            moveDic3["a215"] = "a215 ";
            moveDic4["a215"] = "对即将远行的你挥了挥手中的小手绢：撒哟那拉，记得想我哦！";
        }

        /// <summary>
        /// Indexes the tables without a ContainsKey check, so a face outside "a200" to "a215"
        /// throws KeyNotFoundException.
        /// </summary>
        public string getMoveString(string face, string userName)
        {
            return moveDic1[face] + userName + moveDic2[face];
        }

        /// <summary>
        /// Same lookup as getMoveString, but the name put in the middle is
        /// RoleManager.Instance.roleBaseInfo.name, read at the moment of the call.
        /// </summary>
        public string getOtherMoveString(string face)
        {
            return moveDic3[face] + RoleManager.Instance.roleBaseInfo.name + moveDic4[face];
        }

        private void initReply()
        {
            // Adds keys 0 to 8 first and fills them; a second loop then adds 50 to 59. Keys 9 to
            // 49 are never present.
            for (int i = 0; i < 9; i++)
            {
                replyDic.Add(i, string.Empty);
            }
            replyDic[0] = "答题啦，有专家教授木有？求答案！";
            replyDic[1] = "日常任务效率队，愿意的加！";
            replyDic[2] = "封神台跪求高手带队，不到30誓不罢休！";
            replyDic[3] = "镇妖台三人行，不划水的进进进！";
            replyDic[4] = "挂机园，有木有同刷的！VIP+1.5倍者优先！";
            replyDic[5] = "友情提示：你的菜熟了！再不收我就不客气啦！";
            replyDic[6] = "哥已不在江湖，江湖却有哥的传说！";
            replyDic[7] = "不怕虎一样的敌人，就怕猪一样的队友！";
            replyDic[8] = "人生最痛苦的事情，莫过于元宝没了！";
            for (int i = 50; i < 60; i++)
            {
                replyDic.Add(i,string.Empty);
            }
            replyDic[50] = "等你，在寂寞的夜里，想你的微笑，望你的莲香，念你的呼吸，虽然只能在梦中邂逅，不敢正视你的眼神还是让我不离放弃。";
            replyDic[51] = "“我爱你”，不但此时，而是一生。保质期：永生永世。";
            replyDic[52] = "我希望用我的手来抹平你的忧伤，我希望用我的柔情来温暖你的心房，我希望能牵着你的手去欣赏田园风光，我希望梦想的脚步能带着我腾跃飞翔！";
            replyDic[53] = "它很难达成，总是要尽其一生去向那目标努力。它可能在任何地方，我要去每个地方，我将永不止步。如果这就是爱，爱无限。";
            replyDic[54] = "真正的爱情并不一定是他人眼中的完美匹配， 而是相爱的人彼此心灵的相互契合，是为了让对方生活得更好而默默奉献。";
            replyDic[55] = "因为有你，生命便与众不同，不用誓言，不必承诺，我们只需依了爱缘，以目光为媒，印证三生石上的约定，便牵了手，不必紧握，却永不放松，以自己设计的爱的程式，去演绎一种经典的永恒。";
            replyDic[56] = "对于世界而言，你是一个人；但是对于我，你是整个世界。";
            replyDic[57] = "你的诞生带给我希望，而我希望带给你幸福。";
            replyDic[58] = "你的心可以选择爱我或不爱我，而我的心只能选择爱你或更爱你。";
            replyDic[59] = "什么是幸福?那是有了你;什么是无奈?那是情人节的时候却无法与你相伴;什么是爱情?那是你我之间的感觉！";
        }

        /// <summary>
        /// Checks ContainsKey first, unlike the move lookups, so index 9 or 60 returns string.Empty
        /// instead of throwing.
        /// </summary>
        public string getReply(int index)
        {
            if (!replyDic.ContainsKey(index))
            {
                return string.Empty;
            }
            return replyDic[index];
        } 
    }

}
