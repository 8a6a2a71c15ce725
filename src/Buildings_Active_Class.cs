/*
 * Keeps one on/off flag per building type so the game can withhold individual types from the
 * player. The constructor calls Reset, which switches every flag on. Deactivate switches one type
 * off, and nothing here switches a single type back on except Reset or a direct write to the
 * public field. Is_Active reads a flag either by Building_Type or by a 0–14 integer index, and
 * both forms return false for anything outside their fifteen cases. Game1 checks
 * Is_Active(Hud.Active_Building) before it lets a building be placed.
 */
namespace Rogue_AI
{
    public class Buildings_Active_Class
    {
        #region Variables
        /// <summary>
        /// The fields are public, so code outside can set them directly as well as through Reset
        /// and Deactivate.
        /// </summary>
        public bool Solar;
        public bool Energy_Node;
        public bool Miner;
        public bool Repair_Tower;
        public bool Metal_Maker;
        public bool Storage_Energy;
        public bool Storage_Minerals;
        public bool Turret;
        public bool Missile_Launcher_LRM;
        public bool Mine_Chucker;
        public bool Modifier_Damage;
        public bool Modifier_Range;
        public bool Modifier_Cooldown;
        public bool Freeze_Ray;
        public bool Missile_Launcher_SRM;
        #endregion

        /// <summary>
        /// A new instance therefore starts with every building type available.
        /// </summary>
        public Buildings_Active_Class()
        {
            this.Reset();
        }

        /// <summary>
        /// Sets all fifteen flags to true, the only way in this class to make a deactivated type
        /// available again.
        /// </summary>
        public void Reset()
        {
            this.Solar = true;
            this.Energy_Node = true;
            this.Miner = true;
            this.Repair_Tower = true;
            this.Metal_Maker = true;
            this.Storage_Energy = true;
            this.Storage_Minerals = true;
            this.Turret = true;
            this.Missile_Launcher_LRM = true;
            this.Mine_Chucker = true;
            this.Modifier_Damage = true;
            this.Modifier_Range = true;
            this.Modifier_Cooldown = true;
            this.Freeze_Ray = true;
            this.Missile_Launcher_SRM = true;
        }

        /// <summary>
        /// Clears the flag for one type. A Building_Type value that matches no case changes
        /// nothing, and deactivating a type twice has the same effect as once.
        /// </summary>
        public void Deactivate(Building_Type Type)
        {
            switch (Type)
            {
                case Building_Type.Solar:
                    this.Solar = false;
                    break;
                case Building_Type.Energy_Node:
                    this.Energy_Node = false;
                    break;
                case Building_Type.Miner:
                    this.Miner = false;
                    break;
                case Building_Type.Repair_Tower:
                    this.Repair_Tower = false;
                    break;
                case Building_Type.Metal_Maker:
                    this.Metal_Maker = false;
                    break;
                case Building_Type.Storage_Energy:
                    this.Storage_Energy = false;
                    break;
                case Building_Type.Storage_Minerals:
                    this.Storage_Minerals = false;
                    break;
                case Building_Type.Turret:
                    this.Turret = false;
                    break;
                case Building_Type.Missile_Launcher_LRM:
                    this.Missile_Launcher_LRM = false;
                    break;
                case Building_Type.Mine_Chucker:
                    this.Mine_Chucker = false;
                    break;
                case Building_Type.Modifier_Damage:
                    this.Modifier_Damage = false;
                    break;
                case Building_Type.Modifier_Range:
                    this.Modifier_Range = false;
                    break;
                case Building_Type.Modifier_Cooldown:
                    this.Modifier_Cooldown = false;
                    break;
                case Building_Type.Freeze_Ray:
                    this.Freeze_Ray = false;
                    break;
                case Building_Type.Missile_Launcher_SRM:
                    this.Missile_Launcher_SRM = false;
                    break;
            }
        }

        /// <summary>
        /// Reads the flag for the given enum value, for example false for Building_Type.Turret
        /// after Deactivate(Building_Type.Turret) and before the next Reset.
        /// </summary>
        public bool Is_Active(Building_Type Type)
        {
            switch (Type)
            {
                case Building_Type.Solar:
                    return this.Solar;
                case Building_Type.Energy_Node:
                    return this.Energy_Node;
                case Building_Type.Miner:
                    return this.Miner;
                case Building_Type.Repair_Tower:
                    return this.Repair_Tower;
                case Building_Type.Metal_Maker:
                    return this.Metal_Maker;
                case Building_Type.Storage_Energy:
                    return this.Storage_Energy;
                case Building_Type.Storage_Minerals:
                    return this.Storage_Minerals;
                case Building_Type.Turret:
                    return this.Turret;
                case Building_Type.Missile_Launcher_LRM:
                    return this.Missile_Launcher_LRM;
                case Building_Type.Mine_Chucker:
                    return this.Mine_Chucker;
                case Building_Type.Modifier_Damage:
                    return this.Modifier_Damage;
                case Building_Type.Modifier_Range:
                    return this.Modifier_Range;
                case Building_Type.Modifier_Cooldown:
                    return this.Modifier_Cooldown;
                case Building_Type.Freeze_Ray:
                    return this.Freeze_Ray;
                case Building_Type.Missile_Launcher_SRM:
                    return this.Missile_Launcher_SRM;
                // An enum value with no flag here is reported as unavailable.
                default:
                    return false;
            }
        }

        /// <summary>
        /// The same lookup by position, with indices 0 to 14 in field declaration order:
        /// Is_Active(7) returns Turret and Is_Active(14) returns Missile_Launcher_SRM.
        /// </summary>
        public bool Is_Active(int Index)
        {
            switch (Index)
            {
                case 0:
                    return this.Solar;
                case 1:
                    return this.Energy_Node;
                case 2:
                    return this.Miner;
                case 3:
                    return this.Repair_Tower;
                case 4:
                    return this.Metal_Maker;
                case 5:
                    return this.Storage_Energy;
                case 6:
                    return this.Storage_Minerals;
                case 7:
                    return this.Turret;
                case 8:
                    return this.Missile_Launcher_LRM;
                case 9:
                    return this.Mine_Chucker;
                case 10:
                    return this.Modifier_Damage;
                case 11:
                    return this.Modifier_Range;
                case 12:
                    return this.Modifier_Cooldown;
                case 13:
                    return this.Freeze_Ray;
                case 14:
                    return this.Missile_Launcher_SRM;
                // Negative or larger indices, such as -1 or 15, are reported as unavailable.
                default:
                    return false;
            }
        }
    }
}
