// The scenes of War of 2 Kings, built in code: only the objects, components, field values and button wiring that
// the game's scripts look up, bind or need to be started.
using UnityEngine;

public static partial class Player
{
    /// <summary>
    /// Pairs each scene name with the method that builds its objects. Run loads "Logo" right after
    /// this.
    /// </summary>
    private static void RegisterScenes()
    {
        Engine.RegisterScene("Logo", Logo);
        Engine.RegisterScene("Home", Home);
        Engine.RegisterScene("Map", Map);
        Engine.RegisterScene("Battle", Battle);
    }

    /// <summary>
    /// Each scene makes its own camera, tagged "MainCamera" so that Unity's Camera.main finds it.
    /// The camera is placed at z = -10 and carries the scene's AudioListener.
    /// </summary>
    private static GameObject MainCamera(string name)
    {
        GameObject go = new GameObject(name) { tag = "MainCamera" };
        go.transform.position = new Vector3(0, 0, -10);
        go.AddComponent<Camera>();
        go.AddComponent<AudioListener>();
        return go;
    }

    /// <summary>
    /// Appends the callback to onClick, which is the list the player's "click" command executes.
    /// </summary>
    private static UIButton Button(GameObject go, EventDelegate.Callback onClick)
    {
        UIButton button = go.AddComponent<UIButton>();
        EventDelegate.Add(button.onClick, onClick);
        return button;
    }

    /// <summary>
    /// The label goes on a new child, not on the parent itself.
    /// </summary>
    private static UILabel Label(GameObject parent, string name, bool active = true)
    {
        return Child(parent, name, active).AddComponent<UILabel>();
    }

    /// <summary>
    /// Uses the shared atlas from BuildAssets. A null sprite name, as used for locations and
    /// dialogs, is omitted by the "show" command.
    /// </summary>
    private static UISprite UISprite(GameObject go, string spriteName)
    {
        UISprite sprite = go.AddComponent<UISprite>();
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>
    /// This is the first scene Run loads: a logo sprite driven by DalsadexLogo, plus a camera.
    /// </summary>
    private static void Logo()
    {
        GameObject logo = new GameObject("Dalsadex Logo");
        logo.AddComponent<SpriteRenderer>().sprite = Blank("dalsadex logo", 512, 512);
        logo.AddComponent<DalsadexLogo>();
        MainCamera("Main Camera");
    }

    /// <summary>
    /// The Home object, on the UI layer, links the loader's Warof2Kings, so BuildAssets must run
    /// first. Its inactive Update Warning holds two buttons wired to Home's own handlers.
    /// </summary>
    private static void Home()
    {
        GameObject homeObject = new GameObject("Home") { layer = UILayer };
        Home home = homeObject.AddComponent<Home>();
        home.uiRoot = homeObject.AddComponent<UIRoot>();
        home.warOf2Kings = loader.GetComponent<Warof2Kings>();
        GameObject loading = Child(homeObject, "Loading");
        home.loadingBackground = UISprite(loading, "loading bg");
        Label(loading, "Label");
        GameObject warning = Child(homeObject, "Update Warning", false);
        home.updateWarning = warning.AddComponent<UpdateWarning>();
        Button(Child(warning, "Play Store"), home.GUIE_GoToPlayStore);
        Button(Child(warning, "Close"), home.GUIE_CloseUpdateWarning);

        new GameObject("Firebase").AddComponent<Warof2KingsFirebase>();
        GameObject music = new GameObject("Background Music");
        // The AudioSource is added before BackgroundMusic, whose Awake finds it with GetComponent.
        music.AddComponent<AudioSource>().clip = Sound("background music");
        music.AddComponent<BackgroundMusic>();
        GameObject splash = new GameObject("Splash");
        splash.AddComponent<SpriteRenderer>().sprite = Blank("splash", 1280, 720);
        splash.AddComponent<HomeSplashscreen>();
        MainCamera("Main Camera");
        GameObject logObject = new GameObject("log");
        logObject.AddComponent<TextMesh>();
        logObject.AddComponent<log>();
    }

    private static void Map()
    {
        // The controller receives the map camera, the scroll view and the GUI manager as each one
        // is made.
        MapSceneController controller = new GameObject("Map Scene").AddComponent<MapSceneController>();
        controller.c = MainCamera("Map Camera").AddComponent<MapCamera>();

        GameObject scrollView = new GameObject("Map Scroll View") { layer = UILayer };
        controller.map = scrollView.AddComponent<MapScrollView>();
        GameObject map = Child(scrollView, "Map");
        UISprite(map, "map");
        // Fifty locations named "1" to "50". Each is a button that calls its own Location
        // component, and each sprite starts unnamed.
        for (int id = 1; id <= 50; id++)
        {
            GameObject location = Child(map, id.ToString());
            UISprite(location, null);
            Button(location, location.AddComponent<Location>().GUIE_LocationSelected);
        }

        GameObject gui = new GameObject("Map GUI") { layer = UILayer };
        // Assigned to the controller and also kept locally for the exit and loading dialogs below.
        MapGUIManager manager = controller.guiManager = gui.AddComponent<MapGUIManager>();
        gui.AddComponent<UIRoot>();

        GameObject goldButton = Child(gui, "Gold Button");
        goldButton.AddComponent<UIWidget>();
        Button(goldButton, goldButton.AddComponent<MapGoldButton>().GUIE_ShowUpgradesDialog);
        UISprite(Child(goldButton, "Gold Icon"), "gold icon");
        Label(goldButton, "Gold Value");

        GameObject upgrades = Child(gui, "Upgrades Dialog", false);
        MapUpgradesDialogView upgradesView = upgrades.AddComponent<MapUpgradesDialogView>();
        GameObject gold = Child(upgrades, "Gold");
        upgradesView.goldValueView = gold.AddComponent<MapUpgradesDialogGoldValueView>();
        Label(gold, "Value");
        // Order matters: item i gets attribute type i, so "King Health" is 0 and "Soldiers Damage
        // Boost" is 4.
        string[] attributes = { "King Health", "King Damage", "Power Charge Rate", "Spell Damage Boost", "Soldiers Damage Boost" };
        upgradesView.upgradeItemViewArray = new MapUpgradeItemView[attributes.Length];
        for (int i = 0; i < attributes.Length; i++)
        {
            GameObject item = Child(upgrades, attributes[i]);
            MapUpgradeItemView itemView = upgradesView.upgradeItemViewArray[i] = item.AddComponent<MapUpgradeItemView>();
            itemView.attributeType = (PlayerModel.AttributeType)i;
            Button(item, itemView.GUIE_UpgradeAttributeSelected);
            Label(item, "Value");
            // Each item has its own "Value" label and a "Gold/Value" label.
            Label(Child(item, "Gold"), "Value");
        }
        GameObject close = Child(upgrades, "Close");
        upgradesView.closeButtonView = close.AddComponent<MapUpgradesDialogCloseButtonView>();
        Button(close, upgradesView.closeButtonView.GUIE_Close);
        Label(close, "Value");

        // Starts inactive, like the upgrades dialog, and its Yes and No buttons call
        // MapExitGameView.
        GameObject exit = Child(gui, "Exit Dialog", false);
        exit.AddComponent<UIWidget>();
        MapExitGameView exitView = manager.exitGameView = exit.AddComponent<MapExitGameView>();
        Label(exit, "Message");
        Label(exit, "bg");
        GameObject yes = Child(exit, "Yes"), no = Child(exit, "No");
        Button(yes, exitView.GUIClick_Yes);
        Label(yes, "Label");
        Button(no, exitView.GUIClick_No);
        Label(no, "Label");

        GameObject story = Child(gui, "Story");
        Story storyView = story.AddComponent<Story>();
        // Story pages exist only for ids 1, 2, 3, 48 and 50. Each is inactive, named "Story N" and
        // shows sprite "story N".
        foreach (int id in new[] { 1, 2, 3, 48, 50 }) UISprite(Child(story, "Story " + id, false), "story " + id);
        Button(Child(story, "Close"), storyView.GUIE_Close);

        // The loading dialog that follows starts inactive and is handed to the manager.
        UISprite(Child(gui, "Pointer"), "pointer 2").gameObject.AddComponent<MapNextLocationPointer>();
        GameObject loading = Child(gui, "Loading Dialog", false);
        UISprite(loading, null);
        manager.mapLoadingDialogView = loading.AddComponent<MapLoadingDialogView>();
        // The "select" command can set this popup, as in "select VALUE Map GUI/Language".
        GameObject language = Child(gui, "Language");
        language.AddComponent<UIPopupList>();
        language.AddComponent<LanguageSelection>();
    }

    /// <summary>
    /// Builds the battle's controllers, camera, terrain and backgrounds, the two gates, the king,
    /// the touch area and the GUI, and fills the BattleSceneController's references as it goes.
    /// </summary>
    private static void Battle()
    {
        GameObject scene = new GameObject("Battle Scene");
        BattleSceneController controller = scene.AddComponent<BattleSceneController>();
        scene.AddComponent<BattleController>();

        GameObject camera = MainCamera("Main Camera");
        camera.AddComponent<Rigidbody2D>();
        controller.battleCamera = camera.AddComponent<BattleCamera>();

        GameObject field = new GameObject(Warof2Kings.BATTLE_FIELD);
        field.AddComponent<BoxCollider2D>();
        controller.battlefieldView = field.AddComponent<BattleFieldView>();
        // Five terrain renderers and five background renderers, which start without sprites.
        for (int i = 1; i <= 5; i++) Child(field, "Terrain " + i).AddComponent<SpriteRenderer>();
        GameObject background = new GameObject("Background");
        controller.backgroundView = background.AddComponent<BackgroundView>();
        for (int i = 1; i <= 5; i++) Child(background, "Background " + i).AddComponent<SpriteRenderer>();

        // The demon gate sits on the demons layer and the king gate on the soldiers layer. Their
        // front and back children are named differently, and only the king gate gets a world
        // health bar.
        controller.demonGate = Gate<DemonGate>(Warof2Kings.DEMON_GATE, DemonsLayer, "Front", "Back", "demon gate");
        controller.kingGate = Gate<KingGate>(Warof2Kings.KING_GATE, SoldiersLayer, "kg front", "kg back", "king gate");
        HealthBar(controller.kingGate.gameObject);

        // On the soldiers layer, the king collides only with the demon range and gold layers.
        GameObject kingObject = new GameObject(Warof2Kings.KING_NAME) { layer = SoldiersLayer };
        kingObject.AddComponent<SpriteRenderer>().sprite = Blank("king", 120, 120);
        kingObject.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
        kingObject.AddComponent<Rigidbody2D>();
        kingObject.AddComponent<AudioSource>();
        Animator animator = kingObject.AddComponent<Animator>();
        // Charge loops every 0.5 s with a step event at 0.25. Attack Ground plays once, applying
        // damage at 0.5 and ending at 1.
        animator.AddState("Charge", Clip(0.5f, true, "AE_ChargeStepTaken@0.25"));
        animator.AddState("Attack Ground", Clip(1f, false, "AE_ApplyDamage_King@0.5", "AE_AttackAnimationEnded@1"));
        animator.AddState("Idle", Clip(1f, true));
        animator.AddState("Die", Clip(1f, false, "AE_DieAnimationEnded_King@1"));
        King king = controller.king = kingObject.AddComponent<King>();
        king.type = Soldier.Type.KingOrGate;
        king.speed = 3f;
        king.walkSound = Sound("king walk");
        king.attackSound = Sound("king attack");
        king.dieSound = Sound("king die");
        // The range child takes the soldiers layer from the king.
        RangeChild(kingObject);

        // The UI layer has no colliding pair after SetLayers.
        GameObject touchArea = new GameObject("Touch Area") { layer = UILayer };
        touchArea.AddComponent<BoxCollider2D>();
        controller.touchArea = touchArea.AddComponent<TouchArea>();

        GameObject gui = new GameObject("Battle GUI") { layer = UILayer };
        BattleGUIView view = controller.battleGUIView = gui.AddComponent<BattleGUIView>();
        gui.AddComponent<UIRoot>();
        Child(gui, "Camera").AddComponent<Camera>();

        GameObject healthBars = Child(gui, "Health Bars");
        // The health bars sit 60 from the top anchor, and the soldier icons sit 70.
        healthBars.AddComponent<UIWidget>().topAnchor.absolute = 60;
        healthBars.AddComponent<BattleGUIHealthBarViewCollection>();
        // Both bars share one layout: a sprite, a Fill child with its own sprite, and a Value
        // label.
        foreach (string name in new[] { "King Health Bar", "Demon Health Bar" })
        {
            GameObject bar = Child(healthBars, name);
            UISprite(bar, "health bar");
            bar.AddComponent<BattleGUIHealthBarView>();
            UISprite(Child(bar, "Fill"), "health bar fill");
            Label(bar, "Value");
        }
        UISprite(Child(healthBars, "sigil"), null);

        GameObject soldierIcons = Child(gui, "Soldier Icons");
        soldierIcons.AddComponent<UIWidget>().topAnchor.absolute = 70;
        soldierIcons.AddComponent<BattleSoldierIconViewCollection>();
        // Five deploy buttons named "1" to "5", each calling its own BattleSoldierIconView.
        for (int i = 1; i <= 5; i++)
        {
            GameObject icon = Child(soldierIcons, i.ToString());
            UISprite(icon, null);
            Button(icon, icon.AddComponent<BattleSoldierIconView>().DeploySoldier);
            Label(icon, "Power Required Label");
        }

        GameObject spellIcons = Child(gui, "Spell Icons");
        spellIcons.AddComponent<UIWidget>();
        spellIcons.AddComponent<BattleSpellIconViewCollection>();
        // Order matters: icon i gets spell type i + 1, so Fireball is 1 and Death Trample is 6.
        // These are the same ids that SpellPrefab gives the spell prefabs.
        string[] spells = { "Fireball", "Freeze", "Flames", "Lion Trample", "Poison Cloud", "Death Trample" };
        for (int i = 0; i < spells.Length; i++)
        {
            GameObject icon = Child(spellIcons, spells[i]);
            UISprite(icon, spells[i] + " Spell Icon Normal");
            BattleSpellIconView iconView = icon.AddComponent<BattleSpellIconView>();
            iconView.type = (Wo2KData.SpellType)(i + 1);
            Button(icon, iconView.GUIE_InvokeSpell);
            UISprite(Child(icon, "Charging"), spells[i] + " Spell Icon Disabled");
        }

        // Power and Gold share one layout. The icon sprite is the lower-cased name plus " icon",
        // as in "gold icon".
        foreach (string name in new[] { "Power", "Gold" })
        {
            GameObject counter = Child(gui, name);
            counter.AddComponent<UIWidget>();
            UISprite(Child(counter, "Icon"), name.ToLower() + " icon");
            Label(counter, "Label");
        }
        // Transform.Find looks up direct children by name, so these names must match the ones used
        // in the loop.
        gui.transform.Find("Power").gameObject.AddComponent<BattleGUIPowerView>();
        gui.transform.Find("Gold").gameObject.AddComponent<BattleGUIGoldView>();
        GameObject help = Child(gui, "Help");
        Button(help, help.AddComponent<BattleHelpButton>().GUIE_HelpButtonPressed);

        // The end-of-battle dialog starts inactive, as do its Play Again, Map and New Soldier
        // children and the hint label.
        GameObject dialog = Child(gui, "Dialog", false);
        UISprite(dialog, null);
        BattleDialogBoxView dialogView = dialog.AddComponent<BattleDialogBoxView>();
        UISprite(Child(dialog, "Crown"), "crown").gameObject.AddComponent<AudioSource>();
        UISprite(Child(dialog, "Skull"), "skull").gameObject.AddComponent<AudioSource>();
        UISprite(Child(dialog, "Gold"), "gold icon");
        Label(dialog, "Gold Value").gameObject.AddComponent<AudioSource>();
        Button(Child(dialog, "Play Again", false), dialogView.GUIButtonClick_PlayAgain);
        Button(Child(dialog, "Map", false), dialogView.GUIButtonClick_GoToMap);
        GameObject newSoldier = Child(dialog, "New Soldier", false);
        UISprite(newSoldier, null);
        newSoldier.AddComponent<TweenScale>();
        newSoldier.AddComponent<AudioSource>();
        Label(newSoldier, "Name");
        Label(dialog, "hint", false).text = "Upgrade your King on the map and deploy soldiers as soon as you have the power.";

        GameObject exit = Child(gui, "Exit Dialog", false);
        exit.AddComponent<UIWidget>();
        ExitGameView exitView = exit.AddComponent<ExitGameView>();
        Label(exit, "Message");
        Button(Child(exit, "Yes"), exitView.GUIClick_Yes);
        Button(Child(exit, "No"), exitView.GUIClick_No);

        // Four inactive parts fill the guide's parts array in order, and the Close, Previous and
        // Next buttons also start inactive.
        GameObject guide = Child(gui, "Guide", false);
        guide.AddComponent<UIWidget>().width = 1000;
        BattleGuide guideView = guide.AddComponent<BattleGuide>();
        guideView.parts = new GameObject[4];
        for (int i = 0; i < guideView.parts.Length; i++) guideView.parts[i] = Child(guide, "Part " + (i + 1), false);
        Button(Child(guide, "Close", false), guideView.GUIE_Close);
        Button(Child(guide, "Previous", false), guideView.GUIE_Previous);
        Button(Child(guide, "Next", false), guideView.GUIE_Next);
        UISprite(Child(guide, "left handle"), "left handle");
        UISprite(Child(guide, "right handle"), "right handle");

        Child(gui, "Troop Size Warning").AddComponent<TroopSizeWarning>();
    }

    /// <summary>
    /// The gate gets type KingOrGate and five front and five back sprites numbered 0 to 4, such as
    /// "king gate front (0)". The front and back children start on index 0.
    /// </summary>
    private static T Gate<T>(string name, int layer, string front, string back, string spriteName) where T : Gate
    {
        GameObject go = new GameObject(name) { layer = layer };
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<AudioSource>();
        T gate = go.AddComponent<T>();
        gate.type = Soldier.Type.KingOrGate;
        gate.frontSprites = new Sprite[5];
        gate.backSprites = new Sprite[5];
        for (int i = 0; i < 5; i++)
        {
            gate.frontSprites[i] = Blank(spriteName + " front (" + i + ")", 256, 256);
            gate.backSprites[i] = Blank(spriteName + " back (" + i + ")", 256, 256);
        }
        Child(go, front).AddComponent<SpriteRenderer>().sprite = gate.frontSprites[0];
        Child(go, back).AddComponent<SpriteRenderer>().sprite = gate.backSprites[0];
        gate.hitSound = Sound(spriteName + " hit");
        gate.dieSound = Sound(spriteName + " die");
        return gate;
    }
}
