using I2.Loc;
using UnityEngine;
using static SceneTable;

/// <summary>
/// The defuse and flappy scenes: each scene manager with its game, its result dialog and the dialogs any scene
/// can show (info, rank-up and the rate prompt that follows it).
/// </summary>
public static class MiniGameScenes
{
    public static void BuildDefuse()
    {
        Component[] common = Common();
        // Ten digit keys; the timer bar empties light by light.
        Host.Field(typeof(Bomb), "buttons", 10);
        Host.Field(typeof(TimerBar), "imgs", 10);
        Transform video = ButtonOf<GameResultDialog>("goVideo", "textVideo");
        GameResultDialog result = DialogOf<GameResultDialog>(Dialog.Type.GameResult);
        Under(result, video);
        DialogManager dialogs = GameDialogs(result);
        LocalizationParamsManager level = Label("textLevel", "Defuse.Level");
        Host.Field(typeof(DefuseController), "textLevelParam", level);
        DefuseSceneManager manager = Make<DefuseSceneManager>("DialogManager", dialogs);
        Under(manager, dialogs);
        Under(manager.GetComponentInChildren<DefuseController>(true), level);
        Activate(common);
        Activate(manager);
    }

    /// <summary>
    /// The flappy world in camera units (the camera shows y from -5 to 5): the player with its body and collider,
    /// three obstacle columns of stacked boxes with a gap and a coin in it, the ground that ends a run, and the
    /// scrolling scenery. Obstacles and ground carry the "box" tag; the coins are the only triggers.
    /// </summary>
    public static void BuildFlappy()
    {
        Component[] common = Common();
        Transform video = ButtonOf<FlappyResultDialog>("goMoney", "textButtonVideoParam", Label("textButtonVideo", "Flappy.VideoReward"));
        FlappyResultDialog result = DialogOf<FlappyResultDialog>(Dialog.Type.FlappyResult);
        Under(result, video);
        DialogManager dialogs = GameDialogs(result);

        GameObject playerObject = Piece("FlappyPlayer", 0f, 0.6f, 0.6f, null);
        playerObject.AddComponent<Rigidbody2D>();
        FlappyPlayer player = playerObject.AddComponent<FlappyPlayer>();

        Box[] boxes = new Box[3];
        for (int b = 0; b < boxes.Length; b++)
        {
            Transform[] images = new Transform[9];
            for (int i = 0; i < images.Length; i++)
                images[i] = Piece("image" + i, 0f, 1f, 0.8f, "box").transform;
            Transform coin = Piece("coin", 0f, 0.6f, 0.6f, null).transform;
            coin.GetComponent<BoxCollider2D>().isTrigger = true;
            Host.Field(typeof(Box), "images", images);
            Host.Field(typeof(Box), "coin", coin);
            boxes[b] = Make<Box>();
            boxes[b].transform.localPosition = new Vector3(0f, -4f, 0f);
            Under(boxes[b], images);
            Under(boxes[b], coin);
        }
        BoxGenerator generator = Make<BoxGenerator>("boxes", boxes);
        Under(generator, boxes);

        Host.Field(typeof(Paralax), "spacingX", 2f);
        RepeatedParalax ground = Scenery<RepeatedParalax>(-4.5f, 2f, 1f, "box");
        RepeatedParalax bg = Scenery<RepeatedParalax>(0f, 0f, 0f, null);
        Host.Field(typeof(GeneratedParalax), "sprites", 3);
        Host.Field(typeof(GeneratedParalax), "minMaxY", new[] { 1f, 4f });
        GeneratedParalax clouds = Scenery<GeneratedParalax>(2f, 0f, 0f, null);
        Host.Field(typeof(GeneratedParalax), "minMaxY", new float[0]);
        GeneratedParalax extras = Scenery<GeneratedParalax>(-3.8f, 0f, 0f, null);

        Host.Field(typeof(FlappyController), "player", player);
        Host.Field(typeof(FlappyController), "boxGenerator", generator);
        Host.Field(typeof(FlappyController), "ground", ground);
        Host.Field(typeof(FlappyController), "bg", bg);
        Host.Field(typeof(FlappyController), "clouds", clouds);
        Host.Field(typeof(FlappyController), "groundExtras", extras);
        FlappyController controller = Make<FlappyController>();
        Under(controller, player, generator, ground, bg, clouds, extras);

        Host.Field(typeof(FlappySceneManager), "flappyController", controller);
        FlappySceneManager manager = Make<FlappySceneManager>("DialogManager", dialogs);
        Under(manager, controller, dialogs);
        Activate(common);
        Activate(manager);
    }

    private static DialogManager GameDialogs(Dialog result)
    {
        Host.Field(typeof(RankDialog), "itemPrefab", Prefab(typeof(RankDialogItemUI)));
        return Dialogs(result, DialogOf<InfoDialog>(Dialog.Type.InfoDialog), DialogOf<RankDialog>(Dialog.Type.Rank),
            DialogOf<RateDialog>(Dialog.Type.Rate));
    }

    /// <summary>
    /// An inactive sprite object at height y, with a box collider of that size (none when the width is 0).
    /// </summary>
    private static GameObject Piece(string name, float y, float width, float height, string tag)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<SpriteRenderer>();
        if (width > 0f)
            go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        if (tag != null)
            go.tag = tag;
        go.transform.localPosition = new Vector3(0f, y, 0f);
        return go;
    }

    /// <summary>
    /// A scrolling layer of four sprites at height y.
    /// </summary>
    private static T Scenery<T>(float y, float width, float height, string tag) where T : Paralax
    {
        Transform[] parts = new Transform[4];
        for (int i = 0; i < parts.Length; i++)
            parts[i] = Piece(typeof(T).Name + i, y, width, height, tag).transform;
        T layer = Make<T>("transforms", parts);
        Under(layer, parts);
        return layer;
    }
}
