// Builds the game's two scenes in code, as the scene files would hold them: every object, component
// and serialized field the scripts read, with blank placeholder art and plain game settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Evolution;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene builder creates objects, records the parentless ones in roots and wires the fields it
/// sets by hand; Build then fills every serialized field still null across those trees.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The parentless objects made by the current build, in creation order.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// The font of the current build, given to every Text made through Add.
    /// </summary>
    static Font font;

    public static void Register()
    {
        // Hands EngineHost a builder for each scene name; Program loads SceneLoader by this name.
        EngineHost.RegisterScene("SceneLoader", () => Build(BuildLoader));
        EngineHost.RegisterScene("SceneMain", () => Build(BuildMain));
    }

    static void Build(Action build)
    {
        // Clearing roots keeps an earlier build's objects out of this build's fill pass.
        roots.Clear();
        // The font is made before build runs, so every Text created during it gets this one.
        font = new Font("FontMain");
        build();
        // Filling runs after the explicit wiring, so it touches only fields the builder left null.
        foreach (var root in roots.ToArray())
        {
            FillTree(root.transform);
        }
    }

    static void BuildLoader()
    {
        // The loader scene: one root object per manager, and the loading UI under a Canvas root.
        Add<PersistentDataManager>("PersistentDataManager");
        var loc = Add<Localizator>("Localizator");
        loc.fontMain = font;
        loc.fontSecond = new Font("FontSecond");
        Add<FacebookManager>("FacebookManager");
        var analytics = Add<AnalyticsManager>("AnalyticsManager");
        // The analytics and ads managers get their sub-managers as extra components on their own
        // objects.
        analytics.firebaseAnalytics = analytics.gameObject.AddComponent<FirebaseAnalytics>();
        analytics.devtodevAnalytics = analytics.gameObject.AddComponent<DevToDevAnalytics>();
        analytics.appsflyerAnalytics = analytics.gameObject.AddComponent<AppsFlyerAnalytics>();
        var ads = Add<AdManager>("AdManager");
        ads.adMobManager = ads.gameObject.AddComponent<AdMobManager>();
        ads.unityAdsManager = ads.gameObject.AddComponent<UnityAdsManager>();
        ads.ironSourceManager = ads.gameObject.AddComponent<IronSourceManager>();
        ads.freeRewardsLimit = 3;
        ads.adGCD = 30f;
        // GameLoader sits on a child of a new Canvas root; its progress bar and buttons are
        // children of it.
        var loader = Add<GameLoader>("GameLoader", Obj("Canvas").transform);
        loader.uiProgress = Obj("uiProgress", loader.transform);
        loader.progressImage = Add<Image>("progressImage", loader.uiProgress.transform);
        loader.progressText = Add<Text>("progressText", loader.uiProgress.transform);
        // Label pairs each Text with the localization key it is given.
        loader.uiPlayButtons = Label("uiPlayButtons", loader.transform, "ui_play").gameObject;
        loader.buttonConnectFB = Label("buttonConnectFB", loader.transform, "ui_connect_fb").gameObject;
        loader.textFBWarning = Label("textFBWarning", loader.transform, "ui_fb_warning").gameObject;
    }

    static void BuildMain()
    {
        var cam = Add<Camera>("Main Camera");
        // The MainCamera tag is what lets Camera.main, used by show, find this camera.
        // Orthographic size 9.6 gives a view 19.2 units tall, and z -10 keeps the camera off the z
        // = 0 plane the objects sit on.
        cam.gameObject.tag = "MainCamera";
        cam.orthographic = true;
        cam.orthographicSize = 9.6f;
        cam.transform.position = new Vector3(0, 0, -10);

        // Worlds: world w is seen at y = 30 w; worlds 5 and 6 have culture (x +15) and war (x -15)
        // twins, all under the container that SwitchBranch slides.
        var worlds = Obj("Worlds").transform;
        var branched = Obj("BranchedWorlds", worlds);
        var science = new Collider2D[7];
        var culture = new Collider2D[7];
        var war = new Collider2D[7];
        // For worlds 0 to 4 the three arrays share one collider; worlds 5 and 6 get a separate one
        // per branch. Example: w = 5 gives World5 at (0, 150), World5Culture at (15, 150) and
        // World5War at (-15, 150), each with an 8 by 12 Bounds box.
        for (int w = 0; w < 7; w++)
        {
            var parent = w < 5 ? worlds : branched.transform;
            science[w] = culture[w] = war[w] = Box("Bounds", Obj("World" + w, parent, 0, 30 * w).transform, 8, 12);
            if (w >= 5)
            {
                culture[w] = Box("Bounds", Obj("World" + w + "Culture", parent, 15, 30 * w).transform, 8, 12);
                war[w] = Box("Bounds", Obj("World" + w + "War", parent, -15, 30 * w).transform, 8, 12);
            }
        }
        // World0, the parent of world 0's Bounds box; the spawn boxes and the coin boost go under
        // it.
        var world0 = science[0].transform.parent;

        // Prefabs wait under an inactive holder; creature index = level (0 is the egg).
        var prefabs = Obj("Prefabs", null, 0, 0, false).transform;
        // Every prefab is a child of the inactive holder, so none is active in the hierarchy and
        // show lists none of their colliders.
        var coin = Add<SpriteRenderer>("Coin", prefabs).gameObject;
        var highlight = Obj("HighlightFX", prefabs);
        var transfer = Obj("WorldTransferFX", prefabs);
        var coinText = Add<RectTransform>("CoinTextFX", prefabs).gameObject;
        Add<Text>("Text", coinText.transform);
        var creatures = new GameObject[3][];
        // Three branches of 43 levels each; branch 0 names look like "Level07", the others add "_"
        // and the branch's BranchType name.
        for (int b = 0; b < 3; b++)
        {
            creatures[b] = new GameObject[43];
            for (int level = 0; level < 43; level++)
            {
                var mover = Add<CreatureMover>("Level" + level.ToString("D2") + (b == 0 ? "" : "_" + (BranchType)b), prefabs);
                var go = mover.gameObject;
                go.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
                go.AddComponent<SpriteRenderer>().sprite = Sprite(go.name);
                mover.creatureLevel = level;
                // Coins per second grow by 2.5 a level from 0.5 at level 1: level 2 gives 1.25,
                // level 3 gives 3.125, and the egg at level 0 gives 0.
                mover.coinsPS = level == 0 ? 0f : 0.5f * Mathf.Pow(2.5f, level - 1);
                mover.bodyAnimator = Add<Animator>("Body", go.transform);
                mover.bodyAnimator.gameObject.AddComponent<SpriteRenderer>();
                mover.coinPrefab1 = mover.coinPrefab10 = coin;
                // Each creature has a Body holding an Animator and a sprite renderer, and one Part
                // under the body.
                mover.parts = new[] { Obj("Part", mover.bodyAnimator.transform) };
                creatures[b][level] = go;
            }
        }

        // The UI is built before GameController so it can be handed over below.
        Add<QuestManager>("QuestManager");
        var canvas = Obj("Canvas").transform;
        var ui = BuildIngame(canvas);

        var gc = Add<GameController>("GameController");
        // The data manager is reached through its static Instance; this scene makes none of its
        // own.
        gc._dataManager = PersistentDataManager.Instance;
        gc._uiIngame = ui;
        gc.worldBounds = science;
        gc.worldBoundsCulture = culture;
        gc.worldBoundsWar = war;
        gc.branchedWorldsContainer = branched;
        // These three boxes sit in World0 beside its Bounds; show leaves them out of its object
        // list.
        gc.firstEggBounds = Box("FirstEggBounds", world0, 4, 4);
        gc.spawnBounds = Box("SpawnBounds", world0, 8, 12);
        gc.firstEggSpawnBounds = Box("FirstEggSpawnBounds", world0, 4, 4);
        gc.creaturesPrefab = creatures[0];
        gc.creaturesPrefabCulture = creatures[1];
        gc.creaturesPrefabWar = creatures[2];
        gc.highlightFX = highlight;
        gc.worldTransferFX = transfer;
        gc.coinTextFX = coinText;
        // Plain settings for the game's timers, limits and chances.
        gc.REWARD_COOLDOWN = 600f;
        gc.REWARD_VIDEO_MAX = 5;
        gc.VIDEO_OFFER_START_COOLDOWN = 60f;
        gc.GOLD_DNA_MULTIPLIER = 5;
        gc.GOLD_DNA_SPAWN_CHANCE = 0.01f;
        gc.MERGER_COOLDOWN = 600f;

        var tutorial = Add<Tutorial>("Tutorial");
        tutorial.tutorialHand = Add<Animator>("tutorialHand", tutorial.transform).gameObject;
        Add<SpriteRenderer>("Sprite", tutorial.tutorialHand.transform);
        gc._tutorial = tutorial;

        Add<DailyRewardController>("DailyRewardController")._gameController = gc;
        Add<OffersManager>("OffersManager", canvas);
        var store = Add<InAppManager>("InAppManager");
        // Five gem bundles numbered from 1: goe_dc_gem_bundle_3, for example, is worth 1200 gems.
        int[] gems = { 100, 500, 1200, 3000, 6500 };
        store.products = gems.Select((g, i) => new InAppManager.ProductStruct { productName = "goe_dc_gem_bundle_" + (i + 1), gemValue = g }).ToArray();
        store.offerStarter = new InAppManager.ProductStruct { productName = "goe_dc_starter_bundle", gemValue = 300 };
        store.offerWeekly = new InAppManager.ProductStruct { productName = "goe_dc_weekly_offer_bundle", gemValue = 1000 };
        Add<NotificationManager>("NotificationManager");
        // Nine sounds: four named ones and bubble_click_01 to bubble_click_05, each with an empty
        // clip of the same name.
        var names = new[] { "music", "bubble_spawn", "creature_click", "creature_new" }.Concat(Enumerable.Range(1, 5).Select(i => "bubble_click_0" + i));
        Add<SoundManager>("SoundManager").sounds = names.Select(n => new Sound { name = n, clip = new AudioClip { name = n } }).ToArray();

        // The on-field bonus in world 0 and its controller.
        var bonus = Add<BonusCoinBoost>("BonusCoinBoost");
        // The boost sits in world 0 with a 1 by 1 collider, so show lists it as tappable; it and
        // BonusCoinBoost refer to each other.
        var boost = Add<CoinBoost>("CoinBoost", world0);
        boost.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        boost.gameObject.AddComponent<SpriteRenderer>();
        boost.worldBounds = science[0];
        boost.uiBonusController = bonus;
        bonus.boostEntity = boost;

        // Opened by buttons, not by UIIngame.
        var daily = Add<UIDailyReward>("UIDailyReward", canvas);
        daily.rewardsContainer = Obj("rewardsContainer", daily.transform);
        // Ten day widgets, day0 to day9, each given its day index.
        for (int day = 0; day < 10; day++)
        {
            Add<UIDailyRewardWidget>("day" + day, daily.rewardsContainer.transform).day = day;
        }
        Add<UIVideoOffer>("UIVideoOffer", canvas);
        Add<UIOfferStarter>("UIOfferStarter", canvas);
        Add<UIOfferWeekly>("UIOfferWeekly", canvas);
        Add<UIXMasGift>("UIXMasGift", canvas);
        Add<UITask>("UITask", canvas);
        Add<XMasGift2018>("XMasGift2018", canvas);
    }

    static UIIngame BuildIngame(Transform canvas)
    {
        // UIIngame is returned for GameController to hold; everything below hangs under its
        // transform.
        var ui = Add<UIIngame>("UIIngame", canvas);
        // Every window and widget UIIngame names gets its own child (windows start closed).
        foreach (var f in typeof(UIIngame).GetFields())
        {
            // GetFields without flags returns only public fields; the lines after the loop wire
            // those children's own fields.
            if (typeof(MonoBehaviour).IsAssignableFrom(f.FieldType))
            {
                f.SetValue(ui, Add(f.FieldType, f.Name, ui.transform));
            }
        }
        var t = ui.transform;
        ui.spawnTimerImg = Add<Image>("spawnTimerImg", Obj("spawnTimer", t).transform);
        ui.settingsButton = Obj("settingsButton", t);
        Obj("icon", ui.settingsButton.transform);
        ui.fullText = Label("fullText", t, "ui_full").gameObject;
        ui.tutorialTextObject = Obj("tutorialTextObject", t);
        ui.tutorialText = Add<Text>("tutorialText", ui.tutorialTextObject.transform);
        ui.uiMerger = Obj("uiMerger", t);
        ui.icoMerger = Obj("icoMerger", ui.uiMerger.transform);
        ui.uiMergerTimer = Obj("uiMergerTimer", ui.uiMerger.transform);
        ui.uiMergerTimerText = Add<Text>("uiMergerTimerText", ui.uiMergerTimer.transform);
        ui.uiMergerProgressImage = Add<Image>("uiMergerProgressImage", ui.uiMergerTimer.transform).gameObject;
        ui.buyEvoTimer = Obj("buyEvoTimer", t);
        ui.buyEvoTimerProgress = Add<Image>("buyEvoTimerProgress", ui.buyEvoTimer.transform);
        ui.uiVaultReminder = Add<Animator>("uiVaultReminder", t).gameObject;
        // dnaBankPanel comes from the loop above; its object also needs an Animator.
        ui.dnaBankPanel.gameObject.AddComponent<Animator>();
        ui.uiStarterOffer = Add<UILimitedOffer>("uiStarterOffer", t).gameObject;
        ui.uiBoostX2 = Add<UIBoostX2>("uiBoostX2", t).gameObject;

        // The combo, selector, era, evo, shop, upgrade, gem shop, pedia and incubator objects
        // below all come from the field loop.
        var combo = ui.uiCombo;
        combo.comboMaxTaps = 10;
        combo.comboPanel = Add<Animator>("comboPanel", combo.transform).gameObject;
        combo.progressImage = Add<Image>("progressImage", combo.comboPanel.transform);
        combo.comboText = Add<Text>("comboText", combo.comboPanel.transform);
        combo.comboProgressText = Add<Text>("comboProgressText", combo.comboPanel.transform);
        combo.comboComplete = Add<Animator>("comboComplete", combo.transform).gameObject;
        combo.comboValue = Add<Animator>("comboValue", combo.transform).gameObject;
        combo.comboValueText = Add<Text>("comboValueText", combo.comboValue.transform);

        var selector = ui.uiWorldSelector;
        selector.worldButtons = Kids(selector.transform, "worldButton", 7);
        selector.worldSelectors = Kids(selector.transform, "worldSelector", 7);
        selector.icoNewWorld = Kids(selector.transform, "icoNewWorld", 7);
        // The seven new-world icons start hidden.
        Array.ForEach(selector.icoNewWorld, ico => ico.SetActive(false));
        ui.SwitcherContainer.branchButtons = Enumerable.Range(0, 3).Select(i => Add<Button>("branchButton" + i, ui.SwitcherContainer.transform)).ToArray();

        ui.uiNewEra.eraImages = Kids(ui.uiNewEra.transform, "eraImage", 7);
        var evo = ui.uiNewEvo;
        // Sprites creature_01 to creature_42, with the branch suffix for culture and war, e.g.
        // creature_07_war.
        evo.evoImages = Sprites("creature_", 42, "");
        evo.evoImagesCulture = Sprites("creature_", 42, "_culture");
        evo.evoImagesWar = Sprites("creature_", 42, "_war");
        evo.iconWorldCurrent = Add<UIWorldIconWidget>("iconWorldCurrent", evo.transform);
        evo.iconWorldCurrent.worldIcons = Kids(evo.iconWorldCurrent.transform, "worldIcon", 7);
        evo.iconWorldNext = Add<UIWorldIconWidget>("iconWorldNext", evo.transform);
        evo.iconWorldNext.worldIcons = Kids(evo.iconWorldNext.transform, "worldIcon", 7);

        var shop = ui.uiBuyEvo;
        shop.shopContainer = Add<ScrollRect>("shopContainer", shop.transform).gameObject;
        // The widget is created inactive.
        shop.buyEvoWidget = Add<UIBuyEvoWidget>("buyEvoWidget", shop.transform, false);
        // VideoButton also puts a Button on each of these objects.
        shop.buyEvoWidget.watchAdButton = VideoButton("watchAdButton", shop.buyEvoWidget.transform);
        ui.uiMessageSpeedUpVideo.rewardWidget = VideoButton("rewardWidget", ui.uiMessageSpeedUpVideo.transform);

        var upgrades = ui.uiUpgrade;
        upgrades.upgradeContainer = Obj("upgradeContainer", upgrades.transform);
        upgrades.upgradeContainerEpic = Obj("upgradeContainerEpic", upgrades.transform);
        // Twelve regular upgrades, each a child of upgradeContainer named after its type.
        foreach (var type in new[] { typeof(UpgradeEggSpawn), typeof(UpgradePig), typeof(UpgradeWorld1), typeof(UpgradeWorld2),
            typeof(UpgradeWorld3), typeof(UpgradeWorld4), typeof(UpgradeWorld5), typeof(UpgradeWorld6), typeof(UpgradeWorld7),
            typeof(UpgradeEggQuality), typeof(UpgradeTap), typeof(UpgradeMerger) })
        {
            Add(type, type.Name, upgrades.upgradeContainer.transform);
        }
        // Nine epic upgrades go into upgradeContainerEpic and are marked isEpic; the cast needs
        // each of these types to derive from UIBuyUpgradeWidget.
        foreach (var type in new[] { typeof(UpgradeWorldCapacity), typeof(UpgradeEggQualityEpic), typeof(UpgradeX10Tap),
            typeof(UpgradePigValue), typeof(UpgradeComboLine), typeof(UpgradeComboMult), typeof(UpgradeCost),
            typeof(UpgradeDNABonus), typeof(UpgradeDNADrop) })
        {
            ((UIBuyUpgradeWidget)Add(type, type.Name, upgrades.upgradeContainerEpic.transform)).isEpic = true;
        }

        ui.uiBoosts.boostTimeWarpADtime = 5;
        ui.uiBoosts.warp1HCost = 20;
        ui.uiBoosts.warp8HCost = 100;
        ui.uiPig.gemPrice = 10;
        ui.uiMergerSpeedup.gemPrice = 10;

        var gemShop = ui.uiGemShop;
        // Five shop items with bundle ids 1 to 5, as many as the gem bundles in InAppManager; each
        // has a bonusGem text inside a bonusFrame.
        gemShop.shopItems = Enumerable.Range(1, 5).Select(i =>
        {
            var item = Add<UIShopItem>("shopItem" + i, gemShop.transform);
            item.bundleId = i;
            item.bonusGem = Add<Text>("bonusGem", Add<RectTransform>("bonusFrame", item.transform).transform);
            return item;
        }).ToArray();

        var pedia = ui.uiEvoPedia;
        pedia.evoContainer = Obj("evoContainer", pedia.transform);
        for (int b = 0; b < 3; b++)
        {
            // Branch 0 gets levels 1 to 42 and the two other branches levels 31 to 42, so 42 + 12
            // + 12 = 66 widgets.
            for (int level = b == 0 ? 1 : 31; level <= 42; level++)
            {
                var widget = Add<UIEvopediaWidget>("evo" + level.ToString("D2") + (b == 0 ? "" : "_" + (BranchType)b), pedia.evoContainer.transform);
                widget.evoLevel = level;
                widget.branch = (BranchType)b;
            }
        }

        var incubator = ui.uiIncubator;
        incubator.tanksContainer = Obj("tanksContainer", incubator.transform);
        for (int i = 1; i <= 6; i++)
        {
            // Six tanks with ids 1 to 6.
            Add<BiotankWidget>("tank" + i, incubator.tanksContainer.transform).tankID = i;
        }
        return ui;
    }

    // ---- helpers ----

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        // A parentless object is recorded in roots for Build to fill; a parented one keeps its
        // local transform, then takes x, y as its local position. The active state is set last.
        var go = new GameObject(name);
        if (parent == null)
        {
            roots.Add(go);
        }
        else
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return (T)Add(typeof(T), name, parent, active);
    }

    // A child named name holding a component of type; windows start closed.
    static Component Add(Type type, string name, Transform parent, bool active = true)
    {
        // For window types active is ignored; for others, false makes the object inactive, as with
        // buyEvoWidget.
        var go = Obj(name, parent, 0, 0, active && !typeof(UIBaseWindow).IsAssignableFrom(type));
        var c = go.AddComponent(type);
        if (c is Text text)
        {
            text.font = font;
        }
        return c;
    }

    static Text Label(string name, Transform parent, string key)
    {
        var text = Add<Text>(name, parent);
        // The localization key goes on a LocMiniWidget on the same object as the Text.
        text.gameObject.AddComponent<LocMiniWidget>().locString = key;
        return text;
    }

    static BoxCollider2D Box(string name, Transform parent, float width, float height)
    {
        var box = Add<BoxCollider2D>(name, parent);
        // The box is sized in the child's own units and centered on it.
        box.size = new Vector2(width, height);
        return box;
    }

    static RewardVideoButtonWidget VideoButton(string name, Transform parent)
    {
        var widget = Add<RewardVideoButtonWidget>(name, parent);
        // The Button goes on the widget's own object.
        widget.gameObject.AddComponent<Button>();
        return widget;
    }

    static GameObject[] Kids(Transform parent, string name, int count)
    {
        // Children named name0 to name{count-1}, in order, e.g. worldButton0 to worldButton6.
        return Enumerable.Range(0, count).Select(i => Obj(name + i, parent)).ToArray();
    }

    static Sprite Sprite(string name)
    {
        // A sprite with only a name: the blank placeholder art.
        return new Sprite { name = name };
    }

    static Sprite[] Sprites(string prefix, int count, string suffix)
    {
        // Numbers run from 1 with two digits: Sprites("creature_", 42, "") gives creature_01 to
        // creature_42.
        return Enumerable.Range(1, count).Select(i => Sprite(prefix + i.ToString("D2") + suffix)).ToArray();
    }

    // ---- generic filler: what the scene doesn't set explicitly, as Unity's serialization would ----

    static void FillTree(Transform t)
    {
        foreach (var c in t.GetComponents<MonoBehaviour>())
        {
            // Only scripts whose namespace does not start with UnityEngine are filled, so built-in
            // components keep their defaults; scripts with no namespace are filled.
            if (!(c.GetType().Namespace ?? "").StartsWith("UnityEngine"))
            {
                Fill(c, t);
            }
        }
        // childCount is read on every pass, so children that Fill just added to t are visited and
        // filled as well.
        for (int i = 0; i < t.childCount; i++)
        {
            FillTree(t.GetChild(i));
        }
    }

    // Null serialized fields: objects and components become a child named after the field, arrays
    // become empty, strings "", serializable classes new instances. Singletons, abstract types and
    // cross references are left to the explicit wiring above.
    static void Fill(object o, Transform owner)
    {
        // Walks the class chain from the runtime type up to, not including, MonoBehaviour, or
        // object for plain classes; DeclaredOnly lists each field once, at the class that declares
        // it.
        for (var type = o.GetType(); type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
        {
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // The same fields Unity serializes: public ones not marked NonSerialized and
                // non-public ones marked SerializeField; fields already set, by a builder or an
                // initializer, are skipped.
                if (f.IsDefined(typeof(NonSerializedAttribute)) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || !IsNull(f.GetValue(o)))
                {
                    continue;
                }
                var parent = owner;
                string holder;
                // A field listed in inside goes under its holder's object when the script has a
                // public holder field: cooldownText becomes cooldownWidget/cooldownText. Plain
                // classes have no owner, so the map does not apply to them.
                var hf = owner != null && inside.TryGetValue(f.Name, out holder) ? o.GetType().GetField(holder) : null;
                if (hf != null)
                {
                    // A holder still null is made first, so the child has a parent; when the loop
                    // reaches the holder field it is already set and skipped.
                    if (IsNull(hf.GetValue(o)))
                    {
                        hf.SetValue(o, Make(hf.FieldType, hf.Name, owner));
                    }
                    var h = hf.GetValue(o);
                    parent = h is GameObject g ? g.transform : ((Component)h).transform;
                }
                var value = Make(f.FieldType, f.Name, parent);
                // Make returns null for the types it leaves alone, and those fields stay null.
                if (value != null)
                {
                    f.SetValue(o, value);
                }
            }
        }
    }

    static bool IsNull(object value)
    {
        // UnityEngine.Object overloads ==, so a destroyed object counts as null here too, which a
        // plain null check would miss.
        return value == null || (value is UnityEngine.Object u && u == null);
    }

    // Fields whose object sits inside another field's object, where a script has both.
    static readonly Dictionary<string, string> inside = new Dictionary<string, string>
    {
        { "icoNewText", "icoNew" }, { "cooldownText", "cooldownWidget" }, { "cooldownImage", "cooldownWidget" },
        { "gemRewardText", "gemFrame" }, { "gemObject", "gemFrame" }, { "rewardText", "rewardPanel" },
        { "creatureImage", "creaturePanel" }, { "weeklyOfferTimerText", "weeklyOfferButton" },
        { "descriptionText", "taskInfoPanel" }, { "userIDText", "fbInfoFrame" }, { "userIdCopyButton", "fbInfoFrame" },
    };

    // "New" badges start hidden: the scripts switch them on when something is new.
    static readonly HashSet<string> badges = new HashSet<string>
    {
        "icoNewBuyEvo", "icoNewUpgrades", "icoNewBoost", "icoNewQuest", "boostDNANewIco", "goldDNANewIco",
    };

    static object Make(Type t, string name, Transform owner)
    {
        if (t == typeof(string))
        {
            return "";
        }
        if (t.IsArray)
        {
            // new int[rank] is all zeros, so an array of any rank is empty in every dimension: a
            // Sprite[] field gets length 0.
            return Array.CreateInstance(t.GetElementType(), new int[t.GetArrayRank()]);
        }
        if (t == typeof(Sprite))
        {
            return Sprite(name);
        }
        if (t == typeof(GameObject))
        {
            // Without an owner, as inside a plain class, GameObject fields stay null; names in
            // badges start inactive.
            return owner == null ? null : Obj(name, owner, 0, 0, !badges.Contains(name));
        }
        if (typeof(Component).IsAssignableFrom(t))
        {
            // A type with a static field of its own type counts as a singleton and is not created;
            // neither are abstract or base component types.
            bool singleton = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == t);
            bool baseType = t.IsAbstract || t == typeof(Collider2D) || t == typeof(Renderer) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(MonoBehaviour);
            return owner == null || baseType || singleton ? null : Add(t, name, owner);
        }
        // Other types get an instance only when they are non-Unity classes with a public
        // parameterless constructor, marked Serializable or a List<T>; structs, enums and
        // interfaces get null.
        if (typeof(UnityEngine.Object).IsAssignableFrom(t) || !t.IsClass || t.GetConstructor(Type.EmptyTypes) == null
            || !(t.IsDefined(typeof(SerializableAttribute), false) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))))
        {
            return null;
        }
        var instance = Activator.CreateInstance(t);
        // With no owner, Fill sets the instance's nested strings, arrays and serializable classes,
        // but no GameObjects or components.
        Fill(instance, null);
        return instance;
    }
}
