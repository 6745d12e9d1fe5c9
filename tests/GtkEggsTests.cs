// GtkEggs.Core's unlock rule: opened on the 100th press, locked again by Open().
using GtkEggs.Core;
using Xunit;

public class GtkEggsTests
{
    [Fact]
    public void OpensOnTheHundredthPressAndOpenLocksAgain()
    {
        GtkEggsManager eggs = GtkEggsManager.Instance;
        eggs.Open();
        for (int i = 0; i < 99; i++)
        {
            eggs.TouchButtom();
        }
        Assert.False(eggs.IsOpened);
        eggs.TouchButtom();
        Assert.True(eggs.IsOpened);
        eggs.Open();
        Assert.False(eggs.IsOpened);
    }
}
