/*
 * Drives the game's home screen through the Game harness: each test starts a Game, logs a player
 * in, issues text commands ("show", "click", "tap", "wait") and asserts on the text tree that
 * "show" returns or on saved rows read with Game.Saved. The restart tests open a second Game on
 * the same save, so anything written in the first session must survive its disposal. Lock checks
 * read OpenFunctionManager's VOs directly and compare them with RoleManager's live player.
 * Settings, check-in, top bar and collection tests each cover one window's behaviour.
 */
using System;
// The home (issue 5): after the login the home shows the saved player, and the function locks follow the level.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BralaVio.FightCorpse.VO.Funciton;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Player;
using LitJson;
using UnityEngine;
using Xunit;

public class HomeTests
{
    [Fact]
    public void HomeShowsTheSavedPlayerAgainAfterARestart()
    {
        // The home loads to its end: no error is logged on the way (the engine logs what a frame throws).
        TextWriter stderr = System.Console.Error;
        // Console.Error is swapped for a StringWriter so errors logged during the run are captured
        // as text for the final assertion.
        StringWriter log = new StringWriter();
        System.Console.SetError(log);
        try
        {
            HomeThenRestart();
        }
        finally
        {
            // Restoring in finally keeps later tests writing to the real stderr even when
            // HomeThenRestart throws.
            System.Console.SetError(stderr);
        }
        Assert.DoesNotContain("Exception", log.ToString());
    }

    private static void HomeThenRestart()
    {
        // The first session's screen is declared outside the first using block so the second
        // session can compare against it.
        string screen;
        using (Game game = new Game())
        {
            game.LogIn("Homer");
            screen = game.Do("show MainInfoWindow");
            JsonData player = Game.Saved("player");
            Assert.Contains("labName  label=\"" + (string)player["nickname"] + "\"", screen);
            // The level is prefixed with "Lv", so a saved level of 3 must appear as labLevel
            // label="Lv3".
            Assert.Contains("labLevel  label=\"Lv" + player["level"] + "\"", screen);
            // Gold and cash both use the name labValue, so each Contains only needs some labValue
            // with that number; if gold equals cash, one line satisfies both.
            Assert.Contains("labValue  label=\"" + player["gold"] + "\"", screen);
            Assert.Contains("labValue  label=\"" + player["cash"] + "\"", screen);
            Assert.Contains("HomeInfoWindow", game.Do("show"));
        }
        // A second start on the same save logs straight into the same home.
        using (Game again = new Game(new Dictionary<string, string>(), true))
        {
            // Logging in under a different name must still give the identical bar, so the saved
            // player takes precedence over the typed name.
            again.LogIn("Other");
            Assert.Equal(screen, again.Do("show MainInfoWindow"));
        }
    }

    // The home's 3D objects and the lock each one checks (HomeScene.OnClickObject).
    private static readonly Dictionary<OpenFunctionID, string> Objects = new Dictionary<OpenFunctionID, string>
    {
        { OpenFunctionID.HOME_WEAPON_PART, "wangge01" }, { OpenFunctionID.HOME_POLISH, "gongzuotai01" },
        { OpenFunctionID.HOME_MAP, "ditu01" }, { OpenFunctionID.HOME_BET, "zuozi02" }, { OpenFunctionID.HOME_SKILL, "qiangba" },
        { OpenFunctionID.HOME_FRIEND, "beizi01" }, { OpenFunctionID.HOME_MATERIALS, "jiazi01" },
        { OpenFunctionID.HOME_BACKPACK, "shubao01" }, { OpenFunctionID.HOME_STREN, "daojuxiangzi" },
    };

    [Fact]
    public void FunctionIsLockedBelowItsLevelAndOpenAtIt()
    {
        using (Game game = new Game())
        {
            game.LogIn("Locke");
            PlayerBaseVo role = RoleManager.Instance.roleBaseInfo;
            FuncitonLockVO locked = null;
            string lockedObject = null;
            // Each object's lock is checked, and the first locked one in the dictionary's
            // enumeration order becomes the sample for the rest of the test.
            foreach (KeyValuePair<OpenFunctionID, string> kv in Objects)
            {
                FuncitonLockVO vo = OpenFunctionManager.Instance.GetFuncitonLockVO((int)kv.Key);
                Assert.Equal(vo.level <= role.level, vo.isOpen);
                if (locked == null && !vo.isOpen)
                {
                    locked = vo;
                    lockedObject = kv.Value;
                }
            }
            // The test depends on at least one home function being locked at a new player's level.
            Assert.NotNull(locked);

            // A tap on the locked object tells the level it opens at (its window, of a later issue, is not opened).
            game.Do("tap " + lockedObject);
            Assert.Contains("FontTip  label=\"Opens at level " + locked.level + "\"", game.Do("show FontTip"));

            // An open one opens its window.
            Assert.True(OpenFunctionManager.Instance.GetFuncitonLockVO((int)OpenFunctionID.HOME_MAP).isOpen);
            game.Do("tap ditu01");
            Assert.StartsWith("WorldMap", game.Do("show WorldMap").Trim());

            // Reaching the level opens it.
            role.level = locked.level;
            // locked.isOpen is asserted on the same object afterwards, so CheckNewFunctionOpen
            // must update the existing VO in place once role.level reaches its level.
            OpenFunctionManager.Instance.CheckNewFunctionOpen();
            Assert.True(locked.isOpen);
        }
    }

    [Fact]
    public void SettingsToggleAndAreKept()
    {
        using (Game game = new Game())
        {
            game.LogIn("Sam");
            game.Do("click btnSetting");
            // Carriage returns are stripped so the "\n" in the expected text matches on either
            // line-ending style.
            Assert.Contains("btnBGMusic\n      ON", game.Do("show SettingWindow").Replace("\r", ""));
            game.Do("click btnBGMusic");
            game.Do("click btnClose");
            Assert.DoesNotContain("SettingWindow", game.Do("show"));
        }
        using (Game again = new Game(new Dictionary<string, string>(), true))
        {
            again.LogIn("Sam");
            again.Do("click btnSetting");
            // The second session must read OFF, which shows the single toggle in the first session
            // was saved.
            Assert.Contains("btnBGMusic\n      OFF", again.Do("show SettingWindow").Replace("\r", ""));
        }
    }

    [Fact]
    public void CheckInWindowOpensAfterTheTutorialAndChecksIn()
    {
        using (Game game = new Game())
        {
            game.LogIn("Dee");
        }
        // Past the tutorial (NewStepManager's end step) the home opens the check-in window by itself.
        Game.SetPlayer(("newstep", 9999));
        using (Game game = new Game(new Dictionary<string, string>(), true))
        {
            game.LogIn("Dee");
            // A fresh save has no check-ins this month, so the counter starts at 0 and goes to 1
            // after one click.
            Assert.Contains("this month (" + DateTime.Now.Month + "): 0", game.Do("show DialyCheckWindow/Anchor/labTip"));
            // A new month's first day is the one to check; the day items share one name.
            game.Do("click DialyCheckItem(Clone)#1");
            Assert.Contains("this month (" + DateTime.Now.Month + "): 1", game.Do("show DialyCheckWindow/Anchor/labTip"));
            Assert.Contains("bg  sprite=bbznk02", game.Do("show DialyCheckItem(Clone)#1"));
            Assert.Contains("GetGoodsWin", game.Do("show"));
            // The reward window opened by the check-in is dismissed first so the check-in window's
            // close button can be reached.
            game.Do("click clickbg");
            game.Do("click DialyCheckWindow/Anchor/btnClose");
            string screen = game.Do("show");
            Assert.DoesNotContain("DialyCheckWindow", screen);
            Assert.Contains("HomeInfoWindow", screen);
        }
    }

    [Fact]
    public void TheEnergyGoesToTheTopBarSlotThatHoldsIt()
    {
        using (Game game = new Game())
        {
            game.LogIn("Titler");
            game.Do("tap shubao01");
            // The bag's values with the energy first.
            BagWindow bag = UnityEngine.Object.FindObjectOfType<BagWindow>();
            // Putting Power first makes SetTitleInfo fill value1 with energy, moving cash to
            // value3.
            bag.mTitleInfo = new List<TitleType> { TitleType.Power, TitleType.Gold, TitleType.Cash };
            UnityEngine.Object.FindObjectOfType<MainInfoWindow>().SetTitleInfo(bag);
            string values = game.Do("show MainInfoWindow/Anchor/valueInfo");
            // Assert.Matches treats the text as a regex: " +" allows any indentation before
            // labValue on the next line.
            Assert.Matches("value1  sprite=energy\n +labValue  label=\"60/60\"", values);
            Assert.Matches("value3  sprite=cash\n +labValue  label=\"500\"", values);
        }
    }

    [Fact]
    public void CollectionTabClickedAgainListsEachGunOnce()
    {
        using (Game game = new Game())
        {
            game.LogIn("Tia");
            game.Do("tap yifugui01");
            string rows = game.Do("show TuJianWindow");
            Assert.Contains("TuJianGunItem_", rows);
            game.Do("click TuJianWindow/tabs/btn1");
            // Clicking the active tab again must leave the listing unchanged, so no gun row is
            // added a second time.
            Assert.Equal(rows, game.Do("show TuJianWindow"));
        }
    }
}
