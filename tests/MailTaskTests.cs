// Mail, the check-in button, tasks and the collection (issue 12): driven through their windows from the home.
using System.Collections.Generic;
using System.IO;
using BralaVio.FightCorpse.Common;
using BrateLix.Local;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Mail;
using BrateLix.Scene.VO.Player;
using LitJson;
using Xunit;

/// <summary>
/// Three of the four tests log in once on a new Game so that a save exists, change that save from
/// outside, and then log in again with Again(); the second login is what reads the seeded mails,
/// task states or player fields.
/// </summary>
public class MailTaskTests
{
    // The player as the last reply set it (each reply brings a new one).
    private static PlayerBaseVo Role
    {
        // The getter reads the manager on each access, so a value taken earlier, such as gold0 or
        // gold, is compared with the player of the latest reply and not with a cached copy.
        get { return RoleManager.Instance.roleBaseInfo; }
    }

    private static Game Again()
    {
        // Opens a second Game on the save left by the previous one, with the same arguments
        // LoginTests uses for its second start.
        return new Game(new Dictionary<string, string>(), true);
    }

    [Fact]
    public void MailIsClaimedOneThenAllAndNeedsBagRoom()
    {
        using (Game game = new Game())
        {
            game.LogIn("Mae");
        }
        using (Game game = Again())
        {
            // A save that holds two mails: gold, and a gun as a full bag's overflow sends it.
            MailVO gold = new MailVO { type = 2, title = "Gold", content = "Some gold.", award = "1|100", state = 1 };
            LocalManager.Instance.MakeLocalMail(gold);
            int gunMail = new BaseModle().PushGoodsInMail(2, "Gun", "A gun.", "40000|1", 1, string.Empty, string.Empty);
            game.LogIn("Mae");
            int gold0 = Role.gold;
            // The notice mark on btnMail is expected while unclaimed mail is waiting.
            Assert.Contains("notice", game.Do("show HomeInfoWindow/Anchor_LEFT/offset/btnMail"));

            game.Do("click btnMail");
            game.Do("click MailWindow/Anchor/List/ScrollView/content/" + gold.id);
            Assert.Contains("labTitle  label=\"Gold\"", game.Do("show MailDetailWindow"));
            game.Do("click btnGet");
            // The award "1|100" adds 100 gold, so a player with 5000 gold would have 5100 after
            // the claim.
            Assert.Equal(gold0 + 100, Role.gold);
            Assert.Contains("x100", game.Do("show GetGoodsWin"));
            string screen = game.Do("show");
            Assert.DoesNotContain("MailDetailWindow", screen);
            // After the claim, the gold mail's title no longer appears in the mail list.
            Assert.DoesNotContain("\"Gold\"", game.Do("show MailWindow"));
            game.Do("click clickbg");

            // A full bag stops the claim with its tip; the mail stays.
            LocalManager.Instance.UpdatePlayer("cell_num", "0");
            // With cell_num at 0 the bag has no room, so the gun mail, which is now the only mail
            // left, cannot be claimed.
            game.Do("click btnGetAll");
            Assert.Contains(LanguageManager.Instance.GetValueByKey("BACKPACK_IS_FULL"), game.Do("show FontTip"));
            Assert.True(MailManager.Instance.mailList.ContainsKey(gunMail));

            // With 100 cells, claiming all empties mailList and puts goods 40000 into the bag.
            LocalManager.Instance.UpdatePlayer("cell_num", "100");
            game.Do("click btnGetAll");
            Assert.Empty(MailManager.Instance.mailList);
            Assert.NotNull(GoodsListManage.Instance.getOneTypeGoods(40000));
            Assert.Contains("GetGoodsWin", game.Do("show"));
            game.Do("click clickbg");
            game.Do("click MailWindow/Anchor/btnClose");
            // Once no mail is left, the notice mark is gone.
            Assert.DoesNotContain("notice", game.Do("show HomeInfoWindow/Anchor_LEFT/offset/btnMail"));
        }
    }

    // Sets the state of the saved tasks of these config ids.
    private static void SetTasks(int state, params int[] taskIds)
    {
        // Reads the whole task save, sets the state of every row whose task_id is listed, and
        // writes the save back. Ids that have no row change nothing. It must run between two
        // Games, because the next login is what reads the file.
        string path = Path.Combine(Game.DataDir, "player_task.txt");
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(path));
        for (int i = 0; i < rows.Count; i++)
        {
            if (System.Array.IndexOf(taskIds, int.Parse(rows[i]["task_id"].ToString())) >= 0)
            {
                rows[i]["state"] = state;
            }
        }
        File.WriteAllText(path, rows.ToJson());
    }

    private static int SavedTaskState(int taskId)
    {
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(Path.Combine(Game.DataDir, "player_task.txt")));
        for (int i = 0; i < rows.Count; i++)
        {
            if (int.Parse(rows[i]["task_id"].ToString()) == taskId)
            {
                return int.Parse(rows[i]["state"].ToString());
            }
        }
        // Returns -1 when the save has no row for taskId.
        return -1;
    }

    [Fact]
    public void TaskAwardIsClaimedFromTheDetailAndTheRow()
    {
        using (Game game = new Game())
        {
            game.LogIn("Tad");
        }
        // done: the daily patrol (gold|200,exp|20) and the recycler achievement (exp|50, a level's worth)
        SetTasks(2, 101, 302);
        using (Game game = Again())
        {
            game.LogIn("Tad");
            int gold = Role.gold;
            Assert.Contains("notice", game.Do("show HomeInfoWindow/Anchor_LEFT/offset/btnTask"));

            // In the tutorial the window opens on the challenge tab, which marks its new tasks read.
            game.Do("click btnTask");
            Assert.Contains("labSel  label=\"" + LanguageManager.Instance.GetValueByKey("LABLE_56") + "\"", game.Do("show TaskWindow/Anchor/List/tabs"));
            Assert.Equal(1, SavedTaskState(201));

            // An unfinished task: OK only closes its detail.
            game.Do("click TaskWindow/Anchor/List/tabs/btnTask");
            // Item #2 is an unfinished task and item #1 is the finished patrol, as the awards that
            // follow show.
            game.Do("click TaskItem(Clone)#2");
            game.Do("click btnOK");
            Assert.DoesNotContain("TaskDetailWindow", game.Do("show"));
            Assert.Equal(gold, Role.gold);

            // A finished one pays from its detail.
            game.Do("click TaskItem(Clone)#1");
            game.Do("click btnOK");
            // The 200 added here is the gold|200 part of task 101's award.
            Assert.Equal(gold + 200, Role.gold);
            Assert.Contains("x200", game.Do("show GetGoodsWin"));
            game.Do("click clickbg");

            // The row's own button claims too; the exp lifts the level.
            game.Do("click btnChengJiu");
            game.Do("click btnViewInfo#1");
            // The exp|50 of task 302 is enough to lift the player from level 1 to level 2.
            Assert.Equal(2, Role.level);
            Assert.Contains("labNewLevel  label=\"Lv.2\"", game.Do("show PlayerLevelUpWin"));
            // A claimed task is saved with state 3, after the 2 set by SetTasks.
            Assert.Equal(3, SavedTaskState(302));
            game.Do("click PlayerLevelUpWin/Anchor/btnOK");
            game.Do("click btnBack");
            // The notice mark clears once no finished task is left unclaimed.
            Assert.DoesNotContain("notice", game.Do("show HomeInfoWindow/Anchor_LEFT/offset/btnTask"));
        }
    }

    [Fact]
    public void CollectionAwardIsClaimedOnce()
    {
        using (Game game = new Game())
        {
            game.LogIn("Tia");
            int cash = Role.cash;
            // The key of the collection row is built as gun + "_1"; for a gun id of 40000 it would
            // be "40000_1".
            int gun = GoodsListManage.Instance.getWeaponGoodsArr()[0].goods_id;
            game.Do("tap yifugui01");
            game.Do("click TuJianGunItem_" + gun + "/btnAward");
            Assert.Equal(cash + GoodsListManage.Instance.GetTuJianVO(gun + "_1").cash, Role.cash);
            Assert.Contains("GetGoodsWin", game.Do("show"));
            game.Do("click clickbg");

            // Nothing left to claim: no window, no cash.
            game.Do("click TuJianGunItem_" + gun + "/btnAward");
            Assert.DoesNotContain("GetGoodsWin", game.Do("show"));
            // The second click leaves cash at the amount that was credited once.
            Assert.Equal(cash + GoodsListManage.Instance.GetTuJianVO(gun + "_1").cash, Role.cash);
        }
    }

    [Fact]
    public void CheckInButtonShowsTodayCheckedAfterTheAutomaticCheckIn()
    {
        using (Game game = new Game())
        {
            game.LogIn("Cid");
        }
        // newstep is raised between the two Games so that the second login is past the tutorial
        // and the home opens the check-in window by itself.
        Game.SetPlayer(("newstep", 9999));
        using (Game game = Again())
        {
            game.LogIn("Cid");
            // Claims day one in that window, then closes the reward and the window, so that gold
            // is read after the check-in.
            game.Do("click DialyCheckItem(Clone)#1");
            game.Do("click clickbg");
            game.Do("click DialyCheckWindow/Anchor/btnClose");
            int gold = Role.gold;

            game.Do("click btnDialyCheck");
            // After the check-in, item #1 shows sprite bbznk02, and clicking it again pays
            // nothing.
            Assert.Contains("bg  sprite=bbznk02", game.Do("show DialyCheckItem(Clone)#1"));
            game.Do("click DialyCheckItem(Clone)#1");
            Assert.DoesNotContain("GetGoodsWin", game.Do("show"));
            Assert.Equal(gold, Role.gold);
        }
    }
}
