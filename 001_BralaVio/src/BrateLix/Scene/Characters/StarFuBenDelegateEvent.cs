/*
 * A callback type that receives a map id and returns nothing.
 */
namespace BrateLix.Scene.Characters
{
    public delegate void StarFuBenDelegateEvent(int mapId);
}
