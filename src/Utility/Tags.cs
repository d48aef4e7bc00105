/*
 * String constants for Unity tag names, used wherever objects are compared or searched by tag.
 */
namespace ElleLia.Utility

{
    public static class Tags
    {
        public const string PLAYER_TAG = "Player";
        public const string NPC_TAG = "Npc";
        public const string MAIN_LIGHT_TAG = "MainLight";
        public const string MAIN_CAMERA = "MainCamera";
        public const string PROJECTILE = "Projectile";
    }
}
