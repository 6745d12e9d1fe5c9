// Stand-in of the TalkingData Game Analytics SDK (static TalkingDataGA) as MainManager calls it:
// OnStart at start, OnEnd at quit. Nothing is recorded or sent.
public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
    }

    public static void OnEnd()
    {
    }
}
