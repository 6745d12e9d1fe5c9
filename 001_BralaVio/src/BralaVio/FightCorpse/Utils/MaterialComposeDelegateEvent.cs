/*
 * A callback type taking no parameters and returning no value at all.
 */
namespace BralaVio.FightCorpse.Utils
{
    public delegate void MaterialComposeDelegateEvent();
}
