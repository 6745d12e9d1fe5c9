/*
 * The kinds a Character can be, held in its CharacterType property.
 */
namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 角色类型
    /// </summary>
    public enum CharacterType
    {
        MAIN_PLAYER,
        MY_PLAYER,
        OTHER_PLAYER,
        MONSTER,
        OTHER_ELEMENT
    }
}
