// Stands in for the editor's scenes and prefabs: just the objects, components, tags and values that the scripts look up or need.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class Scenes
{
    internal static readonly string[] buildOrder = { "Start", "Menu", "Game" };

    static GameObject Node(GameObject parent, string name, float x, float y, params Type[] types)
    {
        GameObject go = new GameObject(name);
        if (parent != null) { go.transform.SetParent(parent.transform); }
        go.transform.localPosition = new Vector3(x, y, 0);
        foreach (Type type in types) { go.AddComponent(type); }
        return go;
    }

    static GameObject Node(GameObject parent, string name, params Type[] types) { return Node(parent, name, 0, 0, types); }

    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static GameObject Label(GameObject parent, string name, string text, float x = 0, float y = 0)
    {
        GameObject go = Node(parent, name, x, y, typeof(UILabel));
        go.GetComponent<UILabel>().text = text;
        return go;
    }

    static GameObject Sprite(GameObject parent, string name, string spriteName, int width, int height, float x = 0, float y = 0)
    {
        GameObject go = Node(parent, name, x, y, typeof(UISprite));
        UISprite sprite = go.GetComponent<UISprite>();
        sprite.spriteName = spriteName;
        sprite.width = width;
        sprite.height = height;
        return go;
    }

    static void Tween<T>(GameObject go, Vector3 from, Vector3 to, float duration, UITweener.Style style = UITweener.Style.Once) where T : UITweener
    {
        UITweener tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.style = style;
        if (tween is TweenScale) { ((TweenScale)tween).from = from; ((TweenScale)tween).to = to; }
        if (tween is TweenPosition) { ((TweenPosition)tween).from = from; ((TweenPosition)tween).to = to; }
        if (tween is TweenRotation) { ((TweenRotation)tween).from = from; ((TweenRotation)tween).to = to; }
        if (tween is TweenAlpha) { ((TweenAlpha)tween).from = from.x; ((TweenAlpha)tween).to = to.x; }
    }

    static void Circle(GameObject go, float radius, bool trigger)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = trigger;
    }

    static void Box(GameObject go, float width, float height, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static void Wall(GameObject root, string name, string tag, float x, float y, float width, float height)
    {
        GameObject go = Node(root, name, x, y);
        go.tag = tag;
        Box(go, width, height, false);
    }

    /// <summary>
    /// Any name other than Start or Menu builds the game scene, while Unity refuses to load a scene
    /// missing from the build settings and logs an error.
    /// </summary>
    internal static List<GameObject> Build(string scene)
    {
        switch (scene)
        {
            case "Start": return StartScene();
            case "Menu": return MenuScene();
            default: return GameScene();
        }
    }

    static List<GameObject> StartScene()
    {
        GameObject root = Node(null, "UI Root", typeof(UIRoot));
        GameObject bg = Node(root, "bg", typeof(UIWidget), typeof(MatchScreen));
        bg.GetComponent<UIWidget>().height = 720;
        return new List<GameObject> { root, Node(null, "MusicManager", typeof(MusicManager)), Node(null, "UmengManager", typeof(UmengManager)) };
    }

    static List<GameObject> MenuScene()
    {
        GameObject root = Node(null, "UI Root", typeof(UIRoot), typeof(AudioSource), typeof(ExitGame));
        GameObject menu = Node(root, "menuFace", typeof(Menu));
        Node(menu, "startBtn", 0, -200, typeof(UIButton), typeof(UIPlaySound));
        Node(menu, "shopBtn", 300, -200, typeof(UIButton), typeof(UIPlaySound));
        Node(menu, "musicBtn", 560, 300, typeof(UIButton), typeof(UISprite), typeof(UIPlaySound));
        Label(Node(menu, "nameSprite", 0, -80), "nameLabel", "");
        GameObject info = Node(menu, "playerInfo", -450, 280);
        Node(info, "headFrame", typeof(UIButton));
        Node(info, "redPoint");
        Label(info, "nameLabel", "", 120, 20);
        Label(info, "lvLabel", "Lv.1", 120, -20);
        Label(info, "expLabel", "0/20", 220, -20);
        Label(info, "goldLabel", "", 400, 0);
        Node(info, "expSlider", 220, -40, typeof(UISlider));

        GameObject shop = Off(Node(root, "shopFace", 1280, 0, typeof(ShopFace)));
        Tween<TweenPosition>(shop, new Vector3(1280, 0), Vector3.zero, 0.3f);
        GameObject scroll = Node(shop, "Scroll View", typeof(UIScrollView));
        GameObject roles = Node(scroll, "roles", typeof(UIDragScrollView));
        roles.GetComponent<UIDragScrollView>().scrollView = scroll.GetComponent<UIScrollView>();
        for (int i = 0; i < 7; i++)
        {
            GameObject item = Node(roles, "item_" + i, -450 + 300 * i, 0, typeof(RoleShow));
            Label(Node(item, "getBtn", 0, -150, typeof(UIButton), typeof(UISprite), typeof(UIPlaySound), typeof(UIButtonScale)), "Label", "");
            Label(item, "nameLabel", "", 0, 150);
            Label(item, "priceLabel", "", 0, -100);
            Node(item, "starSprite");
        }
        Node(shop, "backBtn", -560, 300, typeof(UIButton), typeof(UIPlaySound));
        Label(Node(shop, "goldSprite", 450, 300), "goldLabel", "");
        GameObject hint = Off(Node(shop, "GetRoleHintFace", typeof(GetRoleHintFace)));
        GameObject container = Node(hint, "container");
        container.transform.localScale = Vector3.zero;
        Tween<TweenScale>(container, Vector3.zero, new Vector3(1, 1, 1), 0.2f);
        Node(container, "starSprite", 0, 60);
        Label(container, "priceLabel", "", 0, -60);
        Node(container, "closeBtn", 200, 150, typeof(UIButton), typeof(UIPlaySound));
        Node(container, "confirmBtn", 0, -150, typeof(UIButton), typeof(UIPlaySound));
        GameObject notEnough = Sprite(hint, "goldNotEnough", "金币不足", 300, 60);
        Tween<TweenAlpha>(notEnough, Vector3.zero, new Vector3(1, 0), 0.5f);

        GameObject guide = Off(Node(root, "guideFace", typeof(GuideFace)));
        Tween<TweenScale>(guide, new Vector3(1, 1, 1), Vector3.zero, 0.3f);
        guide.AddComponent<UI2DSprite>();
        guide.GetComponent<GuideFace>().nextSprite = new UnityEngine.Sprite { name = "guide_1" };
        Sprite(guide, "nextBtn", "nextBtn", 150, 60, 500, -300).AddComponent<UIButton>();
        Off(Sprite(guide, "finishBtn", "finishBtn", 150, 60, 500, -300)).AddComponent<UIButton>();
        return new List<GameObject> { root };
    }

    static List<GameObject> GameScene()
    {
        GameObject root = Node(null, "UI Root", typeof(UIRoot), typeof(GameManager));
        Sprite(root, "bg", "bg", 1280, 1280);
        Node(root, "DiamondManager", typeof(DiamondManager));
        Node(root, "Left", typeof(FoodManager)).GetComponent<FoodManager>().direction = FoodManager.Direction.Left;
        Node(root, "Right", typeof(FoodManager)).GetComponent<FoodManager>().direction = FoodManager.Direction.Right;
        Wall(root, "River", "River", 0, 0, 80, 1500);
        Wall(root, "Boundary", "Boundary", -700, 0, 100, 1500);
        Wall(root, "Boundary", "Boundary", 700, 0, 100, 1500);
        Wall(root, "Boundary", "Boundary", 0, 700, 1500, 100);
        Wall(root, "Boundary", "Boundary", 0, -700, 1500, 100);
        float[] obstacleY = { 150, -150, 450 };
        Transform[] obstacleA = new Transform[3], obstacleB = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            obstacleA[i] = Obstacle(root, -250, obstacleY[i]);
            obstacleB[i] = Obstacle(root, 250, obstacleY[i]);
        }
        root.GetComponent<GameManager>().obstacleA = obstacleA;
        root.GetComponent<GameManager>().obstacleB = obstacleB;

        GameObject camera = Node(root, "Camera", typeof(AudioSource), typeof(CameraFollow));
        Node(Node(camera, "Joystick", -500, -250), "thumb");
        Sprite(camera, "tongueBtn", "tongueBtn", 120, 120, 550, -250).AddComponent<UIEventListener>();
        Sprite(camera, "pawBtn", "pawBtn", 120, 120, 400, -250).AddComponent<UIEventListener>();
        Off(Sprite(camera, "mark", "mark", 1280, 720));
        GameObject rebirth = Off(Sprite(camera, "rebirthTime", "rebirthTime", 200, 200));
        rebirth.AddComponent<UISpriteAnimation>();
        Label(Node(rebirth, "describe", 0, -150), "describeLabel", "");
        GameObject crown = Sprite(camera, "crown", "crown", 60, 40);
        Tween<TweenScale>(crown, Vector3.zero, new Vector3(1, 1, 1), 0.3f);

        GameObject score = Node(camera, "scoreFace", typeof(ScoreFace));
        Label(Node(score, "teamAWeightSprite", -150, 320), "teamALabel", "0");
        Label(Node(score, "teamBWeightSprite", 150, 320), "teamBLabel", "0");
        GameObject playerInfo = Node(score, "playerInfo", -500, 320);
        Label(playerInfo, "weightLabel", "10");
        Label(playerInfo, "killLabel", "0", 0, -40);
        GameObject timer = Label(score, "timerLabel", "03 : 30", 0, 260);
        Tween<TweenScale>(timer, new Vector3(1, 1, 1), new Vector3(1.3f, 1.3f, 1), 0.5f, UITweener.Style.PingPong);
        GameObject timerSprite = Sprite(score, "timerSprite", "timerRed", 200, 60, 0, 260);
        timerSprite.GetComponent<UISprite>().alpha = 0;
        Tween<TweenAlpha>(timerSprite, Vector3.zero, new Vector3(1, 0), 0.5f, UITweener.Style.PingPong);
        GameObject rank = Node(score, "realRankContainer", 500, 300);
        for (int i = 0; i < 10; i++)
        {
            GameObject row = Node(rank, "rank_" + i, 0, -30 * i, typeof(RealRank));
            Label(row, "nameLabel", "");
            Label(row, "killsLabel", "", 100, 0);
        }

        GameObject result = Node(camera, "resultFace", 0, 720, typeof(ResultFace));
        Tween<TweenPosition>(result, new Vector3(0, 720), Vector3.zero, 0.3f);
        for (int i = 0; i < 10; i++)
        {
            GameObject row = Node(result, "row_" + i, i < 5 ? -320 : 320, 200 - 90 * (i % 5), typeof(ScoreInfo));
            Node(row, "headFrame", -200, 0, typeof(UIWidget));
            Label(row, "nameLabel", "", -80, 0);
            Label(row, "weightLabel", "", 60, 0);
            Label(row, "killsLabel", "", 160, 0);
            Off(Sprite(row, "mvp", "mvp", 60, 40));
        }
        Node(result, "backBtn", -200, -300, typeof(UIButton));
        Node(result, "restartBtn", 200, -300, typeof(UIButton));
        Label(result, "teamAWeightLabel", "", -320, 300);
        Label(result, "teamBWeightLabel", "", 320, 300);
        Sprite(result, "resultSprite", "", 300, 100, 0, 300);

        GameObject reward = Off(Sprite(camera, "rewardFace", "rewardFace", 600, 500));
        reward.transform.localScale = Vector3.zero;
        Tween<TweenScale>(reward, Vector3.zero, new Vector3(1, 1, 1), 0.3f);
        reward.AddComponent<AudioSource>();
        reward.AddComponent<RewardFace>();
        Sprite(reward, "headFrame", "headFrame", 150, 150, 0, 100);
        Sprite(reward, "resultSprite", "", 300, 100, 0, 220);
        Node(reward, "confirmBtn", 0, -200, typeof(UIButton));
        Label(reward, "lvLabel", "", -150, -50);
        Label(reward, "goldLabel", "", 150, -50);
        GameObject exp = Node(reward, "exp", 0, -120);
        Label(exp, "expLabel", "");
        Node(exp, "expSlider", typeof(UISlider));
        return new List<GameObject> { root };
    }

    static Transform Obstacle(GameObject root, float x, float y)
    {
        GameObject go = Sprite(root, "Obstacle", "obstacle", 80, 80, x, y);
        go.tag = "Obstacle";
        Circle(go, 40, false);
        return go.transform;
    }

    /// <summary>The prefab at a path under Prefab/, or null.</summary>
    internal static Func<GameObject> Prefab(string path)
    {
        string[] parts = path.Split('/');
        int index;
        if (parts.Length == 2 && parts[1].StartsWith("role_") && int.TryParse(parts[1].Substring(5), out index) && index >= 0 && index < 7)
        {
            if (parts[0] == "role") { return () => Role(index); }
            if (parts[0] == "shop") { return () => Portrait(index); }
            return null;
        }
        switch (path)
        {
            case "nameLabel": return () => Label(null, "nameLabel", "", 0, 80);
            case "attack": return Attack;
            case "triggerView": return () => { GameObject go = Node(null, "triggerView", typeof(TriggerView)); Circle(go, 100, true); return go; };
            case "boomEffect": return BoomEffect;
            case "outerGlow":
            case "guideSprite":
            case "resultFaceRedFrame": return () => Sprite(null, path, path, 220, 220);
            case "view": return () => Node(null, "view");
            case "food": return () => { GameObject go = Sprite(null, "food", "food", 50, 50); Circle(go, 25, true); go.AddComponent<Food>(); return go; };
            case "diamond": return Diamond;
        }
        return null;
    }

    static GameObject Role(int index)
    {
        GameObject role = Sprite(null, "role_" + index, "role_" + index, 200, 200);
        Circle(role, 100, false);
        role.AddComponent<Rigidbody2D>();
        role.AddComponent<AudioSource>();
        role.AddComponent<RoleFunction>();
        Sprite(role, "eyeSprite", "", 120, 60, 0, 40);
        GameObject tip = Sprite(Node(role, "tongueParent", typeof(TongueParent)), "tongue", "tongue", 60, 60);
        Circle(tip, 30, true);
        tip.AddComponent<Tongue>();
        if (index == 4) { Role4(role); }
        return role;
    }

    static GameObject Portrait(int index)
    {
        GameObject role = Sprite(null, "role_" + index, "role_" + index + "_shop", 200, 200);
        Sprite(role, "eyeSprite", "role_" + index + "_eye_0", 120, 60);
        if (index == 4) { Role4(role); }
        return role;
    }

    static void Role4(GameObject role)
    {
        role.AddComponent<Role_4_Anim>();
        Sprite(role, "trail", "role_4_trail", 60, 100, 0, -110);
        Sprite(role, "forwardFoot", "role_4_foot", 40, 40, 60, 50);
        Sprite(role, "rearFoot", "role_4_foot", 40, 40, 60, -50);
    }

    static GameObject Attack()
    {
        GameObject attack = Node(null, "attack", 0, 200, typeof(Paw));
        Tween<TweenRotation>(attack, new Vector3(0, 0, 60), new Vector3(0, 0, -60), 0.2f);
        Box(attack, 350, 350, true);
        GameObject effect = Sprite(Node(attack, "weapEffect"), "weapEffect", "weapEffect_0", 300, 300);
        effect.AddComponent<UISpriteAnimation>();
        return attack;
    }

    static GameObject BoomEffect()
    {
        GameObject boom = Sprite(null, "boomEffect", "boom_0", 300, 300);
        boom.AddComponent<UISpriteAnimation>();
        Tween<TweenAlpha>(boom, new Vector3(1, 0), Vector3.zero, 0.5f);
        boom.AddComponent<AudioSource>();
        boom.AddComponent<BoomEffect>();
        return boom;
    }

    static GameObject Diamond()
    {
        GameObject gem = Sprite(null, "diamond", "diamond", 30, 30);
        Tween<TweenScale>(gem, Vector3.zero, new Vector3(1, 1, 1), 0.3f);
        Box(gem, 40, 40, true);
        gem.GetComponent<BoxCollider2D>().enabled = false;
        gem.AddComponent<Diamond>();
        return gem;
    }
}
