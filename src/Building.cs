using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rogue_AI
{
    //Holds specific information about a "player placed Object"
    public class Building
    {
        public int ID; //Specific Object ID
        public Building_Type Type; //Holds Type of Object

        public bool Alive; //Used to know if we kill it or not
        public bool Start_Building; //Determins if they have been toggled to be built.
        public bool Currently_Building;
        public float Percent_Done; //Percentage that is built
        public int Health; //Current Health
        public int Health_Max; //Max Health
        public int Level; //Level of the building
        public int Level_Max; //Max level permitted for building
        public bool Powered;
        public bool Selected;
        public bool Upgradeable; //¿Can you upgrade this?
        public bool Modifyable; //¿Can you put a modifier on this?
        public int Max_Energy_Links; //Maximum Number of Links permitted
        private float Cost_Power; //Cost to build in terms of Power
        private float Percent_Per_Power; //Percent built per unit of power

        private float Power_Max_Per_Tick;  //Maximum Power Used per Tick

        public float Resource_Cost; //Energy used per second
        public float Resource_Gain; //Minerals generated per second

        public int width; //Width of Building
        public int height; //Height of Building

        public float Cooldown; //used for Cooldown after attacking (if applicable)
        public float CurCooldown; //Self-explanatory
        public bool Cooling_Down;
        public int Weapon_Damage; //Used for damage (if applicable)
        public int Weapon_Range; //Range of weapon (if applicable)
        public int Weapon_DrawLength; //Used for drawing the weapon (if applicable)
        public int Weapon_DrawLength_Max; //Self-explanatory (if applicable)
        public int Weapon_Used_Ammo; //The amount of ammo used (if appliance)
        public int Weapon_Max_Ammo; //The max amount of ammo (if appliance)

        public float Modifier_Damage; //Damage bonus (will not be used by most)
        public float Modifier_Range; //Range bonus (will not be used by most)
        public float Modifier_Cooldown; //cooldown bonus (will not be used by most)

        public int Modifiers_Max; //Maximum modifiers that can be applied
        public int Modifiers_Current; //current number of applied modifiers

        public int Target_ID; //If it exists, Id of target (if applicable)
        public Vector2 Target_Pos; //Exact position of target (if target exists) (if applicable)
        public float Target_Distance; //Distance to target
        public float Target_Angle; //If nothing else is provided, the angle to shoot is set to this (if target exists) (if applicable)
        public Vector2 Pos; //Center position of Sprite
        public Vector2 Origin; //Origin to draw from
        public float Rot; //Initial rotation
        public float RotDir; //Speed of rotation
        public float Scale; //Scale to scale texture
        public float Tex_Offset; //Offset for texture drawing

        public bool Energy_Links_Maxed; //Tells us if we've linked all the max energy linksz
        public List<int> Energy_Links; //Where are we linking to?

        public bool MinerNoResources; //Used to tell if we're colliding with minerls

        public Color DrawColor; //Any special drawing color, normally white
        public Texture2D Tex_Body; //The Texture to main texture for body drawing
        public Texture2D Tex_Health; //The Texture to main texture for healthbar drawing
        public Texture2D Weapon_Tex; //The Weapon Texture (if it exists)
        public Texture2D Tex_BodyB; //The Optional extra Texture to draw with
        public int Tex_Width; //The Width of the Texture
        public int Tex_Height; //The Height of the Texture

        //Constructor for new Assigned Location
        public Building(int id, Building_Type ObjType, Vector2 Loc, int Width, int Height, int RandRot)
        {
            ID = id;
            Type = ObjType;

            Alive = true;
            Max_Energy_Links = 1; //Standard
            width = Width;
            height = Height;
            Tex_Offset = MathHelper.PiOver2; //Almost every texture has been drawn with the wrong rotation
            Target_ID = -1;
            Target_Pos = new Vector2(0, 0);
            Level = 1;
            Level_Max = 1;
            Upgradeable = false;
            Modifyable = false;
            Modifiers_Max = 3; //Standard
            Modifiers_Current = 0;

            // Power the building needs in total before it is finished. The build rate set below is
            // derived from it, so it must be set first.
            Cost_Power = Get_Power_Cost(Type); //POWER NEEDED TO BUILD
            // Every Building_Type member has a branch below that overwrites these two defaults.
            Percent_Per_Power = 4f; //DEFAULT (Changed below)
            Power_Max_Per_Tick = 5f; //DEFAULT (Changed Below)

            // Only solar panels start powered; every other type begins unpowered.
            if (Type == Building_Type.Solar) //Makes it so that the main base is already built
                Powered = true;
            else
                Powered = false;

            if (Type == Building_Type.Solar)
            {
                Level_Max = 5;
                Upgradeable = true;

                Health = 120;
                Max_Energy_Links = 10;
                Resource_Gain = 10;

                // One unit of power builds 100 / Cost_Power percent, so the full cost reaches
                // 100%. For Solar, 100 / 100 gives 1% per unit, and Cost_Power / 10 caps a tick at
                // 10 units, so it takes at least 10 ticks to finish.
                Percent_Per_Power = 100f / Cost_Power;
                Power_Max_Per_Tick = (Cost_Power / 10);
            }
            else if (Type == Building_Type.Miner)
            {
                Level_Max = 5;
                Upgradeable = true;
                Modifyable = true;

                Health = 50;
                Cooldown = 2000;
                CurCooldown = 2000;
                Weapon_Range = 100;
                Weapon_DrawLength_Max = 50; //For the silly mining laser

                Resource_Cost = 3;
                Resource_Gain = 3;

                Percent_Per_Power = 100f / Cost_Power;
                // For Miner, a cost of 20 gives 5% per unit and a cap of 5 units per tick, so at
                // most 25% per tick and at least 4 ticks to finish.
                Power_Max_Per_Tick = (Cost_Power / 4);
            }
            else if (Type == Building_Type.Energy_Node)
            {
                Health = 40;
                Max_Energy_Links = 5;

                Percent_Per_Power = 100f / Cost_Power;
                Power_Max_Per_Tick = (Cost_Power / 3);
            }
            else if (Type == Building_Type.Repair_Tower)
            {
                Health = 125;
                Modifyable = true;

                Weapon_Damage = 1;
                Weapon_Range = 200;
                Cooldown = 250;
                CurCooldown = 0;

                Percent_Per_Power = 100f / Cost_Power;
                Power_Max_Per_Tick = (Cost_Power / 10);
            }
            else if (Type == Building_Type.Metal_Maker)
            {
                Health = 100;

                Resource_Cost = 9;
                Resource_Gain = 3;

                Percent_Per_Power = 100f / Cost_Power;
                Power_Max_Per_Tick = (Cost_Power / 8);
            }
            else if (Type == Building_Type.Storage_Energy)
            {
                Health = 100;

                Percent_Per_Power = 100f / Cost_Power;
                Power_Max_Per_Tick = (Cost_Power / 10);
            }
            else if (Type == Building_Type.Storage_Minerals)
            {
                Health = 100;

                Percent_Per_Power = 100f / Cost_Power;
                Power_Max_Per_Tick = (Cost_Power / 10);
            }
            else if (Type == Building_Type.Turret)
            {
                Level_Max = 25;
                Upgradeable = true;
                Modifyable = true;

                Health = 100;
                Cooldown = 500;
                CurCooldown = 0;
                Weapon_Damage = 10;
                Weapon_Range = 250;
                Weapon_DrawLength_Max = 20;

                Percent_Per_Power = 100f / Cost_Power;
                Power_Max_Per_Tick = (Cost_Power / 5);
            }
            else if (Type == Building_Type.Missile_Launcher_LRM || Type == Building_Type.Missile_Launcher_SRM)
            {
                Level_Max = 25;
                Upgradeable = true;
                Modifyable = true;

                Health = 100;
                // Both missile types start with the long-range stats. Convert_Missile_Launcher
                // turns these into short-range values when it switches.
                Cooldown = 8000;
                CurCooldown = 0;
                Weapon_Damage = 100;
                Weapon_Range = 5000;

                Percent_Per_Power = 100f / Cost_Power;
                Power_Max_Per_Tick = (Cost_Power / 5);
            }
            else if (Type == Building_Type.Mine_Chucker)
            {
                Modifyable = true;

                Health = 100;
                Cooldown = 3000;
                CurCooldown = 0;
                Weapon_Range = 250;
                // Mine capacity. Weapon_Used_Ammo starts at 0.
                Weapon_Max_Ammo = 5;

                Percent_Per_Power = 100f / Cost_Power;
                Power_Max_Per_Tick = (Cost_Power / 8);
            }
            else if (Type == Building_Type.Modifier_Damage || Type == Building_Type.Modifier_Range || Type == Building_Type.Modifier_Cooldown)
            {
                Health = 100;
                Weapon_Range = 150;

                Percent_Per_Power = 100f / Cost_Power;
                Power_Max_Per_Tick = (Cost_Power / 8);
            }
            else if (Type == Building_Type.Freeze_Ray)
            {
                Modifyable = true;

                Health = 100;
                Cooldown = 15000;
                CurCooldown = 0;
                Weapon_DrawLength = 0;
                // Weapon_DrawLength starts at 0 and grows toward this maximum when the ray is
                // drawn.
                Weapon_DrawLength_Max = 480;

                Percent_Per_Power = 100f / Cost_Power;
                Power_Max_Per_Tick = (Cost_Power / 10);
            }
            
            // All modifiers are multipliers, so 1 means no change.
            Modifier_Damage = 1;
            Modifier_Range = 1;
            Modifier_Cooldown = 1;

            // Each branch sets Health, and it is copied here so the building starts at full
            // health.
            Health_Max = Health;
            Pos = Loc;
            Rot = RandRot;
            // Spin speed depends on the starting angle. RandRot 0 gives -0.1, then -0.15, then
            // -0.0015. RandRot 180 gives 0, which counts as the negative side, so -0.05 and then
            // -0.0005. RandRot 360 gives +0.0015. Adding 0.05 away from zero means the speed is
            // never slower than 0.0005 in either direction.
            RotDir = (RandRot / 360.0f / 5.0f) - .1f;
            if (RotDir <= 0)
                RotDir -= .05f;
            else
                RotDir += .05f;
            RotDir /= 100.0f;
            
            // Integer division, so an odd size rounds down. A width of 33 gives an origin x of 16.
            Origin = new Vector2(width / 2, height / 2);

            Energy_Links_Maxed = false;
            // An empty list with the flag false: nothing is linked yet.
            Energy_Links = new List<int>();
        }

        public void Add_Energy_Link(int id) //Adds an energy link to the list of energy links
        {
            // The id is added even when the building is dead. Only the maxed flag depends on
            // Alive.
            Energy_Links.Add(id);
            
            // A dead building keeps its old Energy_Links_Maxed value.
            if (!Alive) //Don't do anything if they're not alive
                return;

            // The flag is set but never cleared here, and the list may hold duplicate ids.
            if (Energy_Links.Count >= Max_Energy_Links)
                Energy_Links_Maxed = true;
        }

        public void Hit(int Damage) //What to do if hit
        {
            // No lower bound, so Health can go below zero. Alive is never set back to true in this
            // class.
            Health -= Damage;
            if (Health <= 0)
                Alive = false; //And we die
        }

        public void Update_Cooldown(float gt) //If they have a cooldown, well update it
        {
            // This only counts down and clears the flag. Refilling CurCooldown and setting
            // Cooling_Down is done elsewhere, such as in Convert_Missile_Launcher.
            CurCooldown -= gt;
            if (CurCooldown <= 0)
                Cooling_Down = false;
        }

        /// <summary>
        /// The four Update_Target overloads differ only in the target type. Each copies the ID and
        /// position and stores the angle.
        /// </summary>
        public void Update_Target(Building Target, float fDistance) //This updates the target data
        {
            Target_ID = Target.ID; //Sets the target ID to the target's ID
            Target_Pos = Target.Pos; //Used for our laser positioning
            Target_Distance = fDistance;
            // Atan2 takes y first, then x, and gives the angle in radians from this building to
            // the target, in the range -pi to pi.
            Target_Angle = (float)Math.Atan2(Target_Pos.Y - Pos.Y, Target_Pos.X - Pos.X); //anyone got an atan2 for me?
        }

        public void Update_Target(Mineral Target, float fDistance) //This updates the target data
        {
            Target_ID = Target.ID; //Sets the target ID to the target's ID
            Target_Pos = Target.Pos; //Used for our laser positioning
            Target_Distance = fDistance;
            Target_Angle = (float)Math.Atan2(Target_Pos.Y - Pos.Y, Target_Pos.X - Pos.X); //anyone got an atan2 for me?
        }

        public void Update_Target(Ship Target, float fDistance) //This updates the target data
        {
            Target_ID = Target.ID; //Sets the target ID to the target's ID
            Target_Pos = Target.Pos; //Used for our laser positioning
            Target_Distance = fDistance;
            Target_Angle = (float)Math.Atan2(Target_Pos.Y - Pos.Y, Target_Pos.X - Pos.X); //anyone got an atan2 for me?
        }

        public void Update_Target(Cruiser_Missile Target, float fDistance) //This updates the target data
        {
            Target_ID = Target.ID; //Sets the target ID to the target's ID
            Target_Pos = Target.Pos; //Used for our missile positioning
            Target_Distance = fDistance;
            Target_Angle = (float)Math.Atan2(Target_Pos.Y - Pos.Y, Target_Pos.X - Pos.X); //anyone got an atan2 for me?
        }

        /// <summary>
        /// Target_Pos, Target_Distance and Target_Angle keep their stale values. Target_ID of -1 is
        /// what marks "no target".
        /// </summary>
        public void Clear_Target() //Removes the data
        {
            // -1 is the same "no target" value the constructor uses.
            Target_ID = -1;
            
            Weapon_DrawLength = 0;
        }

        public void Convert_Missile_Launcher() //Switches between long range and short range missiles
        {
            // The launcher cannot fire until the conversion cooldown has run down.
            Cooling_Down = true;
            if (Type == Building_Type.Missile_Launcher_LRM)
            {
                Type = Building_Type.Missile_Launcher_SRM;
                // Switching to short range costs the modified cooldown plus Rot * 50. With
                // Cooldown 8000, modifier 1 and Rot 10, that is 8500.
                CurCooldown = Cooldown * Modifier_Cooldown + (Rot * 50);
                // Integer halving drops remainders. 5000 range becomes 1000 and damage 100 becomes
                // 50. An odd value such as 101 becomes 50, and 100 after converting back.
                Weapon_Damage = Weapon_Damage / 2;
                Weapon_Range = Weapon_Range / 5;
            }
            else if (Type == Building_Type.Missile_Launcher_SRM)
            {
                Type = Building_Type.Missile_Launcher_LRM;
                // Going back to long range adds only Rot, not Rot * 50.
                CurCooldown = Cooldown * Modifier_Cooldown + (Rot);
                // This reverses the halving and the division by 5 above. It is only exact when the
                // earlier values divided evenly.
                Weapon_Damage = Weapon_Damage * 2;
                Weapon_Range = Weapon_Range * 5;
            }

            // The old target may be out of the new range, so it is dropped.
            Clear_Target();
        }

        /// <summary>
        /// Takes the power available this tick and returns how much was used, at most
        /// Power_Max_Per_Tick. The caller keeps the rest. Percent_Done is not clamped, so the last
        /// tick can push it past 100.
        /// </summary>
        public float Build(float Power) //Actual building
        {
            // Example: Miner with a cap of 5 and 8 power offered. It uses 5, gains 25%, and
            // returns 5.
            if (Power > Power_Max_Per_Tick) //If what we have more than what we would ever want to build in one tick
            {
                Percent_Done += (Percent_Per_Power * Power_Max_Per_Tick); //Add percent done
                return Power_Max_Per_Tick; //Returns how much power we're using
            }
            else
            {
                Percent_Done += (Percent_Per_Power * Power); //Add percent done
                return (Power); //Returns how much power we're using
            }
        }

        /// <summary>
        /// Mineral cost of one upgrade. Types not listed cost 25.
        /// </summary>
        public Int32 Get_Upgrade_Cost()
        {
            Int32 RetVal = 25;

            if (Type == Building_Type.Turret)
                RetVal = 10;
            else if (Type == Building_Type.Missile_Launcher_LRM)
                RetVal = 25;
            else if (Type == Building_Type.Missile_Launcher_SRM)
                RetVal = 25;
            else if (Type == Building_Type.Solar)
                RetVal = 30;
            else if (Type == Building_Type.Miner)
                RetVal = 12;

            return RetVal;
        }

        //#################################################################################################################################
        //
        //Static Util
        //
        //#################################################################################################################################
        //#################################################################################################################################
        //
        //Information Util (Gets Build Cost, and Build Description)
        //
        //#################################################################################################################################
        public static Int32 Get_Build_Cost(Building_Type Type)
        {
            int RetVal = 25;

            if (Type == Building_Type.Solar)
                RetVal = 50;
            else if (Type == Building_Type.Miner)
                RetVal = 15;
            else if (Type == Building_Type.Energy_Node)
                RetVal = 10;
            else if (Type == Building_Type.Repair_Tower)
                RetVal = 100;
            else if (Type == Building_Type.Metal_Maker)
                RetVal = 5;
            else if (Type == Building_Type.Storage_Energy)
                RetVal = 50;
            else if (Type == Building_Type.Storage_Minerals)
                RetVal = 50;
            else if (Type == Building_Type.Turret)
                RetVal = 25;
            else if (Type == Building_Type.Missile_Launcher_LRM) //Long Range Missile
                RetVal = 50;
            else if (Type == Building_Type.Missile_Launcher_SRM) //Short Range Missile
                RetVal = 50;
            else if (Type == Building_Type.Mine_Chucker)
                RetVal = 45;
            else if (Type == Building_Type.Modifier_Damage)
                RetVal = 40;
            else if (Type == Building_Type.Modifier_Range)
                RetVal = 40;
            else if (Type == Building_Type.Modifier_Cooldown)
                RetVal = 40;
            else if (Type == Building_Type.Freeze_Ray)
                RetVal = 55;

            return RetVal;
        }

        /// <summary>
        /// Total power needed to construct. The constructor uses it to derive build speed and the
        /// per-tick cap.
        /// </summary>
        public static int Get_Power_Cost(Building_Type Type)
        {
            int RetVal = 25;

            if (Type == Building_Type.Solar)
                RetVal = 100;
            else if (Type == Building_Type.Miner)
                RetVal = 20;
            else if (Type == Building_Type.Energy_Node)
                RetVal = 15;
            else if (Type == Building_Type.Repair_Tower)
                RetVal = 150;
            else if (Type == Building_Type.Metal_Maker)
                RetVal = 150;
            else if (Type == Building_Type.Storage_Energy)
                RetVal = 100;
            else if (Type == Building_Type.Storage_Minerals)
                RetVal = 100;
            else if (Type == Building_Type.Turret)
                RetVal = 50;
            else if (Type == Building_Type.Missile_Launcher_LRM) //Long Range Missile
                RetVal = 50;
            else if (Type == Building_Type.Missile_Launcher_SRM) //Short Range Missile
                RetVal = 50;
            else if (Type == Building_Type.Mine_Chucker)
                RetVal = 75;
            else if (Type == Building_Type.Modifier_Damage)
                RetVal = 75;
            else if (Type == Building_Type.Modifier_Range)
                RetVal = 75;
            else if (Type == Building_Type.Modifier_Cooldown)
                RetVal = 75;
            else if (Type == Building_Type.Freeze_Ray)
                RetVal = 100;

            return RetVal;
        }

        /// <summary>
        /// Display name. Both missile types share one name. An unlisted value gives an empty
        /// string.
        /// </summary>
        public static String Get_Building_Name(Building_Type Type)
        {
            if (Type == Building_Type.Solar)
                return "Solar Panel";
            else if (Type == Building_Type.Miner)
                return "Miner";
            else if (Type == Building_Type.Energy_Node)
                return "Energy Node";
            else if (Type == Building_Type.Repair_Tower)
                return "Repair Tower";
            else if (Type == Building_Type.Metal_Maker)
                return "Metal Maker";
            else if (Type == Building_Type.Storage_Energy)
                return "Energy Storage";
            else if (Type == Building_Type.Storage_Minerals)
                return "Mineral Storage";
            else if (Type == Building_Type.Turret)
                return "Defensive Turret";
            else if (Type == Building_Type.Missile_Launcher_LRM) //Long Range Missile
                return "Missile Launcher";
            else if (Type == Building_Type.Missile_Launcher_SRM) //Short Range Missile
                return "Missile Launcher";
            else if (Type == Building_Type.Mine_Chucker)
                return "Mine Chucker";
            else if (Type == Building_Type.Modifier_Damage)
                return "Damage Amplifier";
            else if (Type == Building_Type.Modifier_Range)
                return "Range Maximizer";
            else if (Type == Building_Type.Modifier_Cooldown)
                return "Cooldown Modifier";
            else if (Type == Building_Type.Freeze_Ray)
                return "Freeze Ray";

            return "";
        }

        /// <summary>
        /// Tooltip text. The "\n" marks split it into two display lines.
        /// </summary>
        public static String Get_Building_Description(Building_Type Type)
        {
            if (Type == Building_Type.Solar)
                return "Collects moonlight and generates dark energy.\nUsed to power buildings, weaponry and while baking.";
            else if (Type == Building_Type.Miner)
                return "Collects minerals, uses power to do so.\nTurns red when there is no resources nearby.";
            else if (Type == Building_Type.Energy_Node)
                return "Connects buildings together (Solar panels do this too, but these are much cheaper)\nHas a limited number of connections it can make, turns red when full.";
            else if (Type == Building_Type.Repair_Tower)
                return "Can repair buildings while stationiary.\nSince it cannot move, it can always repair.";
            else if (Type == Building_Type.Metal_Maker)
                return "Makes Metal out of Energy. Consumes much more energy\nthan a miner would for equivelant quantities.";
            else if (Type == Building_Type.Storage_Energy)
                return "Ensures your never wasting your precious solar collectors time.\nAn effective way to build multiple buildings as quickly as possible.";
            else if (Type == Building_Type.Storage_Minerals)
                return "Necessary for hoarding the required materials for building construction\nand universal domination. Also helpful when upgrading groups of buildings.";
            else if (Type == Building_Type.Turret)
                return "Shoots lasers at over 9000 degrees.\nUpgradeable in damage, range and reload speed.";
            else if (Type == Building_Type.Missile_Launcher_LRM) //Long Range Missile
                return "Can convert between Long Range Missiles to destroy far away targets and\nShort Range Missiles to launch clusters of death at unsuspecting earthlings.";
            else if (Type == Building_Type.Missile_Launcher_SRM) //Short Range Missile
                return "Can convert between Long Range Missiles to destroy far away targets and\nShort Range Missiles to launch clusters of death at unsuspecting earthlings.";
            else if (Type == Building_Type.Mine_Chucker)
                return "Chucks SpaceMines from it's... circular region...\nNOTE: It is cloaked! Also, once built, it no longer requires power!";
            else if (Type == Building_Type.Modifier_Damage)
                return "Does not increase damage by 25%...\n";
            else if (Type == Building_Type.Modifier_Range)
                return "Miners could be affected too, if you ask nicely.\n";
            else if (Type == Building_Type.Modifier_Cooldown)
                return "Drugs are not allowed in space.\nSo someone made this.";
            else if (Type == Building_Type.Freeze_Ray)
                return "Think of a Tazer. Now imagine unlimited range, cool blue lights\nand a kick capable of paralyzing a ginormous capital ship.";

            return "";
        }

        //#################################################################################################################################
    }
}
