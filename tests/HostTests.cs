// The host starts the world, answers show, and quits.
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Common;
using BrateLix.Scene.VO.BackPack;
using Xunit;

public class HostTests
{
    [Fact]
    public void StartsShowsAndQuits()
    {
        using (Game game = new Game())
        {
            Assert.False(string.IsNullOrEmpty(game.Do("show")));
            // An unknown path is answered with text starting "no active object", not an exception,
            // so the session continues and the following "quit" still gets "bye".
            Assert.StartsWith("no active object", game.Do("click No/Such/Button"));
            Assert.Equal("bye", game.Do("quit"));
            Assert.True(game.Driver.HasQuit);
        }
    }

    [Fact]
    public void GuidWithANegativeSubIdKeepsItsType()
    {
        // The constructor takes type, id and subId in that order. The asserts check that a subId
        // of -1 leaves Type as 3 and Id as 7.
        ObjectGuid guid = new ObjectGuid(3, 7, -1);
        Assert.Equal(3, guid.Type);
        Assert.Equal(-1, guid.SubId);
        Assert.Equal(7, guid.Id);
    }

    [Fact]
    public void GoodsQualityNamesItsColour()
    {
        // The colour codes: 1 green, 2 blue, 3 gold.
        Assert.Equal("\u7eff\u8272", new GoodsBasic { color = 1 }.quality);
        Assert.Equal("\u84dd\u8272", new GoodsBasic { color = 2 }.quality);
        Assert.Equal("\u91d1\u8272", new GoodsBasic { color = 3 }.quality);
    }

    [Fact]
    public void SummonedMonstersEachKeepTheirPlace()
    {
        using (Game game = new Game())
        {
            game.LogIn("Bob");
            // The count is read after login so the home's own monsters are included. Two summons
            // with different a_id must add two entries; if one replaced the other, the count would
            // grow by only one.
            int count = SceneManager.Instance.MonsterDic.Count;
            SceneManager.Instance.OnPlayerConjure(new SCMD20022 { a_id = 1001, level = 1 });
            SceneManager.Instance.OnPlayerConjure(new SCMD20022 { a_id = 1002, level = 1 });
            Assert.Equal(count + 2, SceneManager.Instance.MonsterDic.Count);
        }
    }
}
