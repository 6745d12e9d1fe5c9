/*
 * Holds the string keys for animations as constants, so every caller uses one spelling.
 */
using System;

namespace BrateLix.Scene.Animations
{
    public class AnimationName
    {
        public const String MOVE = "move";
        public const String MOVE_SPEED = "movespeed";
        public const String MOVE_TYPE = "moveType";
        /// <summary>
        /// The key is "attackDir" despite the constant's name.
        /// </summary>
        public const String MOVE_DIR = "attackDir";
        public const String ATTACK = "attack";//攻击动作 按次之后，变1
        public const String SWITCH_WEAPON = "switchWeapon";//切换技能
        public const String ATTACK_TYPE = "attackType";//攻击动作
        public const String HURT = "hurt";//受伤动作
        public const String CHANGECLIP = "changeClip";//变身动作 按次之后，变-1

        public const String BIRTH = "bird";//诞生动作
        public const String DEATH = "die";//死亡动作
        public const String SPAWN = "spawn";//出现动作
        public const String SHOW_ACTION = "showAction";//常态动作

    }
}
