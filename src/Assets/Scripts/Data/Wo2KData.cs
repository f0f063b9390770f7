using System;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Game data built once in the constructor: six spells, soldiers 101–129, demons 201–230 and
/// battles 1–50, each keyed by id. For an unknown id, GetSpellModel and GetUnlockedSoldierId throw,
/// while the other getters return null.
/// </summary>
public class Wo2KData
{
    /// <summary>
    /// The numbers passed to these dictionaries are only starting capacities. Add grows a
    /// dictionary past them, so they do not limit the number of entries.
    /// </summary>
    private Dictionary<SpellType, SpellModel> spellModels = new Dictionary<SpellType, SpellModel>(6);
    private Dictionary<int, SoldierModel> soldiers = new Dictionary<int, SoldierModel>(29);
    /// <summary>
    /// Must have room for every soldier at the CopyTo in the constructor. It holds exactly the 29
    /// soldiers 101–129, so adding a 30th soldier also needs this length raised.
    /// </summary>
    private SoldierModel[] soldiersArray = new SoldierModel[29];
    /// <summary>
    /// Keys 201–230 never overlap the soldier keys, even where the names match.
    /// </summary>
    private Dictionary<int, SoldierModel> demons = new Dictionary<int, SoldierModel>(29);
    private Dictionary<int, BattleDataModel> levels = new Dictionary<int, BattleDataModel>(50);


    /// <summary>
    /// Each value equals the id passed to its SpellModel in the constructor; keep the two in step
    /// when adding a spell.
    /// </summary>
    public enum SpellType
    {
        FIRE_BALL = 1,
        FREEZE = 2,
        FLAMES = 3,
        LION = 4,
        POISON_CLOUD = 5,
        DEATH = 6
    }

    /// <summary>
    /// Both sprite dictionaries given to the constructor need an entry for every value here.
    /// </summary>
    public enum MapRegionType
    {
        ASIAN = 0,
        INDIAN = 1,
        ARAB = 2,
        WESTERN = 3,
        DEMON = 4
    }

    /// <summary>
    /// Battle ids, searched linearly by IsOutpostLocation, so their order does not matter. Every id
    /// listed is a battle created with no unlocked soldier. Battles 1 and 50 unlock none either but
    /// are not in this list.
    /// </summary>
    private int[] outpostIds = {3, 6, 8, 11, 13, 15, 17, 19, 22, 24, 28, 31, 33, 35, 37, 39, 42, 45, 47, 49};


    /// <summary>
    /// Both dictionaries need a sprite for all five regions. Every battle indexes them directly, so
    /// a missing region throws KeyNotFoundException and a null dictionary throws
    /// NullReferenceException. The order of steps inside matters: soldiers and demons must be added
    /// before the battles, because each battle looks them up with the indexer and would throw if
    /// they were not there yet.
    /// </summary>
    public Wo2KData(Dictionary<MapRegionType, Sprite> backgroundSprites, Dictionary<MapRegionType, Sprite> terrainSprites)
    {
        // Populate SpellsModel
        spellModels.Add(
            SpellType.FIRE_BALL,
            new SpellModel(
                1, // id
                "Fireball", // name
                753f, // damage
                17.556f, // charge time
                0f // time limit
            )
        );
        // Charge times of the first five spells rise by a fixed 13.95: 17.556 + 13.95 = 31.506,
        // then 45.456, 59.406 and 73.356. Death Trample at 150 does not follow this step.
        spellModels.Add(
            SpellType.FREEZE,
            new SpellModel(
                2, // id
                "Freeze", // name
                0f, // damage
                31.506f, // charge time
                5f // time limit
            )
        );
        // The time limit is nonzero only for Freeze and Flames (5) and Poison Cloud (10); the
        // other three spells use 0.
        spellModels.Add(
            SpellType.FLAMES,
            new SpellModel(
                3, // id
                "Flames", // name
                65.2f, // damage
                45.456f, // charge time
                5f // time limit
            )
        );
        spellModels.Add(
            SpellType.LION,
            new SpellModel(
                4, // id
                "Lion Trample", // name
                0.2f, // damage
                59.406f, // charge time
                0f // time limit
            )
        );
        spellModels.Add(
            SpellType.POISON_CLOUD,
            new SpellModel(
                5, // id
                "Poison Cloud", // name
                75.3f, // damage
                73.356f, // charge time
                10f // time limit
            )
        );
        // A damage of 100000 exceeds every demon health in this table except the Demon King's
        // 159200.
        spellModels.Add(
            SpellType.DEATH,
            new SpellModel(
                6, // id
                "Death Trample", // name
                100000f, // damage
                150f, // charge time
                0f // time limit
            )
        );

        // Populate SoldierModels
        soldiers.Add(
            101,
            new SoldierModel(
                true, // is good
                101, // id
                "Ninja", // name
                17f, // attack power
                85f, // health
                5f // power cost
            )
        );
        // For soldiers 101–129 the power cost is always 5 × (id − 100): Naga at 102 costs 10 and
        // Demon Lord at 129 costs 145. Attack power and health both rise strictly with id. The
        // one-line calls take the same argument order as the commented ones, and each key must
        // equal the id argument.
        soldiers.Add(
            102,
            new SoldierModel(true, 102, "Naga", 35f, 160f, 10f)
        );
        soldiers.Add(
            103,
            new SoldierModel(
                true, // is good
                103, // id
                "Assassin", // name
                42f, // attack power
                208f, // health
                15f // power cost
            )
        );
        soldiers.Add(
            104,
            new SoldierModel(true, 104, "Knight", 51f, 235f, 20f)
        );
        soldiers.Add(
            105,
            new SoldierModel(
                true, // is good
                105, // id
                "Genie", // name
                59f, // attack power
                259f, // health
                25f // power cost
            )
        );
        soldiers.Add(
            106,
            new SoldierModel(true, 106, "Battle Tiger", 77f, 338f, 30f)
        );
        soldiers.Add(
            107,
            new SoldierModel(
                true, // is good
                107, // id
                "Master", // name
                83f, // attack power
                376f, // health
                35f // power cost
            )
        );
        soldiers.Add(
            108,
            new SoldierModel(true, 108, "Samurai", 90f, 417f, 40f)
        );
        soldiers.Add(
            109,
            new SoldierModel(
                true, // is good
                109, // id
                "Vanara", // name
                107f, // attack power
                468f, // health
                45f // power cost
            )
        );
        soldiers.Add(
            110,
            new SoldierModel(true, 110, "Roc", 118f, 501f, 50f)
        );
        soldiers.Add(
            111,
            new SoldierModel(
                true, // is good
                111, // id
                "Witch", // name
                126f, // attack power
                525f, // health
                55f // power cost
            )
        );
        soldiers.Add(
            112,
            new SoldierModel(true, 112, "Werewolf", 131f, 540f, 60f)
        );
        soldiers.Add(
            113,
            new SoldierModel(
                true, // is good
                113, // id
                "Vizier", // name
                143f, // attack power
                576f, // health
                65f // power cost
            )
        );
        soldiers.Add(
            114,
            new SoldierModel(true, 114, "Sumo", 155f, 612f, 70f)
        );
        soldiers.Add(
            115,
            new SoldierModel(
                true, // is good
                115, // id
                "Prince", // name
                168f, // attack power
                651f, // health
                75f // power cost
            )
        );
        soldiers.Add(
            116,
            new SoldierModel(true, 116, "War Elephant", 174f, 695f, 80f)
        );
        soldiers.Add(
            117,
            new SoldierModel(
                true, // is good
                117, // id
                "Musketeer", // name
                176f, // attack power
                785f, // health
                85f // power cost
            )
        );
        soldiers.Add(
            118,
            new SoldierModel(true, 118, "Dragon", 187f, 818f, 90f)
        );
        soldiers.Add(
            119,
            new SoldierModel(
                true, // is good
                119, // id
                "Lord", // name
                205f, // attack power
                950f, // health
                95f // power cost
            )
        );
        soldiers.Add(
            120,
            new SoldierModel(true, 120, "Sultan", 221f, 1024f, 100f)
        );
        soldiers.Add(
            121,
            new SoldierModel(
                true, // is good
                121, // id
                "Shogun", // name
                232f, // attack power
                1057f, // health
                105f // power cost
            )
        );
        soldiers.Add(
            122,
            new SoldierModel(true, 122, "Yakshini", 250f, 1111f, 110f)
        );
        soldiers.Add(
            123,
            new SoldierModel(
                true, // is good
                123, // id
                "Samrat", // name
                266f, // attack power
                1199f, // health
                115f // power cost
            )
        );
        soldiers.Add(
            124,
            new SoldierModel(true, 124, "Blood Sucker", 275f, 1284f, 120f)
        );
        soldiers.Add(
            125,
            new SoldierModel(
                true, // is good
                125, // id
                "Troll", // name
                292f, // attack power
                1335f, // health
                125f // power cost
            )
        );
        soldiers.Add(
            126,
            new SoldierModel(true, 126, "Death Knight", 298f, 1353f, 130f)
        );
        soldiers.Add(
            127,
            new SoldierModel(
                true, // is good
                127, // id
                "Shaman", // name
                311f, // attack power
                1392f, // health
                135f // power cost
            )
        );
        soldiers.Add(
            128,
            new SoldierModel(true, 128, "Dark Dragon", 318f, 1413f, 140f)
        );
        soldiers.Add(
            129,
            new SoldierModel(
                true, // is good
                129, // id
                "Demon Lord", // name
                322f, // attack power
                1425f, // health
                145f // power cost
            )
        );

        // Snapshots the soldiers into the fixed array, so a soldier added after this line never
        // shows up in GetAllSoldierModels. The array follows the dictionary's enumeration order.
        // Dictionary promises no order, though one filled only by Add with no removals enumerates
        // in insertion order (101 first) in practice. Throws ArgumentException if soldiersArray is
        // shorter than soldiers.Count.
        soldiers.Values.CopyTo(soldiersArray, 0);

        // Populate DemonModels
        demons.Add(
            201,
            new SoldierModel(
                false, // is good
                201, // id
                "Ninja", // name
                34f, // attack power
                104f, // health
                0f // power cost
            )
        );
        // Each demon id is the same-named soldier's id plus 100, from Ninja 101 → 201 up to 229.
        // Every such demon has higher attack and health than its soldier, for example Ninja at
        // 34/104 against 17/85. Is good is always false and power cost always 0. Attack and health
        // rise strictly from 201 to 229.
        demons.Add(
            202,
            new SoldierModel(false, 202, "Naga", 62f, 194f, 0f)
        );
        demons.Add(
            203,
            new SoldierModel(
                false, // is good
                203, // id
                "Assassin", // name
                71.6f, // attack power
                229f, // health
                0f // power cost
            )
        );
        demons.Add(
            204,
            new SoldierModel(false, 204, "Knight", 87f, 286f, 0f)
        );
        demons.Add(
            205,
            new SoldierModel(
                false, // is good
                205, // id
                "Genie", // name
                103f, // attack power
                326f, // health
                0f // power cost
            )
        );
        demons.Add(
            206,
            new SoldierModel(false, 206, "Battle Tiger", 118.8f, 423f, 0f)
        );
        demons.Add(
            207,
            new SoldierModel(
                false, // is good
                207, // id
                "Master", // name
                126.4f, // attack power
                559f, // health
                0f // power cost
            )
        );
        demons.Add(
            208,
            new SoldierModel(false, 208, "Samurai", 153f, 613f, 0f)
        );
        demons.Add(
            209,
            new SoldierModel(
                false, // is good
                209, // id
                "Vanara", // name
                163.2f, // attack power
                698f, // health
                0f // power cost
            )
        );
        demons.Add(
            210,
            new SoldierModel(false, 210, "Roc", 169.8f, 753f, 0f)
        );
        demons.Add(
            211,
            new SoldierModel(
                false, // is good
                211, // id
                "Witch", // name
                193f, // attack power
                797f, // health
                0f // power cost
            )
        );
        demons.Add(
            212,
            new SoldierModel(false, 212, "Werewolf", 196f, 838f, 0f)
        );
        demons.Add(
            213,
            new SoldierModel(
                false, // is good
                213, // id
                "Vizier", // name
                203.2f, // attack power
                919f, // health
                0f // power cost
            )
        );
        demons.Add(
            214,
            new SoldierModel(false, 214, "Sumo", 210.4f, 979f, 0f)
        );
        demons.Add(
            215,
            new SoldierModel(
                false, // is good
                215, // id
                "Prince", // name
                248f, // attack power
                1044f, // health
                0f // power cost
            )
        );
        demons.Add(
            216,
            new SoldierModel(false, 216, "War Elephant", 256.8f, 1074f, 0f)
        );
        demons.Add(
            217,
            new SoldierModel(
                false, // is good
                217, // id
                "Musketeer", // name
                274.8f, // attack power
                1084f, // health
                0f // power cost
            )
        );
        demons.Add(
            218,
            new SoldierModel(false, 218, "Dragon", 281.4f, 1139f, 0f)
        );
        demons.Add(
            219,
            new SoldierModel(
                false, // is good
                219, // id
                "Lord", // name
                338f, // attack power
                1357f, // health
                0f // power cost
            )
        );
        demons.Add(
            220,
            new SoldierModel(false, 220, "Sultan", 398f, 1437f, 0f)
        );
        demons.Add(
            221,
            new SoldierModel(
                false, // is good
                221, // id
                "Shogun", // name
                404.6f, // attack power
                1492f, // health
                0f // power cost
            )
        );
        demons.Add(
            222,
            new SoldierModel(false, 222, "Yakshini", 415.4f, 1743f, 0f)
        );
        demons.Add(
            223,
            new SoldierModel(
                false, // is good
                223, // id
                "Samrat", // name
                433f, // attack power
                1823f, // health
                0f // power cost
            )
        );
        demons.Add(
            224,
            new SoldierModel(false, 224, "Blood Sucker", 450f, 1868f, 0f)
        );
        demons.Add(
            225,
            new SoldierModel(
                false, // is good
                225, // id
                "Troll", // name
                460.2f, // attack power
                1953f, // health
                0f // power cost
            )
        );
        demons.Add(
            226,
            new SoldierModel(false, 226, "Death Knight", 463.8f, 1983f, 0f)
        );
        demons.Add(
            227,
            new SoldierModel(
                false, // is good
                227, // id
                "Shaman", // name
                471.6f, // attack power
                2048f, // health
                0f // power cost
            )
        );
        demons.Add(
            228,
            new SoldierModel(false, 228, "Dark Dragon", 475.8f, 2083f, 0f)
        );
        demons.Add(
            229,
            new SoldierModel(
                false, // is good
                229, // id
                "Demon Lord", // name
                478.2f, // attack power
                2103f, // health
                0f // power cost
            )
        );
        // Demon King has no soldier of the same name. Its 159200 health is far above the 2103 of
        // Demon Lord at 229.
        demons.Add(
            230,
            new SoldierModel(
                false, // is good
                230, // id
                "Demon King", // name
                2122f, // attack power
                159200f, // health
                0f // power cost
            )
        );


        // Populate Battle Levels Data
        levels.Add(1,
            new BattleDataModel(
                1, // battle id
                MapRegionType.ASIAN,
                backgroundSprites[MapRegionType.ASIAN],
                terrainSprites[MapRegionType.ASIAN],
                null, // won't unlock
                new SoldierModel[] {demons[201]}, // level of enemy
                1269f, // hp
                1.175f, // demon delay
                100f, // gold reward
                false // is melee
            )
        );

        // Rules the battle table keeps: hp rises with every battle id, from 1269 at battle 1 to
        // 31841 at battle 50. Each of soldiers 102–129 is unlocked by exactly one battle, in
        // rising id order (102 at battle 2, 129 at battle 48). Soldier 101 is never unlocked by a
        // battle. The region picks both sprites, so background and terrain always come from the
        // same region.
        levels.Add(2,
            new BattleDataModel(
                2, // battle id
                MapRegionType.INDIAN,
                backgroundSprites[MapRegionType.INDIAN],
                terrainSprites[MapRegionType.INDIAN],
                soldiers[102], // unlocked soldier
                new SoldierModel[] {demons[202]}, // level of enemy
                1901f, // hp
                1.445f, // demon delay
                100f, // gold reward
                false // is melee
            )
        );

        levels.Add(3,
            new BattleDataModel(
                3, // battle id
                MapRegionType.INDIAN,
                backgroundSprites[MapRegionType.INDIAN],
                terrainSprites[MapRegionType.INDIAN],
                null, // won't unlock
                new SoldierModel[] {demons[202]}, // level of enemy
                2544f, // hp
                1.078f, // demon delay
                100f, // gold reward
                false // is melee
            )
        );

        // A battle that unlocks soldier 1nn always fights only demon 2nn of the same tier, as with
        // 103 and 203 here. Keep the pair matched when moving an unlock.
        levels.Add(4,
            new BattleDataModel(
                4, // battle id
                MapRegionType.ARAB,
                backgroundSprites[MapRegionType.ARAB],
                terrainSprites[MapRegionType.ARAB],
                soldiers[103], // unlocked soldier
                new SoldierModel[] {demons[203]}, // level of enemy
                3165f, // hp
                1.014f, // demon delay
                100f, // gold reward
                true // is melee
            )
        );

        levels.Add(5,
            new BattleDataModel(
                5, // battle id
                MapRegionType.WESTERN,
                backgroundSprites[MapRegionType.WESTERN],
                terrainSprites[MapRegionType.WESTERN],
                soldiers[104], // unlocked soldier
                new SoldierModel[] {demons[204]}, // level of enemy
                3784f, // hp
                1.053f, // demon delay
                100f, // gold reward
                true // is melee
            )
        );

        // Gold reward stays flat in blocks: 100 for battles 1–5, 200 for 6–10, 400 for 11–15, 900
        // for 16–20, 1900 for 21–25, 3900 for 26–30, 6400 for 31–35, 16400 for 36–40, 31400 for
        // 41–44 and 51400 for 45–50.
        levels.Add(6,
            new BattleDataModel(
                6, // battle id
                MapRegionType.WESTERN,
                backgroundSprites[MapRegionType.WESTERN],
                terrainSprites[MapRegionType.WESTERN],
                null, // won't unlock
                new SoldierModel[] {demons[204]}, // level of enemy
                4399f, // hp
                .901f, // demon delay
                200f, // gold reward
                true // is melee
            )
        );

        levels.Add(7,
            new BattleDataModel(
                7, // battle id
                MapRegionType.ARAB,
                backgroundSprites[MapRegionType.ARAB],
                terrainSprites[MapRegionType.ARAB],
                soldiers[105], // unlocked soldier
                new SoldierModel[] {demons[205]}, // level of enemy
                4993f, // hp
                .898f, // demon delay
                200f, // gold reward
                false // is melee
            )
        );

        // Multi-enemy arrays here always list demons in falling id order, newest first, and hold
        // at most four. Every multi-enemy battle has a shorter demon delay than the nearest
        // single-enemy battle before it and, where there is one, after it. For example, battle 8
        // has .678, between .898 at battle 7 and .93 at battle 9.
        levels.Add(8,
            new BattleDataModel(
                8, // battle id
                MapRegionType.ARAB,
                backgroundSprites[MapRegionType.ARAB],
                terrainSprites[MapRegionType.ARAB],
                null, // won't unlock
                new SoldierModel[] {demons[205], demons[203]}, // level of enemy
                5611f, // hp
                .678f, // demon delay
                200f, // gold reward
                false // is melee
            )
        );

        levels.Add(9,
            new BattleDataModel(
                9, // battle id
                MapRegionType.INDIAN,
                backgroundSprites[MapRegionType.INDIAN],
                terrainSprites[MapRegionType.INDIAN],
                soldiers[106], // unlocked soldier
                new SoldierModel[] {demons[206]}, // level of enemy
                6200f, // hp
                .93f, // demon delay
                200f, // gold reward
                true // is melee
            )
        );

        levels.Add(10,
            new BattleDataModel(
                10, // battle id
                MapRegionType.ASIAN,
                backgroundSprites[MapRegionType.ASIAN],
                terrainSprites[MapRegionType.ASIAN],
                soldiers[107], // unlocked soldier
                new SoldierModel[] {demons[207]}, // level of enemy
                6746f, // hp
                1.117f, // demon delay
                200f, // gold reward
                true // is melee
            )
        );

        levels.Add(11,
            new BattleDataModel(
                11, // battle id
                MapRegionType.ASIAN,
                backgroundSprites[MapRegionType.ASIAN],
                terrainSprites[MapRegionType.ASIAN],
                null, // won't unlock
                new SoldierModel[] {demons[207], demons[201]}, // level of enemy
                7494f, // hp
                0.594f, // demon delay
                400f, // gold reward
                false // is melee
            )
        );

        levels.Add(12,
            new BattleDataModel(
                12, // battle id
                MapRegionType.ASIAN,
                backgroundSprites[MapRegionType.ASIAN],
                terrainSprites[MapRegionType.ASIAN],
                soldiers[108], // unlocked soldier
                new SoldierModel[] {demons[208]}, // level of enemy
                8203, // hp
                .997f, // demon delay
                400f, // gold reward
                true // is melee
            )
        );

        levels.Add(13,
            new BattleDataModel(
                13, // battle id
                MapRegionType.ASIAN,
                backgroundSprites[MapRegionType.ASIAN],
                terrainSprites[MapRegionType.ASIAN],
                null, // won't unlock
                new SoldierModel[] {demons[208], demons[207], demons[201]}, // level of enemy
                8914f, // hp
                .633f, // demon delay
                400f, // gold reward
                true // is melee
            )
        );

        levels.Add(14,
            new BattleDataModel(
                14, // battle id
                MapRegionType.INDIAN,
                backgroundSprites[MapRegionType.INDIAN],
                terrainSprites[MapRegionType.INDIAN],
                soldiers[109], // unlocked soldier
                new SoldierModel[] {demons[209]}, // level of enemy
                9646, // hp
                .957f, // demon delay
                400f, // gold reward
                true // is melee
            )
        );

        levels.Add(15,
            new BattleDataModel(
                15, // battle id
                MapRegionType.INDIAN,
                backgroundSprites[MapRegionType.INDIAN],
                terrainSprites[MapRegionType.INDIAN],
                null, // won't unlock
                new SoldierModel[] {demons[209], demons[206], demons[202]}, // level of enemy
                10350f, // hp
                .557f, // demon delay
                400f, // gold reward
                true // is melee
            )
        );

        levels.Add(16,
            new BattleDataModel(
                16, // battle id
                MapRegionType.ARAB,
                backgroundSprites[MapRegionType.ARAB],
                terrainSprites[MapRegionType.ARAB],
                soldiers[110], // unlocked soldier
                new SoldierModel[] {demons[210]}, // level of enemy
                10978f, // hp
                .892f, // demon delay
                900f, // gold reward
                true // is melee
            )
        );

        levels.Add(17,
            new BattleDataModel(
                17, // battle id
                MapRegionType.ARAB,
                backgroundSprites[MapRegionType.ARAB],
                terrainSprites[MapRegionType.ARAB],
                null, // won't unlock
                new SoldierModel[] {demons[210], demons[205], demons[203]}, // level of enemy
                11622f, // hp
                .484f, // demon delay
                900f, // gold reward
                false // is melee
            )
        );

        levels.Add(18,
            new BattleDataModel(
                18, // battle id
                MapRegionType.WESTERN,
                backgroundSprites[MapRegionType.WESTERN],
                terrainSprites[MapRegionType.WESTERN],
                soldiers[111], // unlocked soldier
                new SoldierModel[] {demons[211]}, // level of enemy
                12280f, // hp
                .832f, // demon delay
                900f, // gold reward
                false // is melee
            )
        );

        levels.Add(19,
            new BattleDataModel(
                19, // battle id
                MapRegionType.WESTERN,
                backgroundSprites[MapRegionType.WESTERN],
                terrainSprites[MapRegionType.WESTERN],
                null, // won't unlock
                new SoldierModel[] {demons[211], demons[204]}, // level of enemy
                12847f, // hp
                .533f, // demon delay
                900f, // gold reward
                false // is melee
            )
        );

        levels.Add(20,
            new BattleDataModel(
                20, // battle id
                MapRegionType.WESTERN,
                backgroundSprites[MapRegionType.WESTERN],
                terrainSprites[MapRegionType.WESTERN],
                soldiers[112], // unlocked soldier
                new SoldierModel[] {demons[212]}, // level of enemy
                13488f, // hp
                .781f, // demon delay
                900f, // gold reward
                true // is melee
            )
        );

        levels.Add(21,
            new BattleDataModel(
                21, // battle id
                MapRegionType.ARAB,
                backgroundSprites[MapRegionType.ARAB],
                terrainSprites[MapRegionType.ARAB],
                soldiers[113], // unlocked soldier
                new SoldierModel[] {demons[213]}, // level of enemy
                14240f, // hp
                .805f, // demon delay
                1900f, // gold reward
                false // is melee
            )
        );

        levels.Add(22,
            new BattleDataModel(
                22, // battle id
                MapRegionType.ARAB,
                backgroundSprites[MapRegionType.ARAB],
                terrainSprites[MapRegionType.ARAB],
                null, // won't unlock
                new SoldierModel[] {demons[213], demons[210], demons[205], demons[203]}, // level of enemy
                14941f, // hp
                .46f, // demon delay
                1900f, // gold reward
                false // is melee
            )
        );

        levels.Add(23,
            new BattleDataModel(
                23, // battle id
                MapRegionType.ASIAN,
                backgroundSprites[MapRegionType.ASIAN],
                terrainSprites[MapRegionType.ASIAN],
                soldiers[114], // unlocked soldier
                new SoldierModel[] {demons[214]}, // level of enemy
                15666f, // hp
                .766f, // demon delay
                1900f, // gold reward
                true // is melee
            )
        );

        levels.Add(24,
            new BattleDataModel(
                24, // battle id
                MapRegionType.ASIAN,
                backgroundSprites[MapRegionType.ASIAN],
                terrainSprites[MapRegionType.ASIAN],
                null, // won't unlock
                new SoldierModel[] {demons[214], demons[208], demons[207], demons[201]}, // level of enemy
                16380f, // hp
                .418f, // demon delay
                1900f, // gold reward
                true // is melee
            )
        );

        levels.Add(25,
            new BattleDataModel(
                25, // battle id
                MapRegionType.INDIAN,
                backgroundSprites[MapRegionType.INDIAN],
                terrainSprites[MapRegionType.INDIAN],
                soldiers[115], // unlocked soldier
                new SoldierModel[] {demons[215]}, // level of enemy
                17147f, // hp
                .737f, // demon delay
                1900f, // gold reward
                false // is melee
            )
        );

        levels.Add(26,
            new BattleDataModel(
                26, // battle id
                MapRegionType.ARAB,
                backgroundSprites[MapRegionType.ARAB],
                terrainSprites[MapRegionType.ARAB],
                soldiers[116], // unlocked soldier
                new SoldierModel[] {demons[216]}, // level of enemy
                17820f, // hp
                .723f, // demon delay
                3900f, // gold reward
                true // is melee
            )
        );

        levels.Add(27,
            new BattleDataModel(
                27, // battle id
                MapRegionType.WESTERN,
                backgroundSprites[MapRegionType.WESTERN],
                terrainSprites[MapRegionType.WESTERN],
                soldiers[117], // unlocked soldier
                new SoldierModel[] {demons[217]}, // level of enemy
                18449f, // hp
                .698f, // demon delay
                3900f, // gold reward
                false // is melee
            )
        );

        levels.Add(28,
            new BattleDataModel(
                28, // battle id
                MapRegionType.WESTERN,
                backgroundSprites[MapRegionType.WESTERN],
                terrainSprites[MapRegionType.WESTERN],
                null, // won't unlock
                new SoldierModel[] {demons[217], demons[212], demons[211], demons[204]}, // level of enemy
                19051f, // hp
                .463f, // demon delay
                3900f, // gold reward
                false // is melee
            )
        );

        levels.Add(29,
            new BattleDataModel(
                29, // battle id
                MapRegionType.WESTERN,
                backgroundSprites[MapRegionType.WESTERN],
                terrainSprites[MapRegionType.WESTERN],
                soldiers[118], // unlocked soldier
                new SoldierModel[] {demons[218]}, // level of enemy
                19673f, // hp
                .673f, // demon delay
                3900f, // gold reward
                false // is melee
            )
        );

        levels.Add(30,
            new BattleDataModel(
                30, // battle id
                MapRegionType.WESTERN,
                backgroundSprites[MapRegionType.WESTERN],
                terrainSprites[MapRegionType.WESTERN],
                soldiers[119], // unlocked soldier
                new SoldierModel[] {demons[219]}, // level of enemy
                20166f, // hp
                .771f, // demon delay
                3900f, // gold reward
                true // is melee
            )
        );

        levels.Add(31,
            new BattleDataModel(
                31, // battle id
                MapRegionType.WESTERN,
                backgroundSprites[MapRegionType.WESTERN],
                terrainSprites[MapRegionType.WESTERN],
                null, // won't unlock
                new SoldierModel[] {demons[219], demons[218], demons[217], demons[212]}, // level of enemy
                20762f, // hp
                .6f, // demon delay
                6400f, // gold reward
                true // is melee
            )
        );

        levels.Add(32,
            new BattleDataModel(
                32, // battle id
                MapRegionType.ARAB,
                backgroundSprites[MapRegionType.ARAB],
                terrainSprites[MapRegionType.ARAB],
                soldiers[120], // unlocked soldier
                new SoldierModel[] {demons[220]}, // level of enemy
                21460f, // hp
                .749f, // demon delay
                6400f, // gold reward
                true // is melee
            )
        );

        levels.Add(33,
            new BattleDataModel(
                33, // battle id
                MapRegionType.ARAB,
                backgroundSprites[MapRegionType.ARAB],
                terrainSprites[MapRegionType.ARAB],
                null, // won't unlock
                new SoldierModel[] {demons[220], demons[216], demons[213], demons[210]}, // level of enemy
                22076f, // hp
                .523f, // demon delay
                6400f, // gold reward
                true // is melee
            )
        );

        levels.Add(34,
            new BattleDataModel(
                34, // battle id
                MapRegionType.ASIAN,
                backgroundSprites[MapRegionType.ASIAN],
                terrainSprites[MapRegionType.ASIAN],
                soldiers[121], // unlocked soldier
                new SoldierModel[] {demons[221]}, // level of enemy
                22584f, // hp
                .717f, // demon delay
                6400f, // gold reward
                true // is melee
            )
        );

        levels.Add(35,
            new BattleDataModel(
                35, // battle id
                MapRegionType.ASIAN,
                backgroundSprites[MapRegionType.ASIAN],
                terrainSprites[MapRegionType.ASIAN],
                null, // won't unlock
                new SoldierModel[] {demons[221], demons[214], demons[208], demons[207]}, // level of enemy
                23330f, // hp
                .422f, // demon delay
                6400f, // gold reward
                true // is melee
            )
        );

        levels.Add(36,
            new BattleDataModel(
                36, // battle id
                MapRegionType.INDIAN,
                backgroundSprites[MapRegionType.INDIAN],
                terrainSprites[MapRegionType.INDIAN],
                soldiers[122], // unlocked soldier
                new SoldierModel[] {demons[222]}, // level of enemy
                23837f, // hp
                1.167f, // demon delay
                16400f, // gold reward
                false // is melee
            )
        );

        levels.Add(37,
            new BattleDataModel(
                37, // battle id
                MapRegionType.INDIAN,
                backgroundSprites[MapRegionType.INDIAN],
                terrainSprites[MapRegionType.INDIAN],
                null, // won't unlock
                new SoldierModel[] {demons[222], demons[215], demons[209], demons[206]}, // level of enemy
                24480f, // hp
                .421f, // demon delay
                16400f, // gold reward
                false // is melee
            )
        );

        levels.Add(38,
            new BattleDataModel(
                38, // battle id
                MapRegionType.INDIAN,
                backgroundSprites[MapRegionType.INDIAN],
                terrainSprites[MapRegionType.INDIAN],
                soldiers[123], // unlocked soldier
                new SoldierModel[] {demons[223]}, // level of enemy
                25101f, // hp
                .759f, // demon delay
                16400f, // gold reward
                false // is melee
            )
        );

        levels.Add(39,
            new BattleDataModel(
                39, // battle id
                MapRegionType.INDIAN,
                backgroundSprites[MapRegionType.INDIAN],
                terrainSprites[MapRegionType.INDIAN],
                null, // won't unlock
                new SoldierModel[] {demons[223], demons[222], demons[215], demons[209]}, // level of enemy
                25518f, // hp
                .535f, // demon delay
                16400f, // gold reward
                false // is melee
            )
        );

        // From battle 40 on, every battle uses the DEMON region and its sprites.
        levels.Add(40,
            new BattleDataModel(
                40, // battle id
                MapRegionType.DEMON,
                backgroundSprites[MapRegionType.DEMON],
                terrainSprites[MapRegionType.DEMON],
                soldiers[124], // unlocked soldier
                new SoldierModel[] {demons[224]}, // level of enemy
                26206f, // hp
                .729f, // demon delay
                16400f, // gold reward
                false // is melee
            )
        );

        levels.Add(41,
            new BattleDataModel(
                41, // battle id
                MapRegionType.DEMON,
                backgroundSprites[MapRegionType.DEMON],
                terrainSprites[MapRegionType.DEMON],
                soldiers[125], // unlocked soldier
                new SoldierModel[] {demons[225]}, // level of enemy
                26994f, // hp
                .736f, // demon delay
                31400f, // gold reward
                true // is melee
            )
        );

        levels.Add(42,
            new BattleDataModel(
                42, // battle id
                MapRegionType.DEMON,
                backgroundSprites[MapRegionType.DEMON],
                terrainSprites[MapRegionType.DEMON],
                null, // won't unlock
                new SoldierModel[] {demons[225], demons[224]}, // level of enemy
                27668f, // hp
                .696f, // demon delay
                31400f, // gold reward
                false // is melee
            )
        );

        levels.Add(43,
            new BattleDataModel(
                43, // battle id
                MapRegionType.DEMON,
                backgroundSprites[MapRegionType.DEMON],
                terrainSprites[MapRegionType.DEMON],
                soldiers[126], // unlocked soldier
                new SoldierModel[] {demons[226]}, // level of enemy
                28315f, // hp
                .699f, // demon delay
                31400f, // gold reward
                true // is melee
            )
        );

        levels.Add(44,
            new BattleDataModel(
                44, // battle id
                MapRegionType.DEMON,
                backgroundSprites[MapRegionType.DEMON],
                terrainSprites[MapRegionType.DEMON],
                soldiers[127], // unlocked soldier
                new SoldierModel[] {demons[227]}, // level of enemy
                28775f, // hp
                .7f, // demon delay
                31400f, // gold reward
                false // is melee
            )
        );

        levels.Add(45,
            new BattleDataModel(
                45, // battle id
                MapRegionType.DEMON,
                backgroundSprites[MapRegionType.DEMON],
                terrainSprites[MapRegionType.DEMON],
                null, // won't unlock
                new SoldierModel[] {demons[227], demons[226], demons[225], demons[224]}, // level of enemy
                29249f, // hp
                .65f, // demon delay
                51400f, // gold reward
                false // is melee
            )
        );

        levels.Add(46,
            new BattleDataModel(
                46, // battle id
                MapRegionType.DEMON,
                backgroundSprites[MapRegionType.DEMON],
                terrainSprites[MapRegionType.DEMON],
                soldiers[128], // unlocked soldier
                new SoldierModel[] {demons[228]}, // level of enemy
                29883f, // hp
                .67f, // demon delay
                51400f, // gold reward
                false // is melee
            )
        );

        levels.Add(47,
            new BattleDataModel(
                47, // battle id
                MapRegionType.DEMON,
                backgroundSprites[MapRegionType.DEMON],
                terrainSprites[MapRegionType.DEMON],
                null, // won't unlock
                new SoldierModel[] {demons[228], demons[227], demons[226], demons[225]}, // level of enemy
                30203f, // hp
                .63f, // demon delay
                51400f, // gold reward
                true // is melee
            )
        );

        levels.Add(48,
            new BattleDataModel(
                48, // battle id
                MapRegionType.DEMON,
                backgroundSprites[MapRegionType.DEMON],
                terrainSprites[MapRegionType.DEMON],
                soldiers[129], // unlocked soldier
                new SoldierModel[] {demons[229]}, // level of enemy
                30653f, // hp
                .639f, // demon delay
                51400f, // gold reward
                true // is melee
            )
        );

        levels.Add(49,
            new BattleDataModel(
                49, // battle id
                MapRegionType.DEMON,
                backgroundSprites[MapRegionType.DEMON],
                terrainSprites[MapRegionType.DEMON],
                null, // won't unlock
                new SoldierModel[] {demons[229], demons[228], demons[227], demons[226]}, // level of enemy
                31426f, // hp
                .607f, // demon delay
                51400f, // gold reward
                true // is melee
            )
        );

        // Reuses battle 49's four enemies with more hp (31841 against 31426) and a shorter delay
        // (.591 against .607).
        levels.Add(50,
            new BattleDataModel(
                50, // battle id
                MapRegionType.DEMON,
                backgroundSprites[MapRegionType.DEMON],
                terrainSprites[MapRegionType.DEMON],
                null, // won't unlock
                new SoldierModel[] {demons[229], demons[228], demons[227], demons[226]}, // level of enemy
                31841f, // hp
                .591f, // demon delay
                51400f, // gold reward
                true // is melee
            )
        );
    }

    /// <summary>
    /// Returns the internal dictionary itself, so changes made through it alter every later lookup.
    /// </summary>
    public Dictionary<SpellType, SpellModel> GetSpellModels()
    {
        return spellModels;
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException for a value with no entry, such as (SpellType)0.
    /// </summary>
    public SpellModel GetSpellModel(SpellType type)
    {
        return spellModels[type];
    }

    /// <summary>
    /// Returns the same array on every call, so writing into it changes what every caller sees. Its
    /// order is the one fixed by the CopyTo in the constructor.
    /// </summary>
    public SoldierModel[] GetAllSoldierModels()
    {
        return soldiersArray;
    }

    /// <summary>
    /// Returns null, not an exception, for ids outside 101–129; demon ids 201–230 also give null
    /// here.
    /// </summary>
    public SoldierModel GetSoldierModel(int id)
    {
        return soldiers.ContainsKey(id) ? soldiers[id] : null;
    }

    /// <summary>
    /// Returns null for ids outside 201–230.
    /// </summary>
    public SoldierModel GetDemonModel(int id)
    {
        return demons.ContainsKey(id) ? demons[id] : null;
    }

    /// <summary>
    /// Returns null for ids outside 1–50.
    /// </summary>
    public BattleDataModel GetBattleDataModel(int id)
    {
        return levels.ContainsKey(id) ? levels[id] : null;
    }

    /// <summary>
    /// False for any id not listed, including battles 1 and 50 and ids that are not battles.
    /// </summary>
    public bool IsOutpostLocation(int id)
    {
        foreach (int outpostId in outpostIds)
        {
            if (outpostId == id) return true;
        }

        return false;
    }

    /// <summary>
    /// Unlike GetBattleDataModel, an unknown battleId throws KeyNotFoundException from the indexer
    /// instead of returning null. A result of -1 means the battle adds no soldier; it lies outside
    /// the 101–129 soldier keys.
    /// </summary>
    public int GetUnlockedSoldierId(int battleId)
    {
        SoldierModel newSoldierModel = levels[battleId].GetNewSoldierModel();
        return newSoldierModel == null ? -1 : newSoldierModel.Id;
    }
}
