/*
 * Builds the level scene from code between EngineHost.BeginLoad and EndLoad. Engine settings,
 * screen size, layer names and the random seed come first. Then it adds the main and GUI cameras,
 * the input, frame rate and audio objects, the shared Commons data with its prefabs and level
 * tables, the Game, the landscape, seven bases, two AI players, and last the menu pages that use
 * the GUI camera made earlier. Small helpers create named objects, parented or not, at a local
 * position, and attach blank sprites, text, materials and buttons to them.
 */
using UnityEngine;

/// <summary>
/// The host's part: builds the level scene in code, as the engine would load it from the scene's
/// data, with blank placeholder art.
/// </summary>
public static class LevelBuilder
{
    /// <summary>
    /// The GUI camera and the menu root both sit at this point, well away from the level around the
    /// origin.
    /// </summary>
    static readonly Vector3 GUIOrigin = new Vector3(5000, 0, 0);
    /// <summary>
    /// Looked up once, when the class is first used, and shared by every material Mat makes.
    /// </summary>
    static readonly Shader shader = Shader.Find("Diffuse");
    /// <summary>
    /// RaceMats and _BannerColors list these five colours in this order, and RankBanner indexes
    /// _BannerColors by (int)race.
    /// </summary>
    static readonly Color grey = new Color(0.5f, 0.5f, 0.5f), red = new Color(1, 0, 0), blue = new Color(0, 0, 1), green = new Color(0, 1, 0), black = new Color(0, 0, 0);

    public static void Build()
    {
        EngineHost.Clear();
        Application.isPlaying = true;
        Application.loadedLevelName = "Level1";
        SaveGame.MainMenuStartStatus = eMainMenuStatus.undefined;
        // A fixed 800 by 480 screen, so the pointer positions Commands takes and the screen
        // positions it prints share one pixel space.
        Screen.width = 800;
        Screen.height = 480;
        // Layers 8 and 9 are named before any of the level's objects is created.
        LayerMask.names[8] = "UnitRed";
        LayerMask.names[9] = "UnitBlue";
        // A fixed seed, so runs fed the same commands make the same random draws.
        UnityEngine.Random.seed = 7;
        // Input starts released with no key pressed, since Commands only sets these fields when a
        // command asks for it.
        Input.mouseHeld = false;
        Input.keyPressed = KeyCode.None;

        EngineHost.BeginLoad();

        // The camera sits 24 up and 16 back, looking at the origin. Its position also becomes the
        // CameraControl offset Delta.
        GameObject cam = Obj("Main Camera", null, new Vector3(0, 24, -16));
        cam.tag = "MainCamera";
        cam.transform.LookAt(Vector3.zero);
        cam.AddComponent<Camera>();
        CameraControl control = cam.AddComponent<CameraControl>();
        control.Delta = cam.transform.position;
        // A size of 30 by 24 centred on zero spans x from -15 to 15 and z from -12 to 12, and the
        // y size of 0 makes it flat.
        control._MinMax = new Bounds(Vector3.zero, new Vector3(30, 0, 24));

        Camera gui_camera = Obj("GUI Camera", null, GUIOrigin).AddComponent<Camera>();

        Obj("DaInput", null, Vector3.zero).AddComponent<DaInput>();
        Obj("FrameRateManager", null, Vector3.zero).AddComponent<FrameRateManager>();

        GameObject sfx = Obj("Sfx", null, Vector3.zero);
        sfx.AddComponent<AudioSource>();
        Sfx s = sfx.AddComponent<Sfx>();
        // Every sound field gets the same blank clip, so none is left null.
        s._UpgradeFight = s._Attack = s._MeleeCombat = s._ArrowCombat = s._FootSteeps = new AudioClip();
        s._MenuOpen = s._MenuClose = s._Button = s._TargetShow = s._YouLoose = s._Victory = new AudioClip();
        GameObject music = Obj("MusicManager", null, Vector3.zero);
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManager>();

        BuildCommons();

        // The player is Red, and the AI objects below take Blue and Green.
        Game game = Obj("Game", null, Vector3.zero).AddComponent<Game>();
        game.PlayerRace = eRace.Red;
        game.LevelID = 1;
        Obj("GameGUI", null, Vector3.zero).AddComponent<GameGUI>().GUICamera = gui_camera;
        GameObject path = Obj("MovePath", null, Vector3.zero);
        // MovePath draws with a LineRenderer on its own object.
        path.AddComponent<MovePath>()._Line = path.AddComponent<LineRenderer>();

        BuildLandscape();

        // Each base gets a type, a race, a name, a ground position and its starting troops. The
        // three race factories start with 20 in the corners, the race None bases with 8 to 12, and
        // the tower sits at the origin.
        Base(eBaseType.Factory, eRace.Red, "RedFactory", new Vector3(-14, 0, -8), 20);
        Base(eBaseType.Factory, eRace.Blue, "BlueFactory", new Vector3(14, 0, 10), 20);
        Base(eBaseType.Factory, eRace.Green, "GreenFactory", new Vector3(14, 0, -10), 20);
        Base(eBaseType.Factory, eRace.None, "Factory1", new Vector3(-2, 0, -12), 8);
        Base(eBaseType.Factory, eRace.None, "Factory2", new Vector3(-12, 0, 8), 8);
        Base(eBaseType.Tower, eRace.None, "Tower", new Vector3(0, 0, 0), 10);
        Base(eBaseType.Lab, eRace.None, "Lab", new Vector3(2, 0, 12), 12);

        Obj("AI Blue", null, Vector3.zero).AddComponent<AI>()._Race = eRace.Blue;
        Obj("AI Green", null, Vector3.zero).AddComponent<AI>()._Race = eRace.Green;

        // The menus are built last before EndLoad and get the GUI camera made above.
        BuildMenus(gui_camera);

        EngineHost.EndLoad();
    }

    /// <summary>
    /// With no parent the local position is the world position.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, Vector3 local)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
            g.transform.parent = parent.transform;
        g.transform.localPosition = local;
        return g;
    }

    static Material Mat(Color color)
    {
        // Each call makes a new Material, so changing one object's colour leaves the others alone.
        return new Material(shader) { color = color };
    }

    static Material[] RaceMats()
    {
        // Five materials in race colour order. A new set is made for each building type.
        return new[] { Mat(grey), Mat(red), Mat(blue), Mat(green), Mat(black) };
    }

    static SpriteRenderer Sprite(GameObject g, Color color)
    {
        SpriteRenderer s = g.AddComponent<SpriteRenderer>();
        // Gives each object its own blank sprite, named after the object.
        s.sprite = new Sprite { name = g.name };
        s.color = color;
        return s;
    }

    static TextMesh Text(GameObject g)
    {
        // The text gets a MeshRenderer with its own white material before the TextMesh is added.
        g.AddComponent<MeshRenderer>().material = Mat(Color.white);
        return g.AddComponent<TextMesh>();
    }

    static GUIVisualElement Element(GameObject g, Color color)
    {
        Sprite(g, color);
        return g.AddComponent<GUIVisualElement>();
    }

    static ClickButton Button(GameObject g, eButtonID id, float radius)
    {
        // Reuses a sprite already on the object, such as one that Element added, as the button
        // body. Otherwise it adds a white one.
        SpriteRenderer body = g.GetComponent<SpriteRenderer>() ?? Sprite(g, Color.white);
        // The radius follows the button's scale: 0.6 to 0.8 for page buttons and 0.05 for the
        // upgrade button.
        g.AddComponent<SphereCollider>().radius = radius;
        ClickButton b = g.AddComponent<ClickButton>();
        b.ButtonID = id;
        b.Body = body;
        b._Pushed = new Sprite { name = "pushed" };
        b._Disabled = new Sprite { name = "disabled" };
        return b;
    }

    static UnitLevel Level(int price, int max, float grow)
    {
        // MaxTroopsNext is always max + 10, so Level(10, 20, 2f) has price 10, 20 troops, 30 next
        // and a grow time of 2.
        return new UnitLevel { UpgradePrice = price, MaxTroops = max, MaxTroopsNext = max + 10, GrowTime = grow };
    }

    static void BuildCommons()
    {
        GameObject foot = Obj("Foot Particles", null, Vector3.zero);
        foot.AddComponent<ParticleSystem>();

        Commons c = Obj("#Commons", null, Vector3.zero).AddComponent<Commons>();
        c.MaxLevel = 3;
        // Four entries per building type, for MaxLevel 3, each ending with price 0. Factory grow
        // times fall from 2 to 1, while towers and labs grow 0.
        c.FactoryLevels = new[] { Level(10, 20, 2f), Level(20, 30, 1.6f), Level(30, 40, 1.2f), Level(0, 50, 1f) };
        c.TowerLevels = new[] { Level(10, 15, 0f), Level(15, 20, 0f), Level(20, 25, 0f), Level(0, 30, 0f) };
        c.LabLevels = new[] { Level(12, 15, 0f), Level(18, 20, 0f), Level(24, 25, 0f), Level(0, 30, 0f) };

        GameObject selector = EngineHost.Prefab("Selector");
        selector.AddComponent<Animator>();
        BaseSelector bs = selector.AddComponent<BaseSelector>();
        bs._RootElement = Element(selector, Color.white);
        bs._Alpha = 1f;
        c.SelectionPrefab = selector;
        c.TargetPrefab = EngineHost.Prefab("Target");
        Sprite(c.TargetPrefab, Color.white);

        // Five slots indexed by race, of which only 1 to 3 are filled, so slots 0 and 4 stay null
        // in both arrays.
        c.UnitPrefabs = new GameObject[5];
        c._ArrowPrefabs = new GameObject[5];
        for (int race = 1; race <= 3; race++)
        {
            c.UnitPrefabs[race] = UnitPrefab((eRace)race);
            GameObject arrow = EngineHost.Prefab("Arrow " + (eRace)race);
            // The arrow's height curve starts at 0, peaks at 0.3 half way and ends at 0.
            arrow.AddComponent<Arrow>()._FlyHeight = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.3f), new Keyframe(1, 0));
            c._ArrowPrefabs[race] = arrow;
        }

        c._BannerColors = new[] { grey, red, blue, green, black };
        // Each of these has four values rising with level, so a level 3 tower defends at 3.5 and
        // shoots at speed 3.
        c._FactoryDefenseRatio = new[] { 1f, 1.5f, 2f, 2.5f };
        c._TowerDefenseRatio = new[] { 2f, 2.5f, 3f, 3.5f };
        c._LabDefenseRatio = new[] { 1.5f, 2f, 2.5f, 3f };
        c._TowerShootSpeed = new[] { 1f, 1.5f, 2f, 3f };
        c._FactoryMaterials = RaceMats();
        c._TowerMaterials = RaceMats();
        c._LabMaterials = RaceMats();
        c._SoliderFootParticles = foot.GetComponent<ParticleSystem>();
        c._BaseUpgradeFx = EngineHost.Prefab("Upgrade Fx");
        c._FightFx = EngineHost.Prefab("Fight Fx");
        c._ArrowHit = EngineHost.Prefab("Arrow Hit");
        c.NormalButtonTextColor = Color.white;
        c.PushedButtonTextColor = new Color(1, 0.8f, 0);
        c.AlertButtonTextColor = red;
    }

    static GameObject UnitPrefab(eRace race)
    {
        GameObject u = EngineHost.Prefab("Unit " + race);
        // Every unit prefab's agent moves at speed 4.
        u.AddComponent<NavMeshAgent>().speed = 4f;
        Unit unit = u.AddComponent<Unit>();
        UnitFx fx = u.AddComponent<UnitFx>();
        fx._FootL = Obj("FootL", u, new Vector3(-0.2f, 0, 0)).transform;
        fx._FootR = Obj("FootR", u, new Vector3(0.2f, 0, 0)).transform;
        // The pivot sits 2 above the unit, and the shield and the troop number are its children,
        // so moving the pivot carries both.
        GameObject pivot = Obj("ShieldPivot", u, new Vector3(0, 2, 0));
        GameObject shield = Obj("Shield", pivot, Vector3.zero);
        pivot.AddComponent<TroopsShield>()._Shield = Sprite(shield, Color.white);
        unit._ShieldPivot = pivot.transform;
        unit._Shield = shield.transform;
        unit._TroopsNoText = Text(Obj("TroopsNo", shield, Vector3.zero));
        return u;
    }

    static void BuildLandscape()
    {
        GameObject g = Obj("Landscape", null, Vector3.zero);
        HommLandscape land = g.AddComponent<HommLandscape>();
        // 20 by 16 tiles of size 2 cover 40 by 32 units. The brush grid has one more point each
        // way, 21 by 17 = 357, indexed y * 21 + x.
        land._SizeX = 20;
        land._SizeY = 16;
        land._TileSize = 2f;
        land.Textures = new[] { new Texture2D { name = "grass" }, new Texture2D { name = "sand" }, new Texture2D { name = "rock" } };
        land.shaders = new[] { Shader.Find("Blend1"), Shader.Find("Blend2"), Shader.Find("Blend3"), Shader.Find("Blend4") };
        land.RandomPaints = new[] { 1f, 3f, 3f };
        land._brush_points = new int[21 * 17];
        // A sand road across the middle and a rocky patch, as painted in the editor.
        for (int y = 0; y != 17; y++)
            for (int x = 0; x != 21; x++)
                land._brush_points[y * 21 + x] = y == 8 ? 1 : (x > 14 && y > 11 ? 2 : 0);
        // Generate runs only after the textures, shaders, random paints and brush points are all
        // set.
        land.Generate();
    }

    static void Base(eBaseType type, eRace race, string name, Vector3 position, int troops)
    {
        GameObject g = Obj(name, null, position);
        // The gate faces the middle of the level.
        Vector3 inward = (-position).normalized;
        // The tower at the origin gives a zero vector here, so it falls back to -z. From (-14, 0,
        // -8), by contrast, inward points toward +x and +z.
        if (inward.sqrMagnitude == 0)
            inward = Vector3.forward * -1;
        // LookRotation turns the base's +z toward the middle, so the gate at local z 2.5 and the
        // spawn point at 1.5 face the origin.
        g.transform.rotation = Quaternion.LookRotation(inward, Vector3.up);
        g.AddComponent<SphereCollider>().radius = 2.5f;
        Base b = g.AddComponent<Base>();
        g.AddComponent<AICost>();
        b._Type = type;
        b._Race = race;
        b._StartTroops = troops;
        b._BuildingModel = Obj("Model", g, Vector3.zero);
        b._BuildingModel.AddComponent<MeshRenderer>();
        b._Gate = Obj("Gate", g, new Vector3(0, 0, 2.5f)).transform;
        b._Spawn = Obj("Spawn", g, new Vector3(0, 0, 1.5f)).transform;

        // The shield pivot sits 3 above the base and carries the shield sprite and the troop
        // number under it.
        GameObject pivot = Obj("ShieldPivot", g, new Vector3(0, 3, 0));
        b._ShieldPivot = pivot.transform;
        b._Shield = Obj("Shield", pivot, Vector3.zero);
        pivot.AddComponent<TroopsShield>()._Shield = Sprite(b._Shield, Color.white);
        b._TroopsNoText = Text(Obj("TroopsNo", b._Shield, Vector3.zero));

        GameObject banner = Obj("Banner", g, new Vector3(1, 3, 0));
        b._RankBanner = banner.AddComponent<RankBanner>();
        b._RankBanner._Banner = Sprite(banner, Color.white);
        b._RankBanner._RankMarks = new GameObject[3];
        // Three marks stacked 0.3 apart. RankBanner.onLevelChanged shows the first level marks, so
        // level 0 shows none and level 3 shows all three.
        for (int i = 0; i != 3; i++)
            b._RankBanner._RankMarks[i] = Obj("Rank" + (i + 1), banner, new Vector3(0, 0.3f * i, 0));
    }

    static void BuildMenus(Camera gui_camera)
    {
        // The root shares GUIOrigin with the GUI camera, which has the default rotation, so
        // children at local z 10 sit 10 in front of it.
        GameObject root = Obj("Menu System", null, GUIOrigin);
        GameMenuSystem menu = root.AddComponent<GameMenuSystem>();
        menu.GUICamera = gui_camera;

        GameObject game = Obj("GamePage", root, Vector3.zero);
        GamePage page = game.AddComponent<GamePage>();
        menu.GamePage = page;
        // Top right of the GUI view, at x 8.5 and y 4.6.
        GameObject pause = Obj("PauseButton", game, new Vector3(8.5f, 4.6f, 10));
        page._PauseButton = Element(pause, Color.white);
        Button(pause, eButtonID.PauseGame, 0.6f);

        GameObject bkg = Obj("TroopsBarBkg", game, new Vector3(0, 5, 10));
        // Half-transparent black, and ActOnChildren is set so it also acts on the bars under it.
        page._TroopsBarBkg = Element(bkg, new Color(0, 0, 0, 0.5f));
        page._TroopsBarBkg.ActOnChildren = true;
        page._TroopsBar = Obj("TroopsBars", bkg, Vector3.zero).AddComponent<TroopsBars>();
        // 8 wide, so x runs from -4 to 4 around the bar background.
        page._TroopsBar._Bounds = new Bounds(Vector3.zero, new Vector3(8, 0.3f, 0));
        page._TroopsBar.BarColorRed = red;
        page._TroopsBar.BarColorGreen = green;
        page._TroopsBar.BarColorBlue = blue;
        page._TroopsBar._BarPrefab = BarPrefab();

        GameObject upgrade = Obj("UpgradeMenu", game, Vector3.zero);
        // The upgrade menu starts inactive, and UpgradeMenu deactivates itself when its base is
        // unselected or a path starts.
        upgrade.SetActive(false);
        page._UpgradeMenu = upgrade.AddComponent<UpgradeMenu>();
        page._UpgradeMenu._HudButton = upgrade.AddComponent<HudButton>();
        page._UpgradeMenu._HudButton.Przesuniecie = new Vector3(0, 0.1f, 0);
        page._UpgradeMenu._PriceText = Text(Obj("Price", upgrade, new Vector3(0, 0.06f, 0)));
        page._UpgradeMenu._UpgradeButton = Button(Obj("UpgradeButton", upgrade, Vector3.zero), eButtonID.UpgradeButton, 0.05f);

        GameObject paused = Obj("PausePage", root, Vector3.zero);
        // The pause, won and lost pages start inactive. GameMenuSystem.OpenPage activates a page
        // before opening it, and PausePage.Close deactivates its own page.
        paused.SetActive(false);
        menu.PausePage = paused.AddComponent<PausePage>();
        Button(Obj("ResumeButton", paused, new Vector3(0, 2, 10)), eButtonID.ResumeGame, 0.8f);
        Button(Obj("ExitButton", paused, new Vector3(0, 0, 10)), eButtonID.ExitToMenu, 0.8f);
        Button(Obj("RestartButton", paused, new Vector3(0, -2, 10)), eButtonID.RestartGame, 0.8f);

        GameObject won = Obj("GameWonPage", root, Vector3.zero);
        won.SetActive(false);
        menu.GameWonPage = won.AddComponent<GameWonPage>();
        // The background at z 12 lies behind the banner at z 10 as seen from the GUI camera.
        menu.GameWonPage._Tlo = Element(Obj("Background", won, new Vector3(0, 0, 12)), black);
        menu.GameWonPage._Banner = Element(Obj("Banner", won, new Vector3(0, 0, 10)), Color.white);

        GameObject lost = Obj("GameLostPage", root, Vector3.zero);
        lost.SetActive(false);
        menu.GameLostPage = lost.AddComponent<GameLostPage>();
        menu.GameLostPage._Tlo = Element(Obj("Background", lost, new Vector3(0, 0, 12)), black);
        menu.GameLostPage._Banner = Element(Obj("Banner", lost, new Vector3(0, 0, 10)), Color.white);
    }

    static GameObject BarPrefab()
    {
        // Each troop bar segment is made from this prefab, with the BorderedGUI that ProgressBar
        // requires added before it.
        GameObject bar = EngineHost.Prefab("Bar");
        bar.AddComponent<MeshRenderer>().material = Mat(Color.white);
        BorderedGUI gui = bar.AddComponent<BorderedGUI>();
        // A border of 0.05 in size and 0.1 in UV, on a 1 by 0.3 area whose x ProgressBar.UpdateBar
        // overwrites for each segment.
        gui.BorderWidth = new Vector2(0.05f, 0.05f);
        gui.BorderWidthUV = new Vector2(0.1f, 0.1f);
        gui.UvWidth = new Vector2(1, 1);
        gui.Wymiary = new Vector2(1, 0.3f);
        gui.Zaczepienie = BorderedGUI.eZaczepienie.LewyCenter;
        bar.AddComponent<ProgressBar>();
        bar.AddComponent<GUIVisualElement>();
        return bar;
    }
}
