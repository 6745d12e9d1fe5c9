/*
 * Constant values paired with AnimationName's keys: flags for move, death and birth, integer move
 * and attack states, weapon switch codes and float attack variants.
 */
namespace BrateLix.Scene.Animations
{
    public class AnimationValue
    {
        public const bool MOVE = true;
        public const bool STOP_MOVE = false;

        public const int MOVE_TYPE_WALK = 1;
        public const int MOVE_TYPE_RUN = 2;
        public const int MOVE_TYPE_STOP = 0;

        /// <summary>
        /// Equals MOVE_TYPE_RUN's value 2, stored as a float.
        /// </summary>
        public const float MOVE_TYPE_WALK_AND_FIRE = 2.0f;

        public const int MAIN_ATTACK = 1;
        public const int STOP_ATTACK = 0;

        public const int SWITCH_MAIN_WEAPON = 20;
        public const int SWITCH_SUB_WEAPON = 21;

        public const float DEFAULT_ATTACK = 1f;
        public const float ATTACK_2 = 2f;
        public const float ATTACK_3 = 3f;

        public const float ATTACK_4 = 4f;
        public const int ATTACK_10 = 10;

        public const bool DEATH = true;

        public const bool BIRTH = true;
    }
}
