// Dungeon select (issue 13): the world map, the dungeon windows, the entry (12005) and the star awards.
using System;
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;
using Xunit;

public class FuBenTests
{
    // A player past the tutorial (energy is spent from then on), with the given energy, back in the home.
    private static Game PastTutorial(string name, int energy)
    {
        using (Game game = new Game())
        {
            game.LogIn(name);
        }
        Game.SetPlayer(("newstep", 9999), ("energy", energy), ("energy_time", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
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
}
