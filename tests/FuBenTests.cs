// Dungeon select (issue 13): the world map, the dungeon windows, the entry (12005) and the star awards.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.HUD;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;
using Xunit;

public class FuBenTests
{
    // A player past the tutorial (energy is spent from then on), with the given energy and the given cities
    // open, back in the home.
    private static Game PastTutorial(string name, int energy, params int[] openCities)
    {
        using (Game game = new Game())
        {
            game.LogIn(name);
        }
        Game.SetPlayer(("newstep", 9999), ("energy", energy), ("energy_time", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
        foreach (int cityId in openCities)
        {
            OpenCity(cityId);
        }
        Game again = new Game(new Dictionary<string, string>(), true);
        again.LogIn(name);
        // The check-in window opens by itself past the tutorial.
        again.Do("click DialyCheckWindow/Anchor/btnClose");
        return again;
    }

    [Fact]
    public void EnteringTheFirstMapSpendsItsEnergyAndEntersItsScene()
    {
        using (Game game = PastTutorial("Ada", 60))
        {
            game.Do("tap ditu01");
            game.Do("click cityList/1");
            Assert.Contains("titleTxt  label=\"Old Harbor\"", game.Do("show FuBenWindow"));
            game.Do("click btnStart");

            MapVO map = MapManager.Instance.GeMapVOById(1, 101);
            Assert.Equal(101, MainManager.Instance.CurentSenceId);
            Assert.Equal(map.type, SceneManager.Instance.CurSceneInfoVo.type);
            Assert.Equal(60 - map.energy1, (int)Game.Saved("player")["energy"]);
            Assert.NotEmpty(SceneManager.Instance.dropList);
        }
    }

    // Opens a city in the save as the local server does once the city before it is cleared: a row for each
    // of its maps (a copy of a fresh one of city 1), the first one playable.
    private static void OpenCity(int cityId)
    {
        string path = Path.Combine(Game.DataDir, "player_map.txt");
        JsonData rows = JsonMapper.ToObject(File.ReadAllText(path));
        int first = rows.Count;
        foreach (MapVO map in MapManager.Instance.GetCityVOById(cityId).maps)
        {
            JsonData row = JsonMapper.ToObject(rows[1].ToJson());
            row["city_id"] = cityId;
            row["map_id"] = map.id;
            rows.Add(row);
        }
        rows[first]["status_1"] = 1;
        File.WriteAllText(path, rows.ToJson());
    }

    [Fact]
    public void TheFirstMapOfTheSecondCityEntersItsSceneAndItsMonstersCome()
    {
        using (Game game = PastTutorial("Dina", 60, 2))
        {
            game.Do("tap ditu01");
            game.Do("click cityList/2");
            game.Do("click btnStart");

            Assert.Equal(201, MainManager.Instance.CurentSenceId);
            string screen = game.Do("show");
            Assert.DoesNotContain("SceneLoadingWnd", screen);
            Assert.Equal(3, screen.Split("HealthBarWindow").Length - 1);
        }
    }

    [Fact]
    public void TodaysTrialHasNoChestsAndIsFoughtThroughToTheBossChests()
    {
        using (Game game = PastTutorial("Tess", 60))
        {
            game.Do("tap ditu01");
            game.Do("click cityList/9999");
            game.Do("click btnStart");

            // The trial of each weekday (Monday 1 .. Sunday 7) is map 9900 + its day.
            int day = (int)DateTime.Today.DayOfWeek;
            Assert.Equal(9900 + (day == 0 ? 7 : day), MainManager.Instance.CurentSenceId);
            Assert.Empty(SceneManager.Instance.tdropList);
            string screen = game.Do("show");
            Assert.Equal(3, screen.Split("HealthBarWindow").Length - 1);

            // Held fire clears both areas, no chest on the way, to the boss chests.
            game.Do("press btnFire");
            for (int i = 0; i < 40 && !screen.Contains("DOverJinXi"); i++)
            {
                Assert.DoesNotContain("DropBoxWindow", screen);
                screen = game.Do("show");
            }
            Assert.Contains("DOverJinXi", screen);
        }
    }

    [Fact]
    public void BackFromADungeonTheHomeCountsDownToTheNextEnergyPoint()
    {
        using (Game game = PastTutorial("Ned", 60))
        {
            game.Do("tap ditu01");
            game.Do("click cityList/1");
            game.Do("click btnStart");
            game.Do("wait 200");
            game.Do("click btnFuBen");
            game.Do("click ExitWindow/btnOK");
            game.Do("wait 200");
            // One point a period of 5 minutes; the save keeps the time the count started.
            Assert.Matches("\\[33ff00\\]0[45]:[0-5][0-9]\\[-\\]", game.Do("show valueInfo"));
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Assert.InRange(long.Parse(Game.Saved("player")["energy_time"].ToString()), now - 60, now + 60);
        }
    }

    [Fact]
    public void TheDungeonPanelShowsEachDropShownInASlotOfItsOwn()
    {
        using (Game game = PastTutorial("Drew", 60))
        {
            game.Do("tap ditu01");
            game.Do("click cityList/1");
            // Map 101's drop (1001) shows three goods: a slot each.
            FuBenDetail detail = UnityEngine.Object.FindObjectOfType<FuBenDetail>();
            Assert.Equal(101, detail.mapVO.id);
            foreach (UITexture slot in detail.Drop)
            {
                Assert.True(slot.transform.parent.gameObject.activeInHierarchy);
            }
        }
    }

    [Fact]
    public void TooLittleEnergyTellsSoAndEntersNothing()
    {
        using (Game game = PastTutorial("Eve", 0))
        {
            game.Do("tap ditu01");
            game.Do("click cityList/1");
            game.Do("click btnStart");
            Assert.Contains("FontTip  label=\"Not enough energy.\"", game.Do("show FontTip"));
            Assert.Equal(100, MainManager.Instance.CurentSenceId);
            Assert.Equal(0, (int)Game.Saved("player")["energy"]);
        }
    }

    [Fact]
    public void AStarAwardIsPaidOnceOnly()
    {
        using (Game game = new Game())
        {
            game.LogIn("Stella");
        }
        // The first map cleared with 3 stars: city 1's 3-star award (500 gold and goods) is due.
        string path = Path.Combine(Game.DataDir, "player_map.txt");
        JsonData maps = JsonMapper.ToObject(File.ReadAllText(path));
        maps[0]["star_1"] = 3;
        maps[0]["status_1"] = 2;
        File.WriteAllText(path, maps.ToJson());
        using (Game game = new Game(new Dictionary<string, string>(), true))
        {
            game.LogIn("Stella");
            int gold = (int)Game.Saved("player")["gold"];
            game.Do("tap ditu01");
            game.Do("click cityList/1");
            Assert.Contains("notice  sprite=redeg01", game.Do("show MapList/top/btnAward"));
            game.Do("click MapList/top/btnAward");
            Assert.Contains("labStar  label=\"X3\"", game.Do("show FuBenAwardWindow"));
            game.Do("click FubenAwardItem(Clone)/btnAward#1");

            Assert.Equal(gold + 500, (int)Game.Saved("player")["gold"]);
            Assert.Contains("GetGoodsWin", game.Do("show"));
            Assert.DoesNotContain("labStar  label=\"X3\"", game.Do("show FuBenAwardWindow"));
            game.Do("click clickbg");
            Assert.DoesNotContain("notice", game.Do("show MapList/top/btnAward"));

            // Asked again, the award is not paid twice.
            CCMD30003 again = new CCMD30003();
            again.cityId = 1;
            again.star = 3;
            NetManager.Instance.SendData(30003, again);
            game.Do("wait 30");
            Assert.Equal(gold + 500, (int)Game.Saved("player")["gold"]);
        }
    }

    [Fact]
    public void TheOlderStagePanelEntersItsMap()
    {
        using (Game game = new Game())
        {
            game.LogIn("Olga");
            CityVO city = MapManager.Instance.GetCityVOById(1);
            // FuBenItem's click opens the panel so.
            HUDManager.Instance.ShowWindow("FubenMsgPanel").GetComponent<FubenMsgPanel>().Show(city, city.maps[0]);
            Assert.Contains("labMsg  label=\"" + city.maps[0].msg + "\"", game.Do("show FubenMsgPanel"));
            game.Do("click btnInit");
            Assert.DoesNotContain("FubenMsgPanel", game.Do("show"));
            Assert.Equal(city.maps[0].id, MainManager.Instance.CurentSenceId);
        }
    }
}
