// The host's part: builds the scene objects that the game's scripts look up by name and path, with
// the components that they read, and wires every button as the scene's onClick would.
using System;
using System.Collections.Generic;
using AssemblyCSharp.ToTheFuture.Scripts;
using cn.bmob.api;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VelnoLia;
using VelnoLia.TunnelRush;

namespace Example
{
    public static class SceneBuilder
    {
        /// <summary>
        /// Every object made so far, keyed by its full slash-separated path. A later call with the
        /// same path reaches the same object, so Add, Group, Label and Button can stack components
        /// on one object, one call at a time.
        /// </summary>
        static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
        /// <summary>
        /// Index i names the same ball everywhere it is used: the pickup prefab in
        /// gm.ballPrefabs[i], the shop tile next to LanguageManager.ball_names[i], and the bag item
        /// placed at row i.
        /// </summary>
        static readonly string[] BallNames = { "acBall", "boomBall", "redBall", "spriBall", "movBall" };
        /// <summary>
        /// Parent names of the five crystal pack items. Packs pairs entry i with
        /// LanguageManager.crystal_names[i] and crystal_descs[i].
        /// </summary>
        static readonly string[] PackNames = { "sj100", "sj300", "sj700", "sj1000", "sj2000" };

        /// <summary>The object at path, made with its parents when missing; UI objects get a RectTransform.</summary>
        static GameObject Add(string path, params Type[] types) { return Make(path, true, types); }
        /// <summary>
        /// Works like Add, but for world objects: they get a plain Transform, and any missing
        /// parents are made the same way.
        /// </summary>
        static GameObject World(string path, params Type[] types) { return Make(path, false, types); }

        /// <summary>
        /// Creates each missing level of the path from the root down. For "A/B/C" with nothing
        /// made, it recurses to "A/B" and then "A", so A is made first and each child is parented
        /// under the one before. The ui flag only matters for objects made in this call; an
        /// existing object is returned as it is. The given component types are added on every call,
        /// also to an existing object, so a path should receive each type once.
        /// </summary>
        static GameObject Make(string path, bool ui, Type[] types)
        {
            GameObject go;
            if (!made.TryGetValue(path, out go))
            {
                // slash is -1 for a root path, so Substring(slash + 1) is the whole path and no
                // parent is made.
                int slash = path.LastIndexOf('/');
                go = ui ? new GameObject(path.Substring(slash + 1), typeof(RectTransform)) : new GameObject(path.Substring(slash + 1));
                // Parents are made with no components. Passing false to SetParent keeps the
                // child's local position, rotation and scale rather than its world ones.
                if (slash > 0) go.transform.SetParent(Make(path.Substring(0, slash), ui, new Type[0]).transform, false);
                // The path is recorded after its parents, each of which recorded its own shorter
                // path during the recursion.
                made[path] = go;
            }
            foreach (Type t in types) go.AddComponent(t);
            return go;
        }

        /// <summary>
        /// Reads a component from an object already made by path. A path that is not in made throws
        /// KeyNotFoundException, and a missing component gives null.
        /// </summary>
        static T Get<T>(string path) where T : Component { return made[path].GetComponent<T>(); }

        /// <summary>
        /// Adds a Text to the object at path and sets its text, which is empty unless a value is
        /// given.
        /// </summary>
        static Text Label(string path, string text = "")
        {
            Text label = Add(path, typeof(Text)).GetComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>
        /// Adds an Image and a Button, then registers the actions in the order given, so with
        /// pay.Hide and gm.ResumeGame the view hides before the game resumes. A null label makes no
        /// Text child; an empty string still makes one.
        /// </summary>
        static void Button(string path, string label, params UnityAction[] onClick)
        {
            Button button = Add(path, typeof(Image), typeof(Button)).GetComponent<Button>();
            foreach (UnityAction a in onClick) button.onClick.AddListener(a);
            if (label != null) Label(path + "/Text", label);
        }

        /// <summary>
        /// Adds a CanvasGroup with the given alpha and raycast blocking. Alpha 0 with blocks false
        /// makes a view both invisible and click-through until a script changes them. Because
        /// CanvasGroup alpha multiplies down the hierarchy, a hidden group hides everything under
        /// it.
        /// </summary>
        static CanvasGroup Group(string path, float alpha = 1f, bool blocks = true)
        {
            CanvasGroup g = Add(path, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            g.alpha = alpha;
            g.blocksRaycasts = blocks;
            return g;
        }

        public static void Build()
        {
            // Clearing made first means a second Build makes a fresh set of objects. The objects
            // from an earlier Build are not destroyed here, only forgotten.
            made.Clear();
            GameObject prefabs = World("Prefabs");
            // Deactivating the root makes every block and pickup later made under it inactive in
            // the hierarchy as well.
            prefabs.SetActive(false);

            // ---- The game's objects ----
            GameObject gmObject = World("GameManager", typeof(GameManager), typeof(IAP), typeof(BmobUnity), typeof(BmobManager),
                typeof(AudioSource), typeof(SoundManager), typeof(dgWaitTime), typeof(SkinManager), typeof(GameData),
                typeof(Language), typeof(AdvertManager), typeof(Markets), typeof(LevelMessage));
            GameManager gm = gmObject.GetComponent<GameManager>();
            // The clips carry only names, no audio data.
            gmObject.GetComponent<SoundManager>().clips = new[] { new AudioClip { name = "ButtonPress" }, new AudioClip { name = "Explosion" } };
            SkinManager skins = gmObject.GetComponent<SkinManager>();
            skins.Skyboxs = new List<Material>();
            // One shaderless Material per sky skin, named by its id and added in the order of
            // Constants.sky_skin_ids, so Skyboxs[i] lines up with sky_skin_ids[i]. The tunnel
            // textures below follow tunnel_skin_ids the same way.
            foreach (string id in Constants.sky_skin_ids) skins.Skyboxs.Add(new Material((Shader)null) { name = id });
            skins.TunnelTextures = new List<Texture2D>();
            foreach (string id in Constants.tunnel_skin_ids) skins.TunnelTextures.Add(new Texture2D { name = id });
            World("Users", typeof(Users));
            World("MarketManager", typeof(MarketManager));
            // The player control sits 8 units below the Player origin. Main Camera, made next, is
            // its sibling rather than its child.
            World("Player/PlayerControl", typeof(PlayerControl)).transform.localPosition = 8f * Vector3.down;
            GameObject cam = World("Player/Main Camera", typeof(Camera), typeof(CameraLookAhead), typeof(CameraShake),
                typeof(RadialBlurEffect), typeof(BrightnessSaturationAndContrast));
            // The MainCamera tag is what Unity's Camera.main looks for.
            cam.tag = "MainCamera";
            World("Particles", typeof(ParticleSystem), typeof(ParticleTurbulence), typeof(PositionInTunnel));

            // ---- The tunnel: blocks are prefabs that the sections copy ----
            LevelBlock empty = Block("Prefabs/TunnelEmpty");
            LevelBlock plain = Block("Prefabs/TunnelBlock");
            // Obstacles sit 8 units left and right of the block's centre, inside the 20-unit width
            // that Block gives the mesh bounds.
            Obstacle("Prefabs/TunnelBlock/ObstacleLeft", new Vector3(-8, 0, 0));
            Obstacle("Prefabs/TunnelBlock/ObstacleRight", new Vector3(8, 0, 0));
            LevelBlock rotor = Block("Prefabs/TunnelRotor");
            // The blade is a child of the rotor, so it turns with it, 8 units above the rotor's
            // centre.
            World("Prefabs/TunnelRotor/Rotor", typeof(Rotator)).GetComponent<Rotator>().speed = 60f;
            Obstacle("Prefabs/TunnelRotor/Rotor/Blade", new Vector3(0, 8, 0));
            LevelBlock breakBlock = Block("Prefabs/TunnelBreak", typeof(SectionBreak));
            breakBlock.GetComponent<SectionBreak>().increaseFactor = 1.05f; // each break a little faster
            // A 40 by 40 gate is twice the block's 20 by 20 cross-section, so it spans the whole
            // tunnel opening; it goes on the layer named Interactable.
            GameObject gate = World("Prefabs/TunnelBreak/Gate", typeof(BoxCollider));
            gate.GetComponent<BoxCollider>().size = new Vector3(40, 40, 1);
            gate.layer = LayerMask.NameToLayer("Interactable");
            LevelBlock outside = Block("Prefabs/TunnelOutside", typeof(SwitchInsideOutside));
            // Only this block carries SwitchInsideOutside, and it sets insideTunnel to false.
            outside.GetComponent<SwitchInsideOutside>().insideTunnel = false;

            World("LevelManager", typeof(LevelManager));
            // Five normal sections, each with a sectionLength of 3 over plain blocks and the break
            // block as lastBlock.
            for (int i = 0; i < 5; i++) Section("LevelManager/NormalModeLevel/Section" + i, false, plain, breakBlock);
            // Creative blocks turn at random, so each section opens on a clear block.
            for (int i = 0; i < 16; i++)
                Section("LevelManager/CreateModeLevel/Section" + i, true, i == 8 ? rotor : i == 15 ? outside : plain, breakBlock).firstBlock = empty;
            // Bonus mode has a single section with the same plain-and-break layout.
            Section("LevelManager/BonusModeLevel/Section0", false, plain, breakBlock);

            // ---- Pickups ----
            gm.ballPrefabs = new GameObject[5];
            // Each ball prefab is tagged ball and carries BallObject; its slot in ballPrefabs
            // follows BallNames.
            for (int i = 0; i < 5; i++) gm.ballPrefabs[i] = Pickup("Prefabs/" + BallNames[i], "ball", typeof(BallObject));
            // The crystal is tagged crystal and carries CrystalObj instead.
            gm.crystalPrefab = Pickup("Prefabs/Crystal", "crystal", typeof(CrystalObj));

            BuildMainMenu(gm);
            BuildLevelChoice(gm);
            BuildShop();
            BuildPopups(gm);
            BuildRun(gm);
        }

        /// <summary>
        /// Extra components are added after LevelBlock, MeshFilter and MeshRenderer, so callers can
        /// fetch them from the returned block right away. The mesh has no vertices: only its bounds
        /// are set, a 20 by 20 by 50 box centred on the block. The material has no shader.
        /// </summary>
        static LevelBlock Block(string path, params Type[] extra)
        {
            GameObject go = World(path, typeof(LevelBlock), typeof(MeshFilter), typeof(MeshRenderer));
            foreach (Type t in extra) go.AddComponent(t);
            go.GetComponent<MeshFilter>().sharedMesh = new Mesh { name = "Tunnel", bounds = new Bounds(Vector3.zero, new Vector3(20, 20, 50)) };
            go.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = "Tunnel" };
            return go.GetComponent<LevelBlock>();
        }

        /// <summary>
        /// Obstacles have no script, only the obstacle tag, a 4-unit box collider and a position
        /// local to their parent block.
        /// </summary>
        static void Obstacle(string path, Vector3 position)
        {
            GameObject go = World(path, typeof(BoxCollider));
            go.tag = "obstacle";
            go.transform.localPosition = position;
            go.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        }

        /// <summary>
        /// Each section holds one block kind in blocks, a sectionLength of 3 and the given closing
        /// block. randomiseRotation is true only for the creative sections.
        /// </summary>
        static LevelSection Section(string path, bool randomRotation, LevelBlock block, LevelBlock last)
        {
            LevelSection s = World(path, typeof(LevelSection)).GetComponent<LevelSection>();
            s.blocks = new[] { block };
            s.lastBlock = last;
            s.sectionLength = 3;
            s.randomiseRotation = randomRotation;
            return s;
        }

        /// <summary>
        /// Pickups get a sphere collider of radius 1, the tag, and the script type given.
        /// </summary>
        static GameObject Pickup(string path, string tag, Type type)
        {
            GameObject go = World(path, typeof(SphereCollider), type);
            go.tag = tag;
            go.GetComponent<SphereCollider>().radius = 1f;
            return go;
        }

        /// <summary>
        /// Group runs before Add here, and both reach the same MainMenu object through made, so
        /// that object ends up with a CanvasGroup and MainMenuAnim together.
        /// </summary>
        static void BuildMainMenu(GameManager gm)
        {
            Group("MainMenu");
            MainMenuAnim anim = Add("MainMenu", typeof(MainMenuAnim)).GetComponent<MainMenuAnim>();
            Add("MainMenu/Panel/LogoImage", typeof(Image));
            string[] buttons = { "StartButton", "ShopButton", "ExchangeButton", "ExitButton" };
            string[] labels = { "开始游戏", "商店", "兑换", "退出" };
            // buttons, labels and actions are read by the same index, so entry i of each belongs
            // to one button.
            UnityAction[] actions = { gm.OnStartButton, gm.OnShopButton, gm.OnExchangeButton, gm.OnExitButton };
            for (int i = 0; i < 4; i++)
            {
                Button("MainMenu/Panel/" + buttons[i], labels[i], actions[i]);
                // Each of the four buttons starts at alpha 0 but still blocks raycasts. Each sits
                // 60 units below the one before, so the exit button, i = 3, is at y = -180.
                Group("MainMenu/Panel/" + buttons[i], 0f);
                Add("MainMenu/Panel/" + buttons[i], typeof(buttonPressAnim)).transform.localPosition = new Vector3(0, -60 * i, 0);
            }
            Button("MainMenu/Panel/RankButton", "排行榜", anim.ShowRank);
            // The lambda reads FirstPayView.instance when clicked, not now, because the view is
            // only made further down in this method.
            Button("MainMenu/Panel/FirstPayButton", "首充大礼包", () => FirstPayView.instance.Show());
            Button("MainMenu/About", "关于", anim.ShowAboutMessage);
            Button("MainMenu/MoreGame", "更多游戏", anim.GoShopForMoreGame);
            Add("MainMenu/AboutView", typeof(Image));
            // The about view starts invisible and click-through; its panel and close button live
            // inside it.
            Group("MainMenu/AboutView", 0f, false);
            Add("MainMenu/AboutView/AboutViewPanel", typeof(Image));
            Label("MainMenu/AboutView/AboutViewPanel/Text", "隧道跑酷 1.0");
            Button("MainMenu/AboutView/AboutViewPanel/CloseButton", "关闭", anim.ExitAboutMessage);
            // The QQ and WeChat buttons below call the login view's own methods.
            TecentAwakeLoadView login = Add("MainMenu/TecentAwakeLoadView", typeof(TecentAwakeLoadView)).GetComponent<TecentAwakeLoadView>();
            Button("MainMenu/TecentAwakeLoadView/QQButton", "QQ登录", login.QQLogin);
            Button("MainMenu/TecentAwakeLoadView/WeChatButton", "微信登录", login.WexinLogin);

            FirstPayView firstPay = Add("FirstPayView", typeof(Image), typeof(FirstPayView)).GetComponent<FirstPayView>();
            // The FirstPayView image is made transparent and its group hidden. The inner panel
            // group keeps alpha 1 but shows only once the outer group's alpha rises.
            Get<Image>("FirstPayView").color = Color.clear;
            Group("FirstPayView", 0f, false);
            Group("FirstPayView/FirstPayViewPanel");
            Label("FirstPayView/FirstPayViewPanel/Text", LanguageManager.crystal_descs[5]);
            Button("FirstPayView/FirstPayViewPanel/BuyButton", LanguageManager.Buy, firstPay.Buy);
            Button("FirstPayView/FirstPayViewPanel/CloseButton", "关闭", firstPay.Hide);

            TodayLoginBonusView bonus = Add("TodayLoginBonusView", typeof(CanvasGroup), typeof(TodayLoginBonusView)).GetComponent<TodayLoginBonusView>();
            Label("TodayLoginBonusView/Panel/Text");
            Button("TodayLoginBonusView/Panel/CloseButton", "关闭", bonus.Hide);

            OutlineRankView rank = Add("OutlineRankView", typeof(Image), typeof(CanvasGroup), typeof(OutlineRankView)).GetComponent<OutlineRankView>();
            Label("OutlineRankView/YourRankText");
            // Five rank rows, Row0 to Row4, below a line for the player's own rank.
            for (int i = 0; i < 5; i++) Label("OutlineRankView/List/Row" + i);
            Button("OutlineRankView/CloseButton", "关闭", rank.Hide);
        }

        static void BuildLevelChoice(GameManager gm)
        {
            Group("LevelChooseMenu");
            LevelChooseMenu menu = Add("LevelChooseMenu", typeof(LevelChooseMenu)).GetComponent<LevelChooseMenu>();
            Label("LevelChooseMenu/Panel/GoldBG/Text");
            // ids, names and Constants.level_panels are read by the same p: 0 is classic, 1 is
            // creative and 2 is bonus.
            string[][] ids = { Constants.classic_level_ids, Constants.creative_level_ids, Constants.bonus_level_ids };
            string[][] names = { LanguageManager.classic_level_names, LanguageManager.creative_level_names, LanguageManager.bonus_level_names };
            for (int p = 0; p < 3; p++)
            {
                string list = "LevelChooseMenu/Panel/" + Constants.level_panels[p];
                Group(list);
                for (int i = 0; i < ids[p].Length; i++)
                {
                    // For p = 0 and i = 1 this gives
                    // LevelChooseMenu/Panel/OriLevelList/normal_Level, the ID_Level name under the
                    // panel that Constants describes.
                    string level = list + "/" + ids[p][i] + "_Level";
                    Add(level, typeof(Image), typeof(shopItemView));
                    Label(level + "/Text", names[p][i]);
                    Group(level + "/Lock", p == 2 ? 0f : 1f); // a ticket is all that a bonus level needs
                    // The price label keeps the name Text (1) under GoldBG.
                    Label(level + "/GoldBG/Text (1)");
                }
            }
            Button("LevelChooseMenu/Panel/NormalMode", "经典", menu.ChangeToOriLevelPanel);
            Button("LevelChooseMenu/Panel/CreateMode", "创意", menu.ChangeToCreateLevelPanel);
            Button("LevelChooseMenu/Panel/BonusMode", "奖励", menu.ChangeToBonusLevelPanel);
            // The three tab buttons get a CanvasGroup on top of the Image and Button already
            // there.
            foreach (string tab in new[] { "NormalMode", "CreateMode", "BonusMode" }) Group("LevelChooseMenu/Panel/" + tab);
            // Back goes to gm.OnCloseExchangeMenu, the same handler as the exchange menu's close
            // button and the restart menu's home button.
            Button("LevelChooseMenu/Panel/BackButton", "返回", gm.OnCloseExchangeMenu);
        }

        static void BuildShop()
        {
            Group("ShopMenu");
            ShopMenu shop = Add("ShopMenu", typeof(ShopMenu)).GetComponent<ShopMenu>();
            Label("ShopMenu/GoldBG/Text");
            Button("ShopMenu/ButtonItems", "道具", shop.ChangeToItemsMenu);
            Button("ShopMenu/ButtonSkin", "皮肤", shop.ChangeToSkinMenu);
            Button("ShopMenu/ButtonCrystal", "水晶", shop.ChangeToCrystalMenu);
            foreach (string tab in new[] { "ButtonItems", "ButtonSkin", "ButtonCrystal" }) Group("ShopMenu/" + tab);
            Button("ShopMenu/BackButton", "返回", shop.backHome);

            Group("ShopMenu/ShopItemPanel");
            for (int i = 0; i < 5; i++)
            {
                // Ball tile i is named BallNames[i] under GetBall/BallList and shows
                // LanguageManager.ball_names[i], with an ownCount label under GoldBG.
                string ball = "ShopMenu/ShopItemPanel/GetBall/BallList/" + BallNames[i];
                Add(ball, typeof(Image), typeof(shopItemView));
                Label(ball + "/Name", LanguageManager.ball_names[i]);
                Label(ball + "/GoldBG/ownCount");
            }

            Group("ShopMenu/SkinPanel");
            // SkinPanel sits on the same object as the panel's CanvasGroup.
            SkinPanel panel = Add("ShopMenu/SkinPanel", typeof(SkinPanel)).GetComponent<SkinPanel>();
            Button("ShopMenu/SkinPanel/SkySkinButton", "天空", panel.ChangeToSkySkin);
            Button("ShopMenu/SkinPanel/TunnelSkinButton", "隧道", panel.ChangeToTunnelSkin);
            // Skins groups the button named kind + "Button", so these kinds must match
            // SkySkinButton and TunnelSkinButton made just above. Otherwise Make would create a
            // new, unwired object.
            Skins("SkySkin", Constants.sky_skin_ids, LanguageManager.sky_skin_names);
            Skins("TunnelSkin", Constants.tunnel_skin_ids, LanguageManager.tunnel_skin_names);

            Group("ShopMenu/CrystalPanel");
            // The crystal panel and PayYourMoneyView both use the pack layout from Packs.
            Packs("ShopMenu/CrystalPanel");
        }

        /// <summary>
        /// Tiles follow ids, with names read at the same index, so names needs at least as many
        /// entries as ids. For kind SkySkin and id sky001 the tile path is
        /// ShopMenu/SkinPanel/SkySkin/SkySkinView/Scroll/Content/sky001, which keeps Constants'
        /// rule that a skin id is its tile's name.
        /// </summary>
        static void Skins(string kind, string[] ids, string[] names)
        {
            Group("ShopMenu/SkinPanel/" + kind + "Button");
            Add("ShopMenu/SkinPanel/" + kind + "/" + kind + "OutLine", typeof(Image));
            Group("ShopMenu/SkinPanel/" + kind + "/" + kind + "View");
            for (int i = 0; i < ids.Length; i++)
            {
                string tile = "ShopMenu/SkinPanel/" + kind + "/" + kind + "View/Scroll/Content/" + ids[i];
                Add(tile, typeof(Image), typeof(Skin), typeof(shopItemView));
                Label(tile + "/Name", names[i]);
                Add(tile + "/GoldBG/CostTip/SHUIJI", typeof(Image));
                Label(tile + "/GoldBG/CostTip/Text");
                Label(tile + "/GoldBG/ownCount");
                Add(tile + "/GoldBG/currentUsed", typeof(Image));
            }
        }

        /// <summary>The five crystal packs, each under its own sj… parent.</summary>
        static void Packs(string parent)
        {
            // For parent ShopMenu/CrystalPanel and i = 1, the item is
            // ShopMenu/CrystalPanel/sj300/Item, labelled with crystal name 1 and description 1
            // joined by a space.
            for (int i = 0; i < 5; i++)
            {
                Add(parent + "/" + PackNames[i] + "/Item", typeof(Image), typeof(shopItemView));
                Label(parent + "/" + PackNames[i] + "/Item/Text", LanguageManager.crystal_names[i] + " " + LanguageManager.crystal_descs[i]);
            }
        }

        static void BuildPopups(GameManager gm)
        {
            // Group comes before Add, so DetailView ends up with its hidden CanvasGroup and the
            // DetailView script on one object.
            Group("DetailView", 0f, false);
            Add("DetailView", typeof(DetailView));
            Label("DetailView/oname");
            Label("DetailView/des");
            // Both detail buttons read ShopMenu.instance when clicked, so they act on whatever the
            // shop has chosen at that moment. SureGet gets an empty Text child.
            Button("DetailView/SureGet", "", () => ShopMenu.instance.boughtCurrentChoosenItem());
            Button("DetailView/CloseButton", "关闭", () => ShopMenu.instance.backCurrentChoosenItem());

            Group("PayYourMoneyView", 0f, false);
            PayYourMoneyView pay = Add("PayYourMoneyView", typeof(PayYourMoneyView)).GetComponent<PayYourMoneyView>();
            Label("PayYourMoneyView/Panel/GoldBG/Text");
            Packs("PayYourMoneyView/Panel/Packs");
            // Closing runs pay.Hide and then gm.ResumeGame, in that order.
            Button("PayYourMoneyView/Panel/CloseButton", "关闭", pay.Hide, gm.ResumeGame);

            Group("SimpleBuyBallView", 0f, false);
            SimpleBuyBallView simple = Add("SimpleBuyBallView", typeof(SimpleBuyBallView)).GetComponent<SimpleBuyBallView>();
            Label("SimpleBuyBallView/Panel/GoldBG/Text");
            Button("SimpleBuyBallView/Panel/CloseButton", "关闭", simple.Hide);

            Group("OnGameBoughtView", 0f, false);
            OnGameBoughtView bought = Add("OnGameBoughtView", typeof(OnGameBoughtView)).GetComponent<OnGameBoughtView>();
            Label("OnGameBoughtView/des");
            Button("OnGameBoughtView/BuyButton", LanguageManager.Buy, bought.BuyBall);
            // As with the pay view, closing hides the view first and then resumes the game.
            Button("OnGameBoughtView/CloseButton", "关闭", bought.Hide, gm.ResumeGame);

            // The exchange menu starts visible at alpha 1, unlike the popups above.
            Group("ExchangeMenu");
            ExchangeMenu exchange = Add("ExchangeMenu", typeof(ExchangeMenu)).GetComponent<ExchangeMenu>();
            Add("ExchangeMenu/Panel/InputField", typeof(InputField));
            Button("ExchangeMenu/Panel/Confirm", "兑换", exchange.OnExchange);
            Button("ExchangeMenu/Panel/CloseButton", "关闭", gm.OnCloseExchangeMenu);

            Add("LineColorView", typeof(Image), typeof(LineColorView));
            Group("LineColorView", 0f, false);
            Add("InfoPopup", typeof(CanvasGroup), typeof(InfoPopup));
            Label("InfoPopup/Text");
            Add("Flash", typeof(Image));
            // Flash is an image that starts invisible and click-through.
            Group("Flash", 0f, false);
        }

        static void BuildRun(GameManager gm)
        {
            Group("HUD");
            // Add after Group reaches the same object, so HUD holds both its CanvasGroup and the
            // HUD script.
            HUD hud = Add("HUD", typeof(HUD)).GetComponent<HUD>();
            Label("HUD/DistancePanel/Distance");
            Label("HUD/DistancePanel/GoldBG/GoldText");
            Label("HUD/SpeedPanel/Speed");
            Add("HUD/LeftArrow", typeof(Image));
            Add("HUD/RightArrow", typeof(Image));
            voiceControl voice = Add("HUD/voiceControl", typeof(voiceControl)).GetComponent<voiceControl>();
            // Button on the voiceControl path adds an Image and a Button to the object that
            // already has the script, and wires its onclick. The null label leaves it without a
            // Text child.
            Button("HUD/voiceControl", null, voice.onclick);
            Add("HUD/voiceControl/Off", typeof(Image));
            Button("HUD/AddCrystal", "+", hud.addSJ);
            Group("HUD/BagView");
            Add("HUD/BagView", typeof(Image), typeof(BagView));
            for (int i = 0; i < 5; i++)
            {
                string item = "HUD/BagView/" + BallNames[i];
                BagItem bagItem = Add(item, typeof(BagItem)).GetComponent<BagItem>();
                Button(item, null, bagItem.onclick);
                Group(item, 1f, false);
                // Add with no types just returns the object. Bag item i sits at x = 54 and y = -40
                // * i, so the fifth item, i = 4, is at y = -160.
                Add(item).transform.localPosition = new Vector3(54, -40 * i, 0);
                Label(item + "/Amount", "0");
            }

            Group("ContinueMenu");
            Add("ContinueMenu", typeof(ContinueMenu));
            Group("ContinueMenu/Panel/NormalScreen");
            foreach (string t in new[] { "Title", "Desc1", "Desc2", "Desc3" }) Label("ContinueMenu/Panel/NormalScreen/" + t);
            // Confirm gets an empty Text child and calls gm.OnContinueButton.
            Button("ContinueMenu/Panel/Confirm", "", gm.OnContinueButton);
            Button("ContinueMenu/Panel/ContinueButton", "看广告继续");
            Button("ContinueMenu/Panel/NoButton", "不用了", gm.OnNoContinueButton);

            Group("RestartMenu");
            RestartMenu restart = Add("RestartMenu", typeof(RestartMenu)).GetComponent<RestartMenu>();
            foreach (string screen in new[] { "NormalScreen", "NewRecordScreen" })
            {
                string s = "RestartMenu/Panel/" + screen + "/";
                // n is the suffix for the label names: empty on NormalScreen and 1 on
                // NewRecordScreen. So the normal screen gets Bonus, BonusImg and BonusCount, and
                // the record screen gets Bonus1, BonusImg1 and BonusCount1.
                string n = screen == "NormalScreen" ? "" : "1";
                Group("RestartMenu/Panel/" + screen);
                // Only the normal screen has distance and record lines; the new record screen has
                // a single NewRecordMeters line. Both screens get RankText and RankNum.
                if (n == "") { Label(s + "DistanceMeters"); Label(s + "RecordMeters"); }
                else Label(s + "NewRecordMeters");
                Label(s + "Bonus" + n, "奖励");
                Add(s + "BonusImg" + n, typeof(Image));
                Label(s + "BonusCount" + n);
                Label(s + "RankText", "排名");
                Label(s + "RankNum");
            }
            Button("RestartMenu/Panel/ShareButton", "分享", restart.Share);
            // The bonus tip sits directly under RestartMenu, outside Panel.
            Label("RestartMenu/TBonusTip/Text");
            Button("RestartMenu/Panel/RestartButton", "再来一次", gm.OnRestartButton);
            Button("RestartMenu/Panel/HomeButton", "主菜单", gm.OnCloseExchangeMenu);
        }
    }
}
