using System;

namespace Rogue_AI
{
    /// <summary>
    /// The values are implicit and follow declaration order. Missile_Launcher_SRM is last, so
    /// inserting a member anywhere else renumbers every member after it.
    /// </summary>
    public enum Building_Type
    {
        Solar,
        Energy_Node,
        Miner,
        Repair_Tower,
        Metal_Maker,
        Storage_Energy,
        Storage_Minerals,
        Turret,
        /// <summary>
        /// Converts to and from Missile_Launcher_SRM through Building.Convert_Missile_Launcher.
        /// </summary>
        Missile_Launcher_LRM, //Long Range Missiles
        Mine_Chucker, //Drops space mines over yonder
        Modifier_Damage,
        Modifier_Range,
        Modifier_Cooldown,
        Freeze_Ray, //Stasis weapon, tranquilizer
        Missile_Launcher_SRM //Cluster missiles
    }

    /// <summary>
    /// The numbers are explicit, so reordering the members keeps each button's value.
    /// </summary>
    public enum Buttons
    {
        X = 0,
        Y = 1,
        A = 2,
        B = 3,
        Start = 4,
        Back = 5,
        DPad_Left = 6,
        DPad_Right = 7,
        DPad_Up = 8,
        DPad_Down = 9,
        Bumper_Left = 10,
        Bumper_Right = 11,
        Thumbstick_Left = 12,
        Thumbstick_Right = 13
    }

    public enum Draw_Type
    {
        Fighter,
        Building,
        Weapon,
        Mining_Laser,
        Energy_Link,
        Mineral,
        Explosion,
        Background,
        Starfield,
        Planet,
        Missile,
        Cruiser_Missile
    }

    /// <summary>
    /// The numbers are explicit, so reordering the members keeps each state's value.
    /// </summary>
    public enum GameState
    {
        Playing = 0,
        Paused = 1,
        Main_Menu = 2,
        Button_Placement = 3,
        Screen_Adjustment = 4
    }

    public enum Menu_State
    {
        Main = 0,
        Campaign = 1,
        Difficulty = 2,
        Survival = 3
    }

    /// <summary>
    /// The explicit values run from 0 to 7 with no gaps.
    /// </summary>
    public enum Mineral_Size
    {
        Small_Blue = 0,
        Medium_Blue = 1,
        Large_Blue = 2,
        Rock_Blue = 3,
        Small_Purple = 4,
        Medium_Purple = 5,
        Gas = 6,
        Gas_Small = 7
    }

    //Side values are saved as L,R,T,B
    //NOTE: Didn't bother implementing on per-resolution saving because it is depreciated for WP7
    /// <summary>
    /// A struct, so assigning it copies the fields. LevelsCompleted is an array, so the copies
    /// share the same array.
    /// </summary>
    public struct SaveGameData
    {
        public Int32 Save_Version; //kewL!
        /// <summary>
        /// This is null until it is assigned, because it is a struct field.
        /// </summary>
        public Boolean[] LevelsCompleted; //Levels this difficulty level have completed, indexed on level
        /// <summary>
        /// The four sides are stored in the order left, right, top, bottom, matching the note
        /// above.
        /// </summary>
        public Int32 Side_Left;
        public Int32 Side_Right;
        public Int32 Side_Top;
        public Int32 Side_Bottom;
        public Boolean Paused_Options_BuildDesc_On; //Defaults to on
        public float Global_Music_Volume; //Defaults max 10, lol
    }

    public enum Ship_Type
    {
        Fighter,
        Bomber,
        Raider,
        Mineral,
        Cruiser_Sm,
        Cruiser_Lg,
        Carrier,
        Kamikaze
    }

    public enum TapMode
    {
        Normal = 0,
        Build = 1,
        Weapon = 2,
        FreezeRay = 3
    }

    public enum TriggerMode
    {
        Build = 0,
        Weapon = 1,
        None = 2
    }
}
