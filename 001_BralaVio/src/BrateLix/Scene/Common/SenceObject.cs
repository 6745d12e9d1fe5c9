namespace BrateLix.Scene.Common
{
    /// <summary>
    /// 场景物体: an object of the scene cache; Destroy runs when the cache unloads it.
    /// </summary>
    public class SenceObject
    {
        public DelegateEvent Destroy;
    }
}
