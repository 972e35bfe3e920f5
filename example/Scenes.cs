using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes Home, SelectLevel and GamePlay in code, as the scene files would: the
/// objects with the scripts, every field that they read, and the prefabs.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The panels that the screen lists when they are open.
    /// </summary>
    public static readonly string[] Panels = { "Popup", "MagicWheel", "PauseGame", "GameOver", "Win" };

    /// <summary>
    /// The effects that the screen lists while they are visible.
    /// </summary>
    public static readonly string[] Effects = { "Normal", "BrustFile", "ThunderLine", "EffecBall", "EffectJar" };

    /// <summary>
    /// Layer names are set before any NameToLayer call, which would not find Ball2 or Wall
    /// otherwise. Ball2 then ignores Default, Ignore Raycast and itself, so it still meets the Wall
    /// layer, where the walls and jars sit.
    /// </summary>
    public static void Register()
    {
        // The project's settings: ball layers, and falling balls (Ball2) pass through all but the
        // walls and the jars.
        LayerMask.names[8] = "Ball2";
        LayerMask.names[9] = "Wall";
        int ball2 = LayerMask.NameToLayer("Ball2");
        Physics2D.IgnoreLayerCollision(ball2, LayerMask.NameToLayer("Default"));
        Physics2D.IgnoreLayerCollision(ball2, LayerMask.NameToLayer("Ignore Raycast"));
        Physics2D.IgnoreLayerCollision(ball2, ball2);
        Engine.RegisterScene("Home", Home);
        Engine.RegisterScene("SelectLevel", SelectLevel);
        Engine.RegisterScene("GamePlay", GamePlay);
    }

    static Sprite Blank(string name, float width = 1f, float height = 1f)
    {
        return new Sprite(name, width, height);
    }

    /// <summary>
    /// Position is set after SetParent, so x and y are world coordinates. For example, DirectObj2
    /// at y -3.8 under DirectObj at y -3.8 gets local y 0.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    static Image Img(string name, Transform parent, float x = 0f, float y = 0f)
    {
        Image image = Obj(name, parent, x, y).AddComponent<Image>();
        image.sprite = Blank(name);
        return image;
    }

    static Button Btn(string name, Transform parent, float x = 0f, float y = 0f)
    {
        return Img(name, parent, x, y).gameObject.AddComponent<Button>();
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Panels start hidden; Scenes.Panels lists them only while they are open.
    /// </summary>
    static GameObject Panel(string name, Transform parent)
    {
        GameObject panel = Img(name, parent).gameObject;
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// The box has no parent, so its x and y are world coordinates. It is solid unless trigger is
    /// true.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, string tag = "Untagged", bool trigger = false)
    {
        GameObject go = Obj(name, null, x, y);
        go.tag = tag;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    static Animator Animation(GameObject go, string clipEvent, float clipLength)
    {
        Animator animator = go.AddComponent<Animator>();
        animator.clipEvent = clipEvent;
        animator.clipLength = clipLength;
        return animator;
    }

    /// <summary>
    /// Returns the same object, so a call can register and keep building it in one line.
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        Engine.Prefab(go);
        return go;
    }

    static void Home()
    {
        GameObject sound = Obj("ManagerSound");
        ManagerSound ms = sound.AddComponent<ManagerSound>();
        sound.AddComponent<AudioSource>();
        // Each sound gets its own child object, because GetComponent on ManagerSound's object
        // would only return the first AudioSource.
        ms.SoundWin = Obj("SoundWin", sound.transform).AddComponent<AudioSource>();
        ms.SoundGameOver = Obj("SoundGameOver", sound.transform).AddComponent<AudioSource>();
        ms.SoundBallBreak = Obj("SoundBallBreak", sound.transform).AddComponent<AudioSource>();

        Transform canvas = Obj("Canvas").transform;
        HomeControl home = canvas.gameObject.AddComponent<HomeControl>();
        home.BtnPlay = Btn("BtnPlay", canvas, 0f, 1f);
        home.BtnMusic = Btn("BtnMusic", canvas, -1f, -2f);
        home.BtnSound2 = Btn("BtnSound2", canvas, 1f, -2f);
        home.BtnShare = Btn("BtnShare", canvas, 0f, -3f);
        home.BtnExit = Btn("BtnExit", canvas, 0f, -4f);
        // The button's image holds the same sprite object as SoundOn, so it starts in the on
        // state.
        home.SoundOn = home.BtnSound2.GetComponent<Image>().sprite = Blank("SoundOn");
        home.SoundOff = Blank("SoundOff");
        home.MusicOn = home.BtnMusic.GetComponent<Image>().sprite = Blank("MusicOn");
        home.MusicOff = Blank("MusicOff");

        EyeAnimation eyes = canvas.gameObject.AddComponent<EyeAnimation>();
        eyes.eye1 = Img("Eye1", canvas).gameObject;
        eyes.eye2 = Img("Eye2", canvas).gameObject;
        // Only Eye1 shows at start.
        eyes.eye2.SetActive(false);
    }

    static void SelectLevel()
    {
        Transform canvas = Obj("Canvas").transform;
        ManagerSelectLevel select = canvas.gameObject.AddComponent<ManagerSelectLevel>();
        select.BtnBack = Btn("BtnBack", canvas);
        select.BtnSpin = Btn("BtnSpin", canvas);
        select.BtnPre = Btn("BtnPre", canvas);
        select.MagicWheel = Panel("MagicWheel", canvas);
        // The exit button is a child of the wheel panel, so it hides with it.
        select.BtnExit = Btn("BtnWheelExit", select.MagicWheel.transform);

        select.Popup = Panel("Popup", canvas);
        ManagerPopup popup = select.Popup.AddComponent<ManagerPopup>();
        Transform p = select.Popup.transform;
        popup.BtnExit = Btn("BtnExit", p);
        popup.BtnGo = Btn("BtnGo", p);
        popup.LevelGame = Txt("PopupLevel", p);
        popup.Star1 = Img("PopupStar1", p);
        popup.Star2 = Img("PopupStar2", p);
        popup.Star3 = Img("PopupStar3", p);
        popup.starOn = Blank("starOn");
        popup.starOff = Blank("starOff");

        LevelControl levels = Obj("Levels", canvas).AddComponent<LevelControl>();
        levels.LevelOn = Blank("LevelOn");
        // These are the popup's sprite objects, shared rather than new ones.
        levels.StarOn = popup.starOn;
        levels.StarOff = popup.starOff;
        // The template has no parent, so it is not under the canvas. It gets a Label and Star1 to
        // Star3 as children.
        GameObject item = Img("ItemLevel", null).gameObject;
        item.AddComponent<Button>();
        item.AddComponent<ItemLevel>();
        Txt("Label", item.transform);
        for (int i = 1; i <= 3; i++)
        {
            Img("Star" + i, item.transform);
        }
        levels.ItemLevelPrefab = Prefab(item);
    }

    static void GamePlay()
    {
        // The controller comes first: its Start sets what the others' Start reads.
        ManagerController mc = Obj("ManagerController").AddComponent<ManagerController>();
        mc.BallImgs = new List<Sprite>();
        // Thirteen sprites, Ball0 to Ball12, each 0.6 wide, which matches the ball's circle radius
        // of 0.3.
        for (int i = 0; i <= 12; i++)
        {
            mc.BallImgs.Add(Blank("Ball" + i, 0.6f, 0.6f));
        }
        mc.Directs = new List<Vector2>();
        mc.May = Obj("May", null, 0f, 6.66f).transform;
        GameObject top = Box("Top", 0f, 6f, 7.4f, 0.2f, "Top");
        // With a kinematic body, Physics2D.Step never moves the box, and a body on it means
        // falling balls do not bounce off it.
        top.AddComponent<Rigidbody2D>().isKinematic = true;
        // The world position stays 6 when parented, so Top sits at local y -0.66 under May at 6.66
        // and moves with May.
        top.transform.SetParent(mc.May);
        mc.LinePos = Obj("LinePos", null, 0f, -3f).transform;
        mc.DirectObj = Obj("DirectObj", null, 0f, -3.8f).transform;
        mc.DirectObj2 = Obj("DirectObj2", mc.DirectObj, 0f, -3.8f).transform;
        mc.SecondBallPos = Obj("SecondBallPos", null, -1.2f, -4.2f).transform;

        // Prefabs: the ball and the effects.
        GameObject normal = Prefab(Obj("Normal"));
        normal.AddComponent<Normalb2>();
        Animation(normal, "DeleteNormal", 0.5f);
        GameObject ball = Prefab(Obj("Ball"));
        ball.tag = "Ball";
        ball.AddComponent<SpriteRenderer>().sprite = mc.BallImgs[0];
        // Kinematic, so the ball does not fall. With its circle disabled it takes no part in
        // contacts or ray casts until a script enables it.
        ball.AddComponent<Rigidbody2D>().isKinematic = true;
        CircleCollider2D circle = ball.AddComponent<CircleCollider2D>();
        circle.radius = 0.3f;
        circle.enabled = false;
        Animation(ball, null, 0.5f);
        // Normal points outside the ball's tree, so Instantiate leaves it on the normal prefab in
        // every copy.
        ball.AddComponent<BallScript>().Normal = normal;
        mc.BallPrefab = ball;
        mc.BrustFile = Prefab(Obj("BrustFile"));
        mc.BrustFile.AddComponent<BrustFire>();
        Animation(mc.BrustFile, "DeleteBall", 0.5f);
        mc.ThunderLine = Prefab(Obj("ThunderLine"));
        mc.EffecBall = Prefab(Obj("EffecBall"));
        mc.EffecBall.AddComponent<DestroysEffect>();
        GameObject textBonus = Prefab(Obj("TextBonus"));
        textBonus.AddComponent<Text>();
        textBonus.AddComponent<TextScore>();
        textBonus.AddComponent<DestroysEffect>();
        textBonus.AddComponent<MeshRenderer>();
        textBonus.AddComponent<ChangeLayer>();

        // The play field: ceiling limit, lines, walls and jars.
        Box("CheckBallNoDown", 0f, 1f, 7f, 0.2f, "Untagged", true).AddComponent<CheckBallNoDown>();
        Box("LineGameOver", 0f, -2.5f, 6.8f, 0.4f, "Untagged", true).AddComponent<LineGameOver>();
        GameObject line = Box("ChecKBall", 0f, 3.5f, 6.8f, 0.02f, "Untagged", true);
        line.AddComponent<ChecKBall>();
        // On Ignore Raycast the line is skipped by RaycastAll and At, and Ball2 bodies pass
        // through it.
        line.layer = LayerMask.NameToLayer("Ignore Raycast");
        // The walls are 0.3 wide at x ±3.56, so their inner faces are at ±3.41.
        Box("WallLeft", -3.56f, 0f, 0.3f, 20f).layer = LayerMask.NameToLayer("Wall");
        Box("WallRight", 3.56f, 0f, 0.3f, 20f).layer = LayerMask.NameToLayer("Wall");
        for (int i = 0; i < 5; i++)
        {
            // The jars sit at x -2.72, -1.36, 0, 1.36 and 2.72. Each is 1.36 wide, so they meet
            // edge to edge across -3.4 to 3.4.
            Jar jar = Box("Jar" + (i + 1), -2.72f + 1.36f * i, -4.7f, 1.36f, 0.4f, "JarLap").AddComponent<Jar>();
            jar.gameObject.layer = LayerMask.NameToLayer("Wall");
            // Jar i gets the jarType whose value is i.
            jar._jar = (Jar.jarType)i;
            jar.TextBonus = textBonus;
            // Placed at the jar's own x, so the effect sits at local (0, 0) under its jar.
            jar.EffectJar = Obj("EffectJar", jar.transform, jar.transform.position.x, -4.7f);
            jar.EffectJar.AddComponent<JarAnimation>();
            Animation(jar.EffectJar, "Hide", 0.5f);
            jar.EffectJar.SetActive(false);
        }

        // The HUD.
        Transform canvas = Obj("Canvas").transform;
        ManagerScore score = canvas.gameObject.AddComponent<ManagerScore>();
        score.TxtScore = Txt("TxtScore", canvas);
        score.TxtHiScore = Txt("TxtHiScore", canvas);
        canvas.gameObject.AddComponent<ManagerCountFire>().countFire = Txt("CountFire", canvas);
        DieuHuong bar = Img("StarBar", canvas).gameObject.AddComponent<DieuHuong>();
        bar.starOn = Blank("starOn");
        bar.starOff = Blank("starOff");
        bar.Star1 = Img("BarStar1", canvas);
        bar.Star2 = Img("BarStar2", canvas);
        bar.Star3 = Img("BarStar3", canvas);
        // The scene file wires this button to SwapsBall.
        Btn("BtnSwap", canvas).onClick.AddListener(() => ManagerController.Instance.SwapsBall());

        ManagerBallBonus bonus = canvas.gameObject.AddComponent<ManagerBallBonus>();
        bonus.BonusSet = Btn("BonusSet", canvas);
        bonus.BonusBallLua = Btn("BonusBallLua", canvas);
        bonus.BonusBongNhieuMau = Btn("BonusBongNhieuMau", canvas);
        bonus.BonusBallBoom = Btn("BonusBallBoom", canvas);
        bonus.Bua = Btn("Bua", canvas);
        // The hammer animation stays off until something enables it.
        bonus.AniBua = bonus.Bua.gameObject.AddComponent<Animator>();
        bonus.AniBua.enabled = false;
        bonus.TxtValueSet = Txt("TxtValueSet", canvas);
        bonus.TxtValueLua = Txt("TxtValueLua", canvas);
        bonus.TxtValueBongNhieuMai = Txt("TxtValueNhieuMau", canvas);
        bonus.TxtValueBoom = Txt("TxtValueBoom", canvas);
        bonus.TxtValueBua = Txt("TxtValueBua", canvas);

        // The top bar and its panels; the panels that fade have an Image on every child.
        ManagerTopBar topBar = canvas.gameObject.AddComponent<ManagerTopBar>();
        topBar.TextLevelGame = Txt("TextLevelGame", canvas);
        topBar.btnPause = Btn("btnPause", canvas);
        topBar.imgBalck = Panel("imgBalck", canvas);
        topBar.PauseGame = Panel("PauseGame", canvas);
        topBar.btnPause_Home = Btn("btnPause_Home", topBar.PauseGame.transform);
        topBar.btnPause_Replay = Btn("btnPause_Replay", topBar.PauseGame.transform);
        topBar.btnPause_Resume = Btn("btnPause_Resume", topBar.PauseGame.transform);
        topBar.GameOver = Panel("GameOver", canvas);
        topBar.BtnGameOver_Home = Btn("BtnGameOver_Home", topBar.GameOver.transform);
        topBar.BtnGameOver_RePlay = Btn("BtnGameOver_RePlay", topBar.GameOver.transform);
        Transform board = Img("GameOverBoard", topBar.GameOver.transform).transform;
        topBar.txtScore = Txt("GameOverScore", board);
        topBar.txtLevel = Txt("GameOverLevel", board);
        topBar.Win = Panel("Win", canvas);
        Transform win = topBar.Win.transform;
        topBar.BtnWin_Home = Btn("BtnWin_Home", win);
        topBar.BtnWin_Replay = Btn("BtnWin_Replay", win);
        topBar.BtnWin_Next = Btn("BtnWin_Next", win);
        topBar.WinScore = Txt("WinScore", win);
        topBar.WinLevel = Txt("WinLevel", win);
        topBar._star = Blank("WinStarOn");
        topBar.lsStar = new List<Image> { Img("WinStar1", win), Img("WinStar2", win), Img("WinStar3", win) };
    }
}
