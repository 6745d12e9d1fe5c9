// The fight (issue 14): from 12005 through the areas of a map to its end, the damage and death rules, auto-fight.
using System.Collections.Generic;
using System.IO;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BralaVio.FightCorpse.Scene.Flight.Controller;
using BralaVio.FightCorpse.VO.Net;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Map;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Skill;
using LitJson;
using Xunit;

public class FightTests
{
    // Enters map 101 of city 1 through the world map, as a player does.
    private static void Enter(Game game)
    {
        game.Do("tap ditu01");
        game.Do("click cityList/1");
        game.Do("click content/101");
        game.Do("click btnStart");
    }

    private static JsonData SavedMap(int mapId)
    {
        foreach (JsonData row in JsonMapper.ToObject(File.ReadAllText(Path.Combine(Game.DataDir, "player_map.txt"))))
        {
            if ((int)row["map_id"] == mapId)
            {
                return row;
            }
        }
        return null;
    }

    [Fact]
    public void FightRunsThroughTheAreasToTheResult()
    {
        string log = Logged(() =>
        {
            using (Game game = new Game())
            {
                game.LogIn("Fighter");
                Enter(game);
                string screen = game.Do("show");
                Assert.Contains("labHp  label=\"1000/1000\"", screen);
                Assert.Contains("labMessage  label=\"Area 1 of 2\"", screen);
                Assert.Equal(3, Count(screen, "HealthBarWindow"));

                // The pad walks the player up the map while it is dragged.
                Character player = SceneManager.Instance.CurrentSence.Player;
                float z = player.transform.position.z;
                game.Do("drag btnMove 0 100");
                game.Do("release btnMove");
                Assert.True(player.transform.position.z > z + 1);
                z = player.transform.position.z;
                game.Do("wait 10");
                Assert.Equal(z, player.transform.position.z);

                // Held fire kills the first area; the second comes in its place.
                game.Do("press btnFire");
                for (int i = 0; i < 10 && SceneManager.Instance.CurrentSence.CurArea.id == 1; i++)
                {
                    game.Do("wait 10");
                }
                screen = game.Do("show");
                Assert.Contains("labMessage  label=\"Area 2 of 2\"", screen);
                Assert.Equal(2, Count(screen, "HealthBarWindow"));

                // The last area's end sends the result (15305): the map's first star is won.
                game.Do("wait 90");
                Assert.Equal(0, Count(game.Do("show"), "HealthBarWindow"));
                Assert.Equal(5, SceneManager.Instance.CurrentSence.SkillMonsterNum);
                Assert.Equal(3, (int)SavedMap(101)["star_1"]);
            }
        });
        // The result panel is the next issue's: nothing else fails on the way.
        Assert.Single(log.Split('\n'), line => line.StartsWith("Exception:"));
        Assert.Contains("Resources Miss:Prefab/HUD/FightOverPanel", log);
    }

    // Plays with the log (standard error, where the engine logs what a frame throws) caught.
    private static string Logged(System.Action play)
    {
        TextWriter stderr = System.Console.Error;
        StringWriter log = new StringWriter();
        System.Console.SetError(log);
        try
        {
            play();
        }
        finally
        {
            System.Console.SetError(stderr);
        }
        return log.ToString();
    }

    private static int Count(string text, string word)
    {
        return text.Split(word).Length - 1;
    }

    [Fact]
    public void PlayerLeftStandingDiesAndTheReviveWindowIsAskedForThenExitLeadsHome()
    {
        using (Game game = new Game())
        {
            game.LogIn("Victim");
            Enter(game);
            // Not a shot fired: the monsters come and kill him.
            Character player = SceneManager.Instance.CurrentSence.Player;
            for (int i = 0; i < 60 && !player.IsDead; i++)
            {
                game.Do("wait 30");
            }
            Assert.True(player.IsDead);
            Assert.False(SceneManager.Instance.CurrentSence.IsAlive);
            Assert.Contains("labHp  label=\"0/" + player.DataVo.maxHp + "\"", game.Do("show playerInfoBar"));
            Assert.Contains("Resources Miss:Prefab/HUD/ReLifePanel", Logged(() => game.Do("wait 100")));

            // The revive (its window is the next issue's) puts a whole player in the dead one's place.
            string log = Logged(() =>
            {
                SceneManager.Instance.CurrentSence.AddMainPlayer();
                game.Do("wait 30");
            });
            Assert.DoesNotContain("Exception", log);
            Character revived = SceneManager.Instance.CurrentSence.Player;
            Assert.NotSame(player, revived);
            Assert.Single(SceneManager.Instance.CurrentSence.PlayerDic);
            Assert.False(revived.IsDead);

            // Exit: the fight pauses under the exit window, and its OK leads home (12005, map 100).
            game.Do("click btnFuBen");
            Assert.Equal(0f, UnityEngine.Time.timeScale);
            game.Do("click ExitWindow/btnOK");
            game.Do("wait 60");
            Assert.Equal(1f, UnityEngine.Time.timeScale);
            string screen = game.Do("show");
            Assert.Contains("HomeInfoWindow", screen);
            Assert.DoesNotContain("ControlPanelWindow", screen);
            Assert.Equal(player.DataVo.maxHp, RoleManager.Instance.roleBaseInfo.hp);
        }
    }

    [Fact]
    public void HurtIsAttackSquaredOverAttackAndDefenceAndAtLeastOne()
    {
        Assert.Equal(210, FightCalculate.Hurt(Vo(220, 0), Vo(0, 10)));
        Assert.Equal(11, FightCalculate.Hurt(Vo(30, 0), Vo(0, 50)));
        Assert.Equal(1, FightCalculate.Hurt(Vo(1, 0), Vo(0, 1000)));
        Assert.Equal(1, FightCalculate.Hurt(Vo(0, 0), Vo(0, 0)));
    }

    private static LiveThingVo Vo(int attack, int def)
    {
        LiveThingVo vo = new LiveThingVo();
        vo.attack = attack;
        vo.def = def;
        return vo;
    }

    [Fact]
    public void AHitBeyondTheHpKillsOnceAndTheDeadMonsterIsRemovedAfterItsDeathTime()
    {
        using (Game game = new Game())
        {
            game.LogIn("Killer");
            Enter(game);
            GameScene scene = SceneManager.Instance.CurrentSence;
            Character player = scene.Player;
            Character monster = null;
            foreach (Character item in scene.MonsterDic.Values)
            {
                monster = item;
            }
            player.DataVo.attack = 10000;
            monster.OnHited(FightCalculate.Attack(player, monster, 0));
            Assert.Equal(0, monster.DataVo.hp);
            Assert.True(monster.IsDead);
            // A dead monster takes no more hits; it lies for its death time (1.5 s), then the scene removes it.
            monster.OnHited(FightCalculate.Attack(player, monster, 0));
            Assert.Equal(0, monster.DataVo.hp);
            Assert.Equal(3, scene.MonsterDic.Count);
            game.Do("wait 60");
            Assert.Equal(2, scene.MonsterDic.Count);
            Assert.Equal(1, scene.SkillMonsterNum);
        }
    }

    [Fact]
    public void AutoFightOpensOnlyOnAClearedMapAndThenFightsAlone()
    {
        using (Game game = new Game())
        {
            game.LogIn("Auto");
            Enter(game);
            PlayerCharacter player = (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;
            // A field map (type 1) not yet cleared at this difficulty: only the tip.
            game.Do("click btnAutoAttack");
            Assert.False(player.isAutoFlight);
            Assert.Contains("Auto fight opens once you have cleared this map.", game.Do("show FontTip"));

            // Cleared (status above 1): the player fights the areas alone, from afar.
            MapManager.Instance.GetCityVOById(1).GetMapVo(101).status_1 = 2;
            player.transform.position = player.transform.position + new UnityEngine.Vector3(0, 0, -30);
            game.Do("click btnAutoAttack");
            Assert.True(player.isAutoFlight);
            Assert.Contains("auto", game.Do("show btnAutoAttack"));
            game.Do("wait 300");
            Assert.Equal(5, SceneManager.Instance.CurrentSence.SkillMonsterNum);
        }
    }

    [Fact]
    public void ASkillHitsAndItsButtonIgnoresClicksUntilItHasCooledDown()
    {
        using (Game game = new Game())
        {
            game.LogIn("Caster");
            SkillVo skill = new SkillVo();
            skill.id = 1;
            skill.skill_id = 20001;
            skill.level = 1;
            skill.status = 1;
            SkillManager.Instance.UpdateSkill(new List<SkillVo> { skill });
            try
            {
                Enter(game);
                Assert.DoesNotContain("btnSkill2", game.Do("show ControlPanelWindow"));
                // The monsters of area 1 all have def 10.
                int hurt = FightCalculate.Hurt(SceneManager.Instance.CurrentSence.Player.DataVo, Vo(0, 10));
                int hp = MonstersHp();
                game.Do("click btnSkill1");
                Assert.Equal(hp - hurt, MonstersHp());
                game.Do("click btnSkill1");
                Assert.Equal(hp - hurt, MonstersHp());
                // Its cd is 10 s.
                game.Do("wait 270");
                game.Do("click btnSkill1");
                Assert.True(MonstersHp() < hp - hurt);
            }
            finally
            {
                // Unequipped again for the other tests of the run.
                skill.status = 0;
                SkillManager.Instance.UpdateSkill(new List<SkillVo> { skill });
            }
        }
    }

    private static int MonstersHp()
    {
        int hp = 0;
        foreach (Character item in SceneManager.Instance.CurrentSence.MonsterDic.Values)
        {
            hp += item.DataVo.hp;
        }
        return hp;
    }

    [Fact]
    public void AHelperFightsBesideThePlayer()
    {
        using (Game game = new Game())
        {
            game.LogIn("Helped");
            PlayerBaseVo friend = new PlayerBaseVo();
            friend.id = 999;
            friend.hp = friend.maxHp = 1000;
            friend.attack = 10000;
            friend.speed = 5;
            friend.att_distan = 9;
            friend.weapon_speed = 0.5f;
            friend.bullet_num = 30;
            friend.gunBodyId = 40001;
            FriendManager.Instance.OtherPlayerBaseVO = friend;
            Enter(game);
            Assert.Equal(2, SceneManager.Instance.CurrentSence.PlayerDic.Count);
            game.Do("wait 60");
            Assert.True(SceneManager.Instance.CurrentSence.SkillMonsterNum > 0);
        }
    }
}
