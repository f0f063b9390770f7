/*
 * Runs the game's startup load and then serves as the static hub the scenes use for saved
 * progress, game data, prefabs and scene changes. Initialize starts a chain of coroutines, each of
 * which does one step, reports progress to Home and starts the next: layers, background and
 * terrain sprites, saved player data, Wo2KData, soldier sprites, prefabs, and finally the end of
 * loading. The chain fills static fields (playerModel, data, spriteStore, prefabManager, the
 * layers), and the static methods read them, so those methods work only after the matching step
 * has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class Warof2Kings : MonoBehaviour
{
    public const string KING_NAME = "King";
    public const float MAX_DAMAGE_TO_KILL = 1000000;

    public const string DEMON_GATE = "Demon Gate";
    public const string KING_GATE = "King Gate";
    public const string DEMON_KING = "Demon King";

    public const string PROJECTILE_ANCHOR_GROUND = "Projectile Anchor Ground";
    public const string PROJECTILE_ANCHOR_FLYING = "Projectile Anchor Flying";
    public const string BATTLE_FIELD = "Battle Field";

    private const string CHARGE = "Charge";
    private const string ATTACK_GROUND = "Attack Ground";
    private const string ATTACK_FLYING = "Attack Flying";


    public const string IS_KING_SOLDIER = "IsKingSoldier";
    public const string SOLDIER_PROJECTILE_FIRED = "Soldier Projectile Fired";
    public const string DEMON_PROJECTILE_FIRED = "Demon Projectile Fired";
    public const string PROJECTILE_HIT = "Projectile Hit";

    public const string SPELL_TRIGGER_INVOKE = "Invoke";
    public const string SPELL_TRIGGER_CHARGE = "Charge";
    public const string SPELL_TRIGGER_DIE = "Die";


    public enum Levels
    {
        MAP,
        BATTLE
    }

    /// <summary>
    /// Battle id used by StartBattle, EndBattleIsFirstTime, IsLastBattle and
    /// GetCurrentBattleDataModel.
    /// </summary>
    public static int currentBattleId = 0;
    /// <summary>
    /// Stays 1 until SetDeviceDPI is called.
    /// </summary>
    private static float dpiFactor = 1;

    /// <summary>
    /// Stops Initialize from starting a second load chain once a chain has finished.
    /// </summary>
    private bool initialized = false;

    private static Dictionary<Wo2KData.MapRegionType, Sprite> backgroundSprites, terrainSprites;
    public Sprite asianBackground, indianBackground, arabBackground, westernBackground, demonBackground;
    public Sprite asianTerrain, indianTerrain, arabTerrain, westernTerrain, demonTerrain;

    /// <summary>
    /// Layer indices looked up by name in CR_SetLayers; they hold 0 until that coroutine runs.
    /// </summary>
    public static int soldierLayer, demonLayer, soldierRangeLayer, demonRangeLayer, soldierProjectileLayer, demonProjectileLayer;

    /// <summary>
    /// Static copies of the inspector masks, made in CR_SetLayers so static code can read them
    /// without an instance.
    /// </summary>
    public static LayerMask _soldiersAndKingLayer;
    public LayerMask soldiersAndKingLayer;

    public static LayerMask _demonsLayer;
    public LayerMask demonsLayer;

    public static PlayerModel playerModel;

    private static Wo2KData data;
    private static PrefabManager prefabManager;

    private static Vector2 currentViewArea;

    /// <summary>
    /// Even indices hold soldier prefixes and odd indices hold demon prefixes, paired by action;
    /// GetAnimations depends on this order.
    /// </summary>
    private static string[] animationPrefixes = { "si", "di", "sc", "dc", "sag", "dag", "sas", "das", "sp", "dp", "shp", "dhp" };

    /// <summary>
    /// Zero-second wait, so each loading step is put off until after a later frame instead of all
    /// running at once.
    /// </summary>
    private WaitForSeconds dummyDelay = new WaitForSeconds(0);

    private static SpriteStore spriteStore;

    /// <summary>
    /// The position of each name is its soldier id minus 101, so "ninja" is id 101.
    /// </summary>
    private static string[] normalizedSoldierNames = { "ninja", "naga", "assassin", "knight", "genie", "battletiger", "master", "samurai", "vanara", "roc", "witch", "werewolf", "vizier", "sumo", "prince", "warelephant", "musketeer", "dragon", "lord", "sultan", "shogun", "yakshini", "samrat", "bloodsucker", "troll", "deathknight", "shaman", "darkdragon", "demonlord" };
    public Font font;
    private static Font _font;
    private Home home;

    /// <summary>
    /// PlayerPrefs keys that ReadPlayerData reads and SaveGame writes.
    /// </summary>
    private static string ppkey_playerdata = "playerdata";
    private static string ppkey_enemykillscount = "enemykillscount";

    public SoundManager soundManager;
    /// <summary>
    /// Screen height-to-width ratio divided by 0.4256. A 1080x1920 screen gives 0.5625 / 0.4256 ≈
    /// 1.32.
    /// </summary>
    public static float screenFactor = 1;

    public void Initialize()
    {
        // Runs before the initialized check, so the object is kept across scene loads even on
        // repeat calls.
        DontDestroyOnLoad(gameObject);
        if (!initialized)
        {
            home = GameObject.Find("Home").GetComponent<Home>();
            _font = font;
            StartCoroutine(CR_SetLayers());
            // The cast to float keeps the division from truncating to an integer.
            screenFactor = ((float)Screen.height / Screen.width) / 0.4256f;
            soundManager = GetComponent<SoundManager>();
            soundManager.Initialize();
        }
    }

    private IEnumerator CR_SetLayers()
    {
        yield return dummyDelay;
        soldierLayer = LayerMask.NameToLayer("Soldiers");
        demonLayer = LayerMask.NameToLayer("Demons");
        soldierRangeLayer = LayerMask.NameToLayer("Soldier Range");
        demonRangeLayer = LayerMask.NameToLayer("Demon Range");
        soldierProjectileLayer = LayerMask.NameToLayer("Soldier Projectile");
        demonProjectileLayer = LayerMask.NameToLayer("Demon Projectile");
        // Copies the inspector masks into the static fields.
        _soldiersAndKingLayer = soldiersAndKingLayer;
        _demonsLayer = demonsLayer;
        home.UpdateLoadProgress(2);
        StartCoroutine(CR_SetBackgroundSprites());
    }

    private IEnumerator CR_SetBackgroundSprites()
    {
        yield return dummyDelay;
        backgroundSprites = new Dictionary<Wo2KData.MapRegionType, Sprite>(5);
        backgroundSprites.Add(Wo2KData.MapRegionType.ASIAN, asianBackground);
        backgroundSprites.Add(Wo2KData.MapRegionType.INDIAN, indianBackground);
        backgroundSprites.Add(Wo2KData.MapRegionType.ARAB, arabBackground);
        backgroundSprites.Add(Wo2KData.MapRegionType.WESTERN, westernBackground);
        backgroundSprites.Add(Wo2KData.MapRegionType.DEMON, demonBackground);
        home.UpdateLoadProgress(2);
        StartCoroutine(CR_SetTerrainSprites());
    }

    private IEnumerator CR_SetTerrainSprites()
    {
        yield return dummyDelay;
        // Sized from backgroundSprites, so this step must run after CR_SetBackgroundSprites.
        terrainSprites = new Dictionary<Wo2KData.MapRegionType, Sprite>(backgroundSprites.Count);
        terrainSprites.Add(Wo2KData.MapRegionType.ASIAN, asianTerrain);
        terrainSprites.Add(Wo2KData.MapRegionType.INDIAN, indianTerrain);
        terrainSprites.Add(Wo2KData.MapRegionType.ARAB, arabTerrain);
        terrainSprites.Add(Wo2KData.MapRegionType.WESTERN, westernTerrain);
        terrainSprites.Add(Wo2KData.MapRegionType.DEMON, demonTerrain);
        home.UpdateLoadProgress(2);
        StartCoroutine(CR_ReadPlayerData());
    }

    private IEnumerator CR_ReadPlayerData()
    {
        yield return dummyDelay;
        // Reports 10 progress units, more than the 2 of each other step here.
        playerModel = ReadPlayerData();
        home.UpdateLoadProgress(10);
        StartCoroutine(CR_SetWo2KData());
    }

    private IEnumerator CR_SetWo2KData()
    {
        yield return dummyDelay;
        // Needs both sprite dictionaries, so it runs after the two sprite steps.
        data = new Wo2KData(backgroundSprites, terrainSprites);
        home.UpdateLoadProgress(2);
        StartCoroutine(CR_ReadSoldierSprites());
    }

    private IEnumerator CR_ReadSoldierSprites()
    {
        yield return dummyDelay;
        spriteStore = GetComponent<SpriteStore>();
        // The next step, CR_ReadPrefabs, is handed to the SpriteStore rather than started here, so
        // the chain goes on through that component.
        spriteStore.Initialize(animationPrefixes, normalizedSoldierNames, home, CR_ReadPrefabs());
    }

    private IEnumerator CR_ReadPrefabs()
    {
        yield return dummyDelay;
        prefabManager = GetComponent<PrefabManager>();
        // Hands CR_EndLoadProgress over in the same way, so loading ends through the
        // PrefabManager.
        prefabManager.Initialize(home, CR_EndLoadProgress());
        initialized = true;
    }

    private IEnumerator CR_EndLoadProgress()
    {
        yield return dummyDelay;
        initialized = true;
        home.EndLoadProgress();
    }

    public static Font GetMainFont()
    {
        return _font;
    }

    public static void SetDeviceDPI(float dpi)
    {
        // Scales against a 96 dpi baseline. For example, a 192 dpi device gives 0.5.
        dpiFactor = 96f / dpi;
    }

    public static float GetDPIFactor()
    {
        return dpiFactor;
    }

    public static void SetCurrentViewArea(Vector2 v)
    {
        currentViewArea = v;
    }

    public static float GetHeight()
    {
        return currentViewArea.y;
    }

    public static float GetWidth()
    {
        return currentViewArea.x;
    }

    private static PlayerModel ReadPlayerData()
    {
        PlayerModel playerModel = new PlayerModel();
        // On a fresh install the keys are missing, so SetData receives an empty string and the
        // kill count starts at 0.
        playerModel.SetData(PlayerPrefs.GetString(ppkey_playerdata, string.Empty));
        playerModel.EnemyKillsCount = PlayerPrefs.GetInt(ppkey_enemykillscount, 0);
        return playerModel;
    }

    public static void SaveGame()
    {
        // Any exception while saving is swallowed, so callers such as ExitGame and LoadLevel go on
        // regardless.
        try
        {
            PlayerPrefs.SetString(ppkey_playerdata, playerModel.GetSaveData());
            PlayerPrefs.SetInt(ppkey_enemykillscount, Warof2Kings.playerModel.EnemyKillsCount);
            PlayerPrefs.Save();
        }
        catch (Exception) { }
    }

    public static void SaveUpgrades()
    {
        SaveGame();
    }

    public static bool ValidateLocationUnlocked(int id)
    {
        return id <= playerModel.HighestUnlockedLocationId;
    }

    public static bool IsOutpostLocation(int id)
    {
        return data.IsOutpostLocation(id);
    }

    public static void StartBattle(int id)
    {
        currentBattleId = id;
        playerModel.currentLocation = currentBattleId;
        LoadLevel("Battle");
    }



    public static bool EndBattleIsFirstTime()
    {
        // True only on the first win of a battle above the previous best. For example, winning
        // battle 7 with a best of 6 sets the best to 7, unlocks location 8 and returns true;
        // winning battle 7 again returns false and changes nothing.
        if (currentBattleId > playerModel.maximumWonBattleId)
        {
            playerModel.maximumWonBattleId = currentBattleId;
            playerModel.HighestUnlockedLocationId = currentBattleId + 1;
            // Raises the soldier unlock to the id of the battle's new soldier, or keeps the
            // current value when the battle grants none.
            playerModel.maximumUnlockedSoldierId = (GetCurrentBattleDataModel().GetNewSoldierModel() != null) ? GetCurrentBattleDataModel().GetNewSoldierModel().Id : playerModel.maximumUnlockedSoldierId;
            return true;
        }
        return false;
    }

    public static void PlayAgainCurrentBattle()
    {
        StartBattle(currentBattleId);
    }

    public static void GoToMap()
    {
        LoadLevel("Map");
    }

    private static void LoadLevel(string levelName)
    {
        try
        {
            // Progress is saved only when leaving the Battle scene. The scene is loaded whether or
            // not this check throws.
            if (SceneManager.GetActiveScene().name == "Battle")
            {
                SaveGame();
            }
        }
        catch (Exception)
        {
            SceneManager.LoadScene(levelName);
            return;
        }
        SceneManager.LoadScene(levelName);
    }

    public static bool IsNextLocationWesternRegion()
    {
        return data.GetBattleDataModel(playerModel.HighestUnlockedLocationId).GetRegionType() == Wo2KData.MapRegionType.WESTERN;
    }

    public static void ExitGame()
    {
        SaveGame();
        UnityEngine.Application.Quit();
    }

    //data interface ---------
    //battle
    public static BattleDataModel GetCurrentBattleDataModel()
    {
        return data.GetBattleDataModel(currentBattleId);
    }

    public static bool IsLastBattle()
    {
        return currentBattleId == 50;
    }

    //soldiers/demon
    public static string GetNormalizedSoldierName(int id)
    {
        // Maps ids 101 to 129 onto the 29 names; any other id is outside the array.
        return normalizedSoldierNames[id - 101];
    }

    public static bool IsSoldierUnlocked(int id)
    {
        return id <= playerModel.maximumUnlockedSoldierId;
    }

    public static Soldier CreateSoldier(int id)
    {
        return prefabManager.CreateSoldierInstance(id);
    }

    public static Soldier CreateDemon(int id)
    {
        // Demon ids are shifted down by 100 before the prefab lookup. For example, 201 becomes
        // 101.
        id -= 100;
        return prefabManager.CreateSoldierInstance(id);
    }

    public static SoldierModel GetSoldierData(int id)
    {
        return data.GetSoldierModel(id);
    }

    public static SoldierModel[] GetAllSoldierModels()
    {
        return data.GetAllSoldierModels();
    }

    public static SoldierModel GetDemonData(int id)
    {
        return data.GetDemonModel(id);
    }

    //spells
    public static Spell CreateSpell(int id)
    {
        return prefabManager.CreateSpellInstance(id);
    }

    public static SpellModel GetSpellModel(Wo2KData.SpellType type)
    {
        return data.GetSpellModel(type);
    }

    public static void CreateDieAnimation(Vector3 position)
    {
        prefabManager.CreateDieAnimationInstance().Show(position);
    }

    public static GoldCoin CreateGoldCoin()
    {
        return prefabManager.CreateGoldCoinInstance();
    }

    public static Dictionary<string, DalsadexSpriteAnimation> GetAnimations(int id, Sprite[] idle)
    {
        Dictionary<string, DalsadexSpriteAnimation> animations = new Dictionary<string, DalsadexSpriteAnimation>();

        // Ids above 200 are demons and use the odd-index prefixes.
        int startingIndex = id > 200 ? 1 : 0;

        animations.Add(animationPrefixes[startingIndex], new DalsadexSpriteAnimation(animationPrefixes[startingIndex], idle));
        // Stepping by 2 keeps to one side's prefixes after the idle entry. For example, id 105
        // gets si from the idle array, then sc, sag, sas, sp and shp from the SpriteStore, six
        // entries in all.
        for (int i = startingIndex + 2; i < animationPrefixes.Length; i += 2)
        {
            animations.Add(animationPrefixes[i], new DalsadexSpriteAnimation(animationPrefixes[i], spriteStore.GetSprites(id, animationPrefixes[i])));
        }

        return animations;
    }

    public static string GetStandardTriggerNameActionOnly(Soldier.Action action)
    {
        switch (action)
        {
            case Soldier.Action.Charge:
            // Any action that is not listed falls through to the Charge trigger.
            default:
                return Warof2Kings.CHARGE;
            case Soldier.Action.AttackGround:
                return ATTACK_GROUND;
            case Soldier.Action.AttackSky:
                return ATTACK_FLYING;
        }
    }

    public static Vector3 GetScaleVector(float scaleFactor)
    {
        return Vector3.one * scaleFactor;
    }
}
