// The project data that Unity's editor would hold for War of 2 Kings, built in code: layers and their collisions,
// blank placeholder sprites and atlas entries, the loader prefab, and the prefabs and sprite sheets under Resources.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Player
{
    /// <summary>
    /// Layer indices. The names in layerNames go to consecutive layers from SoldiersLayer, so these
    /// values must match that order: 8 Soldiers, 9 Demons, 10 Soldier Range, 11 Demon Range, 14
    /// Spells (8 + 6) and 15 Gold (8 + 7).
    /// </summary>
    private const int DefaultLayer = 0, UILayer = 5, SoldiersLayer = 8, DemonsLayer = 9, SoldierRangeLayer = 10, DemonRangeLayer = 11, SpellsLayer = 14, GoldLayer = 15;
    private static readonly string[] layerNames = { "Soldiers", "Demons", "Soldier Range", "Demon Range", "Soldier Projectile", "Demon Projectile", "Spells", "Gold" };
    /// <summary>
    /// Display names indexed by soldier id minus 101, so the 29 entries cover ids 101 to 129: 101
    /// is "Ninja", 118 is "Dragon" and 129 is "Demon Lord".
    /// </summary>
    private static readonly string[] soldierNames = { "Ninja", "Naga", "Assassin", "Knight", "Genie", "Battle Tiger", "Master", "Samurai", "Vanara", "Roc", "Witch", "Werewolf", "Vizier", "Sumo", "Prince", "War Elephant", "Musketeer", "Dragon", "Lord", "Sultan", "Shogun", "Yakshini", "Samrat", "Bloodsucker", "Troll", "Death Knight", "Shaman", "Dark Dragon", "Demon Lord" };
    /// <summary>
    /// These ids get projectile frames, a projectile child and anchors, and both their type and
    /// attack type are Ranged.
    /// </summary>
    private static readonly int[] rangedSoldiers = { 102, 107, 111, 113, 117, 121, 127 };
    /// <summary>
    /// These ids move at speed 2 instead of 1.5 and get the Flying type; none of them is also in
    /// rangedSoldiers.
    /// </summary>
    private static readonly int[] flyingSoldiers = { 105, 110, 118, 124, 128 };
    /// <summary>
    /// Each kept prefix yields four frames. The four prefixes ending in "p" (sp, dp, shp, dhp) are
    /// built only for ranged soldiers.
    /// </summary>
    private static readonly string[] framePrefixes = { "si", "di", "sc", "dc", "sag", "dag", "sas", "das", "sp", "dp", "shp", "dhp" };

    /// <summary>
    /// Set by BuildAssets and read by the UISprite helper in the scenes, so assets must be built
    /// before any scene is.
    /// </summary>
    private static UIAtlas atlas;
    /// <summary>
    /// The Home scene reads this prefab's Warof2Kings component.
    /// </summary>
    private static GameObject loader;

    /// <summary>
    /// Names the layers, turns off collisions for every pair of the 32 layers, including each layer
    /// with itself, and then re-enables five pairs. Re-enabling first would have the loops undo it.
    /// </summary>
    private static void SetLayers()
    {
        Engine.NameLayer(DefaultLayer, "Default");
        Engine.NameLayer(UILayer, "UI");
        for (int i = 0; i < layerNames.Length; i++) Engine.NameLayer(SoldiersLayer + i, layerNames[i]);
        for (int a = 0; a < 32; a++)
            for (int b = 0; b < 32; b++) Physics2D.IgnoreLayerCollision(a, b, true);
        // These are the only colliding pairs: soldier range with demons, demon range with
        // soldiers, spells with demons and with the default layer, and gold with soldiers.
        Physics2D.IgnoreLayerCollision(SoldierRangeLayer, DemonsLayer, false);
        Physics2D.IgnoreLayerCollision(DemonRangeLayer, SoldiersLayer, false);
        Physics2D.IgnoreLayerCollision(SpellsLayer, DemonsLayer, false);
        Physics2D.IgnoreLayerCollision(SpellsLayer, DefaultLayer, false);
        Physics2D.IgnoreLayerCollision(GoldLayer, SoldiersLayer, false);
    }

    /// <summary>
    /// Builds the atlas and the loader prefab first. It then builds 29 soldiers, the demon king,
    /// six spells, the ghost and the coin, and stores each of these under a path in Resources.
    /// </summary>
    private static void BuildAssets()
    {
        GameObject atlasObject = Engine.Prefab(new GameObject("Atlas"));
        atlas = atlasObject.AddComponent<UIAtlas>();
        AtlasEntry("map", 2560, 720);
        AtlasEntry("left handle", 40, 300);
        // The bound is inclusive, which gives 51 entries, "location icon unlocked (0)" to "(50)".
        for (int i = 0; i <= 50; i++) AtlasEntry("location icon unlocked (" + i + ")", 64, 64);

        loader = Engine.Prefab(new GameObject("Warof2Kings"));
        Warof2Kings game = loader.AddComponent<Warof2Kings>();
        game.asianBackground = Blank("asian background", 1024, 512);
        game.indianBackground = Blank("indian background", 1024, 512);
        game.arabBackground = Blank("arab background", 1024, 512);
        game.westernBackground = Blank("western background", 1024, 512);
        game.demonBackground = Blank("demon background", 1024, 512);
        game.asianTerrain = Blank("asian terrain", 1024, 256);
        game.indianTerrain = Blank("indian terrain", 1024, 256);
        game.arabTerrain = Blank("arab terrain", 1024, 256);
        game.westernTerrain = Blank("western terrain", 1024, 256);
        game.demonTerrain = Blank("demon terrain", 1024, 256);
        // These are bit masks, not indices: 1 << 8 is 256 and 1 << 9 is 512.
        game.soldiersAndKingLayer = 1 << SoldiersLayer;
        game.demonsLayer = 1 << DemonsLayer;
        game.font = new Font { name = "main font" };
        SoundManager sounds = loader.AddComponent<SoundManager>();
        sounds.buttonClick = Sound("button click");
        sounds.upgrade = Sound("upgrade");
        sounds.tutorial = Sound("tutorial");
        sounds.storyClick = Sound("story click");
        sounds.locationSelected = Sound("location selected");
        sounds.deploySoldier = Sound("deploy soldier");
        loader.AddComponent<SpriteStore>();
        loader.AddComponent<PrefabManager>();
        loader.AddComponent<AudioSource>();

        // Each id takes its name from soldierNames[id - 101]. For example, 116 gives index 15,
        // "War Elephant".
        for (int id = 101; id <= 129; id++) SoldierPrefab(id, soldierNames[id - 101]);
        DemonKingPrefab();
        // SpellPrefab returns the component, so the fireball alone can also get the demons mask,
        // 512. The bool argument is hasInvoke.
        SpellPrefab<FireBallSpell>(1, "Fireball", false).demonLayerMask = 1 << DemonsLayer;
        SpellPrefab<FreezeSpell>(2, "Freeze", true);
        SpellPrefab<FlamesSpell>(3, "Flames", true);
        SpellPrefab<LionTrampleSpell>(4, "Lion Trample", false);
        SpellPrefab<PoisonCloudSpell>(5, "Poison Cloud", true);
        SpellPrefab<DeathTrampleSpell>(6, "Death Trample", false);

        GameObject ghost = new GameObject("Ghost");
        ghost.AddComponent<SpriteRenderer>().sprite = Blank("ghost", 50, 50);
        ghost.AddComponent<DieAnimation>();
        Resources.Add("Miscellaneous/Ghost", ghost);

        // The coin sits on the gold layer, which after SetLayers collides only with the soldiers
        // layer.
        GameObject coin = new GameObject("Gold Coin") { layer = GoldLayer };
        coin.AddComponent<SpriteRenderer>().sprite = Blank("gold coin", 20, 20);
        coin.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        coin.AddComponent<AudioSource>().clip = Sound("gold coin");
        coin.AddComponent<GoldCoin>();
        Resources.Add("Miscellaneous/Gold Coin", coin);
    }

    /// <summary>
    /// Appends without checking names, so a repeated name adds a second entry.
    /// </summary>
    private static void AtlasEntry(string name, int width, int height)
    {
        atlas.spriteList.Add(new UISpriteData { name = name, width = width, height = height });
    }

    private static Sprite Blank(string name, float width, float height) { return new Sprite(name, width, height); }
    private static AudioClip Sound(string name) { return new AudioClip { name = name }; }

    private static AnimationClip Clip(float length, bool loop, params string[] eventsAtTimes)
    {
        // each event is "FunctionName@time"
        return new AnimationClip
        {
            length = length,
            loop = loop,
            events = eventsAtTimes.Select(e => new AnimationEvent { functionName = e.Split('@')[0], time = float.Parse(e.Split('@')[1], System.Globalization.CultureInfo.InvariantCulture) }).ToArray()
        };
    }

    /// <summary>
    /// The child copies the parent's layer only when it is created, so a parent's layer must be set
    /// before its children are made.
    /// </summary>
    private static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject child = new GameObject(name) { layer = parent.layer };
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }

    /// <summary>
    /// The "Fill" grandchild starts with the soldier fill sprite. The demon fill is only stored on
    /// the SoldierHealthBar.
    /// </summary>
    private static void HealthBar(GameObject parent)
    {
        GameObject bar = Child(parent, "Health Bar");
        bar.AddComponent<SpriteRenderer>().sprite = Blank("health bar", 100, 10);
        SoldierHealthBar healthBar = bar.AddComponent<SoldierHealthBar>();
        healthBar.soldierFillSprite = Blank("soldier health fill", 100, 10);
        healthBar.demonFillSprite = Blank("demon health fill", 100, 10);
        Child(bar, "Fill").AddComponent<SpriteRenderer>().sprite = healthBar.soldierFillSprite;
    }

    /// <summary>
    /// The collider starts disabled. The child inherits the parent's layer, which is the soldiers
    /// layer on the king and the default layer on soldier prefabs.
    /// </summary>
    private static void RangeChild(GameObject parent)
    {
        GameObject range = Child(parent, "Range");
        range.AddComponent<BoxCollider2D>().enabled = false;
        range.AddComponent<Range>();
    }

    /// <summary>
    /// Stores each frame under "Soldiers/Spritesheets/&lt;sheet&gt;/&lt;frame&gt;" and then stores
    /// the prefab. A melee or flying soldier gets 8 prefixes × 4 = 32 frames; a ranged one gets 12
    /// × 4 = 48.
    /// </summary>
    private static void SoldierPrefab(int id, string displayName)
    {
        string sheetName = Warof2Kings.GetNormalizedSoldierName(id);
        bool ranged = rangedSoldiers.Contains(id), flying = flyingSoldiers.Contains(id);
        Dictionary<string, Sprite[]> frames = new Dictionary<string, Sprite[]>();
        foreach (string prefix in framePrefixes)
        {
            if (!ranged && prefix.EndsWith("p")) continue; // projectile frames
            // Frames are named "<prefix> (1)" to "(4)" and sit at indices 0 to 3.
            frames[prefix] = Enumerable.Range(1, 4).Select(i => Blank(prefix + " (" + i + ")", 100, 100)).ToArray();
            foreach (Sprite frame in frames[prefix]) Resources.Add("Soldiers/Spritesheets/" + sheetName + "/" + frame.name, frame);
        }

        GameObject root = new GameObject(displayName);
        root.AddComponent<Rigidbody2D>();
        root.AddComponent<AudioSource>().clip = Sound(sheetName + " attack");
        root.AddComponent<SpriteRenderer>().sprite = Blank("shadow", 100, 20);
        Soldier soldier = root.AddComponent<Soldier>();
        soldier.soldierId = id;
        // Ranged is checked before flying, so a soldier in both lists would be Ranged but still
        // take the flying speed.
        soldier.type = ranged ? Soldier.Type.Ranged : flying ? Soldier.Type.Flying : Soldier.Type.Melee;
        // Id 116 is the only non-ranged soldier with the PsuedoRanged attack type.
        soldier.attackType = ranged ? Soldier.AttackType.Ranged : id == 116 ? Soldier.AttackType.PsuedoRanged : Soldier.AttackType.Melee;
        soldier.speed = flying ? 2f : 1.5f;

        GameObject sprite = Child(root, "Sprite");
        sprite.transform.localPosition = new Vector3(0, 0.5f, 0);
        sprite.AddComponent<SpriteRenderer>().sprite = frames["si"][0];
        sprite.AddComponent<BoxCollider2D>();
        sprite.AddComponent<SoldierAnimationEventsHandler>();
        RangeChild(root);
        HealthBar(root);

        DalsadexSpriteAnimator animator = root.AddComponent<DalsadexSpriteAnimator>();
        // These are indices into the four-frame arrays: 3 is the last frame and 2 is the third.
        animator.applyDamageIndex = 3;
        animator.shootProjectileIndex = 3;
        animator.applyDamageProjectileIndex = 2;
        animator.soldier_idle = frames["si"];
        animator.demon_idle = frames["di"];

        if (ranged)
        {
            // This inactive child uses "sp (1)", which exists only because ranged soldiers keep
            // the "p" prefixes.
            GameObject projectile = Child(root, "Projectile", false);
            projectile.AddComponent<SpriteRenderer>().sprite = frames["sp"][0];
            projectile.AddComponent<AudioSource>().clip = Sound(sheetName + " hit");
            projectile.AddComponent<Projectile>();
            Child(root, Warof2Kings.PROJECTILE_ANCHOR_GROUND).transform.localPosition = new Vector3(0.5f, 0.5f, 0);
            Child(root, Warof2Kings.PROJECTILE_ANCHOR_FLYING).transform.localPosition = new Vector3(0.5f, 0.9f, 0);
        }
        // The prefab path uses the display name, as in "Soldiers/Prefabs/Ninja", while the frames
        // use the normalized sheet name.
        Resources.Add("Soldiers/Prefabs/" + displayName, root);
    }

    /// <summary>
    /// Uses id 130, one past the last soldier id. Both attack states loop for one second with the
    /// damage event at 0.5, and the non-looping Die state fires its event at the 1-second end.
    /// </summary>
    private static void DemonKingPrefab()
    {
        GameObject root = new GameObject(Warof2Kings.DEMON_KING);
        root.AddComponent<SpriteRenderer>().sprite = Blank("demon king", 200, 200);
        root.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        root.AddComponent<Rigidbody2D>();
        root.AddComponent<AudioSource>();
        Animator animator = root.AddComponent<Animator>();
        animator.AddState("Charge", Clip(1f, true));
        animator.AddState("Attack Ground", Clip(1f, true, "AE_ApplyDamage_DemonKing@0.5"));
        animator.AddState("Attack Flying", Clip(1f, true, "AE_ApplyDamage_DemonKing@0.5"));
        animator.AddState("Die", Clip(1f, false, "AE_DieAnimationEnded_DemonKing@1"));
        DemonKing demonKing = root.AddComponent<DemonKing>();
        demonKing.soldierId = 130;
        demonKing.speed = 1f;
        demonKing.dieSound = Sound("demon king die");
        RangeChild(root);
        HealthBar(root);
        Resources.Add("Soldiers/Prefabs/" + Warof2Kings.DEMON_KING, root);
    }

    /// <summary>
    /// The spell sits on the spells layer, which collides with demons and the default layer. The
    /// sprite name is lower-cased ("fireball spell"), while the sound and path keep the given case
    /// ("Fireball invoke", "Spells/Fireball"). The invoke and die clips fire their event at their
    /// 0.5-second end.
    /// </summary>
    private static T SpellPrefab<T>(int id, string name, bool hasInvoke) where T : Spell
    {
        GameObject go = new GameObject(name) { layer = SpellsLayer };
        Sprite sprite = Blank(name.ToLower() + " spell", 100, 100);
        go.AddComponent<SpriteRenderer>().sprite = sprite;
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<AudioSource>();
        Animator animator = go.AddComponent<Animator>();
        animator.AddState(Warof2Kings.SPELL_TRIGGER_INVOKE, Clip(0.5f, false, "InvokeEnded_AnimationEvent@0.5"));
        animator.AddState(Warof2Kings.SPELL_TRIGGER_CHARGE, Clip(1f, true));
        animator.AddState(Warof2Kings.SPELL_TRIGGER_DIE, Clip(0.5f, false, "SpellDied_AnimationEvent@0.5"));
        T spell = go.AddComponent<T>();
        spell.id = id;
        spell.hasInvoke = hasInvoke;
        spell.mainSprite = sprite;
        spell.invokeSound = Sound(name + " invoke");
        Resources.Add("Spells/" + name, go);
        return spell;
    }
}
