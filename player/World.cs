// The player's world: scene 0 (loading), the world part of scene 1 (then UiScene for the UI), and the
// prefabs, materials and placeholders the scripts load from Resources. Art is blank: plain materials,
// empty renderers.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// Builds scene 0 and the world objects of scene 1 in code, sets the physics layer matrix, and
/// registers prefab builders and materials under Resources paths. During scene 1 it calls UiScene
/// twice: once for the UI root and once for the manager and panels.
/// </summary>
static class World
{
    // Layers.
    public const int Default = 0, Ui = 9, BallLayer = 12, City = 14, Boards = 15, Cars = 17, Items = 18, BallNoCars = 19, TriggerNoCars = 20;

    // Segment lengths: one loop is 2444.5 (10 roads) or 729.27 (3 low roads), RoadManager.cs:94-125.
    const float RoadLen = 244.45f, LowRoadLen = 243.09f;

    // Scene-1 objects the UI builder may read.
    public static GameObject MainCameraObj, GameControllerObj, PlayerObj, FxManagerObj, SoundManagerObj;

    static PhysicMaterial floorMat;               // shared by RoadManager.FloorMaterial and every road floor

    // ---------------------------------------------------------------- collision matrix
    public static void SetCollisionMatrix()
    {
        // Unity has 32 layers, and IgnoreLayerCollision works on both orders of a pair. After this
        // loop, Default and TriggerNoCars each collide only with Cars, and Ui collides only with
        // itself; for example, Default against City (14) is switched off from both sides. The line
        // below also cuts TriggerNoCars from Cars, which leaves layer 20 with no collision
        // partner.
        for (int l = 0; l < 32; l++)
        {
            if (l != Cars)
            {
                Physics.IgnoreLayerCollision(Default, l, true);       // Ball_Trigger meets cars only
                Physics.IgnoreLayerCollision(TriggerNoCars, l, true);
            }
            if (l != Ui) Physics.IgnoreLayerCollision(Ui, l, true);     // UI colliders are for raycasts only
        }
        Physics.IgnoreLayerCollision(Cars, BallNoCars, true);           // a Perfect shot passes through cars
        Physics.IgnoreLayerCollision(Cars, TriggerNoCars, true);
    }

    // ---------------------------------------------------------------- scene 0
    public static void BuildLoadingScene()
    {
        var root = Go("UI Root").Layer(Ui);
        var uiRoot = Add<UIRoot>(root);
        // UIRoot scales the UI to an active height of 800.
        uiRoot.activeHeight = 800;
        var cam = Go("Camera", root, typeof(Camera)).Layer(Ui);
        Add<UICamera>(cam);
        var slider = Child<UISlider>(root, "Loading_Slider");
        slider.gameObject.Layer(Ui);
        // The slider exists before GameInitiate is added, so it can be handed over straight away.
        var gi = Add<GameInitiate>(Go("GameInitiate"));
        gi.slider = slider;
    }

    // ---------------------------------------------------------------- scene 1
    public static void BuildGameScene()
    {
        // Camera rig (CameraController) carrying the main camera; the views it eases between.
        var views = Go("Camera_Views");
        // Camera_Rig below repeats these values and the 12-degree pitch, matching the aim view
        // that CameraController.Awake selects.
        var normal = Go("NormalView", views).At(0, 22.5f, -7.5f);
        normal.transform.localEulerAngles = new Vector3(12f, 0, 0);
        var ballView = Go("BallView", views).At(1.5f, 21f, -2.5f);
        var missionView = Go("MissionView", views).At(-2.5f, 21.5f, 3f);
        missionView.transform.localEulerAngles = new Vector3(5f, 150f, 0);
        var playerView = Go("PlayerView", views).At(-1.2f, 21.2f, 3f);
        playerView.transform.localEulerAngles = new Vector3(5f, 180f, 0);
        var camRig = Go("Camera_Rig").At(0, 22.5f, -7.5f);
        camRig.transform.localEulerAngles = new Vector3(12f, 0, 0);
        // CameraController.Awake takes the first Camera in the rig's children as camTra, the
        // transform that ShowShakeTween shakes.
        MainCameraObj = Go("Main Camera", camRig, typeof(Camera)).Tag("MainCamera");
        var camCtrl = Add<CameraController>(camRig);
        camCtrl.TargetRota = Go("TargetRota").At(0, 20.35f, 0).transform;
        camCtrl.NormalView = normal.transform;
        camCtrl.BallView = ballView.transform;
        camCtrl.MissionView = missionView.transform;
        camCtrl.PlayerView = playerView.transform;

        // UIRoot + UI camera.
        UiScene.BuildRoot();

        // SoundManager: one AudioSource child per field.
        SoundManagerObj = Go("SoundManager");
        var sound = Fill(Add<SoundManager>(SoundManagerObj));
        // The true argument includes inactive sources. Each AudioSource gets a new 1-second clip
        // named after its object.
        foreach (var src in SoundManagerObj.GetComponentsInChildren<AudioSource>(true))
            src.clip = new AudioClip { name = src.gameObject.name, length = 1f };
        // Value returns the Bgm field as an object, hence the cast. The field must hold an
        // AudioSource, or the cast throws.
        var bgm = (AudioSource)Value(sound, "Bgm");
        bgm.loop = true;
        bgm.volume = 0f;                                            // fades in (SoundManager.IEChangeBgmState)

        // FxManager.
        FxManagerObj = Go("FxManager");
        Fill(Add<FxManager>(FxManagerObj));

        // Player: Animation + PlayerAnimator + PlayerController, skeleton with TransDicts, clubs, fx.
        BuildPlayer();

        // GameController + MissionManager (before SwingController, RoadManager, UI_Misc, UI_Upgrade).
        var swingRoot = Go("Swing").At(0, 20.35f, 0);               // GameController.SwingTra: slides out when hidden
        GameControllerObj = Go("GameController");
        var gc = Add<GameController>(GameControllerObj);
        gc.CurMissionManager = Add<MissionManager>(GameControllerObj);
        gc.SwingTra = swingRoot.transform;
        gc.camController = camCtrl;
        // PlayerObj is read here, so BuildPlayer must run first; otherwise this GetComponent call
        // is made on null.
        gc.playerAnimator = PlayerObj.GetComponent<PlayerAnimator>();
        // ballCam is set by name through Set, not by plain assignment like the fields above.
        Set(gc, "ballCam", MainCameraObj.GetComponent<Camera>());

        // BestFlagObj (active; RoadManager.Awake shows or hides it).
        var best = Add<BestFlagObj>(Go("BestFlag"));
        best.disLabel = Child<UILabel>(best.gameObject, "Distance_Label");
        Go("Flag", best.gameObject);

        // ItemsToolManager.
        var items = Add<ItemsToolManager>(Go("ItemsToolManager"));
        // AirItems becomes ItemsToolManager's AirParentTra.
        items.AirParentTra = Go("AirItems", items.gameObject).transform;

        // RoadManager with Border and cloud.
        RenderSettings.skybox = Mat("Skybox");
        var roadObj = Go("RoadManager");
        var border = Go("Border", roadObj);
        // The walls are given x = -560 and 560, inside the floor's 1200-wide collider, and are on
        // City like the floor.
        Wall("Collider_L", border, -560f);
        Wall("Collider_R", border, 560f);
        var cloud = Go("cloud", roadObj);
        for (int i = 0; i < 4; i++) Go("Cloud_" + i, cloud, typeof(MeshRenderer));
        // RoadManager is added only after BestFlag exists and receives it.
        // CameraController.CameraFixedUpdate later reaches the same BestObj through gc.road.
        var road = Add<RoadManager>(roadObj);
        road.BestObj = best;
        road.FloorMaterial = FloorMat;
        gc.road = road;

        // SwingController: the aim, under the sliding Swing root.
        var aim = Go("Aim", swingRoot);
        Go("Aim_Arrow", aim, typeof(MeshRenderer)).At(0, 0, 3f);
        gc.swingController = Add<SwingController>(aim);

        // ArrowAnimation, Platform, and the scene-only components, each on one object.
        var arrow = Go("Arrow").At(0, 20f, 2f);
        // Mat builds a new Material on each call, so the two arrow pieces get two separate
        // materials that only share the name arrow.
        for (int i = 0; i < 2; i++) Go("Arrow_" + i, arrow, typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterials = new[] { Mat("arrow") };
        Add<ArrowAnimation>(arrow);
        Add<Platform>(Go("Platform"));
        BuildDecor();

        // UIManager and the panels.
        UiScene.BuildManagerAndPanels();
    }

    static void BuildPlayer()
    {
        PlayerObj = Go("Player").At(-1.2f, 20f, -0.4f);
        var anim = Add<Animation>(PlayerObj);
        // Animation events are sent by function name to components on the Animation's own object,
        // so PlayerAnimator and PlayerController sit on PlayerObj beside it. In the 1.5 s Swing
        // clip, OnAnimationSpeedChange gets 0.3 at 0.4 s, and OnSwingMethodCalled runs at 0.8 s.
        anim.AddClip(Clip("Swing", 1.5f, WrapMode.Once,
            Event(0.4f, "OnAnimationSpeedChange", 0.3f),   // Perfect wind-up slows down (PlayerAnimator.cs:112)
            Event(0.8f, "OnSwingMethodCalled")), "Swing");  // the hit
        anim.AddClip(Clip("standby_2", 2f, WrapMode.Loop), "standby_2");
        anim.AddClip(Clip("idle", 2f, WrapMode.Loop), "idle");
        var animator = Add<PlayerAnimator>(PlayerObj);
        var pc = Add<PlayerController>(PlayerObj);

        // Arguments run before the call they feed, so each nested Bone call appends a parent
        // before its child. The order is Pelvis then Spine, Neck then Head, and per side UpperArm,
        // Forearm, Hand, Thigh, Calf, Foot, left before right. This gives 17 transforms in the
        // same order as DefaultBoneNames, index by index.
        var bones = new List<Transform>();
        var hip = Bone("Bip001", PlayerObj.transform, bones, 0, 1f);
        var spine = Bone("Bip001 Spine", Bone("Bip001 Pelvis", hip, bones, 0, 0), bones, 0, 0.3f);
        Bone("Bip001 Head", Bone("Bip001 Neck", spine, bones, 0, 0.5f), bones, 0, 0.2f);
        Transform rHand = null;
        foreach (var side in new[] { "L", "R" })
        {
            // The thighs take half of x, ±0.1, against ±0.2 for the upper arms.
            float x = side == "L" ? -0.2f : 0.2f;
            var hand = Bone("Bip001 " + side + " Hand", Bone("Bip001 " + side + " Forearm",
                Bone("Bip001 " + side + " UpperArm", spine, bones, x, 0.4f), bones, 0, -0.3f), bones, 0, -0.3f);
            // Only the right hand is kept, and both clubs are made on it.
            if (side == "R") rHand = hand;
            Bone("Bip001 " + side + " Foot", Bone("Bip001 " + side + " Calf",
                Bone("Bip001 " + side + " Thigh", hip, bones, x / 2, 0), bones, 0, -0.45f), bones, 0, -0.45f);
        }
        Add<TransDicts>(hip.gameObject).boneList = bones;   // the same names as DefaultBoneNames

        pc.ModelOneObj = Club("Club_1", rHand);
        pc.ModelTwoObj = Club("Club_2", rHand);
        pc.TargetRenderObjList = new List<GameObject> { null };   // slot 0 takes the skin (PlayerController.cs:277)

        // Hit_Fx and Power_Fx reach PlayerAnimator by field name through Set.
        var hitFx = Child<ParticleSystem>(PlayerObj, "Hit_Fx");
        var powerFx = Child<ParticleSystem>(PlayerObj, "Power_Fx");
        Set(animator, "hitFx", hitFx);
        Set(animator, "powerFx", powerFx);
    }

    /// <summary>
    /// Appends the new bone to all and returns it, so calls can be nested inside one another.
    /// </summary>
    static Transform Bone(string name, Transform parent, List<Transform> all, float x, float y)
    {
        var t = Go(name, parent).At(x, y, 0).transform;
        all.Add(t);
        return t;
    }

    /// <summary>
    /// Each club gets a fresh club_0 material from Mat, not one of the club_i materials registered
    /// in RegisterPrefabs.
    /// </summary>
    static GameObject Club(string name, Transform hand)
    {
        var club = Go(name, hand, typeof(MeshRenderer));
        club.GetComponent<MeshRenderer>().sharedMaterials = new[] { Mat("club_0") };
        return club;
    }

    // Scene-only components: each moves or sizes one object of its own.
    static void BuildDecor()
    {
        var decor = Go("Decor");
        var windmill = Add<RotationAnima>(Go("Windmill", decor, typeof(MeshRenderer)).At(-40, 20, 60));
        windmill.IsZ = true; windmill.Speed = 30f;
        var balloon = Add<PosAnima>(Go("Balloon", decor, typeof(MeshRenderer)).At(30, 40, 80));
        balloon.mCurStyle = PosAnima.Style.PingPong; balloon.IsY = true; balloon.Speed = 0.25f; balloon.Maxoffset = 5f;
        var sign = Add<RotationAngleAnima>(Go("Sign", decor, typeof(MeshRenderer)).At(12, 20, 10));
        sign.mCurStyle = RotationAngleAnima.Style.PingPong; sign.IsZ = true; sign.Speed = 0.5f; sign.MaxAngle = 10f;
        Add<xuanzhuan>(Go("Fan", decor, typeof(MeshRenderer)).At(-12, 22, 10));
        var shake = Add<TestShake>(Go("Shake_Board", decor, typeof(MeshRenderer)).At(8, 22, 20));
        shake.Isrun = true;
        Add<CubePoint>(Go("CubePoint", decor).At(0, 25, 0));
        Add<GameSettingManager>(Go("GameSettingManager", decor));

        // WaypointCam is added only after its four points, WP_0 to WP_3, have been created.
        var waypoints = Go("Waypoints", decor).At(0, 60, 300);
        Go("WP_0", waypoints).At(-100, 0, 0);
        Go("WP_1", waypoints).At(0, 20, 150);
        Go("WP_2", waypoints).At(100, 0, 0);
        Go("WP_3", waypoints).At(0, -20, -150);
        Add<WaypointCam>(waypoints);
        var fly = Add<FlyCam>(Go("FlyCam", decor, typeof(MeshRenderer)).At(-100, 60, 300));
        fly.moveSpeed = 20f;
    }

    static void Wall(string name, GameObject border, float x)
    {
        var wall = Go(name, border).At(x, 50f, 0).Layer(City);
        // The wall collider is 2 wide, 200 tall and 3000 long, which is more than one ten-road
        // loop (10 × 244.45 = 2444.5).
        Add<BoxCollider>(wall).size = new Vector3(2f, 200f, 3000f);
    }

    // ---------------------------------------------------------------- prefabs and placeholders
    public static void RegisterPrefabs()
    {
        // Each entry pairs a Resources path with the result of Engine.Prefab on a builder
        // delegate. The high and low road sets use the same builders and differ only in length and
        // count.
        Resources.Register("Prefabs/Ball", Engine.Prefab(BallPrefab));
        Resources.Register("UICurve", Engine.Prefab(CurvePrefab));

        Resources.Register("Prefabs/Roads/Start_Point", Engine.Prefab(() => StartPoint(RoadLen)));
        for (int i = 0; i < 10; i++)
        {
            // n copies i for the lambdas. A for loop has a single i shared by every iteration, so
            // capturing i directly would give all ten builders its final value of 10.
            int n = i;
            Resources.Register("Prefabs/Roads/Road_" + n, Engine.Prefab(() => Road(n, RoadLen)));
            Resources.Register("Prefabs/RoadsPoints/Road_" + n + "_point", Engine.Prefab(() => RoadPoints(n, RoadLen)));
        }
        Resources.Register("Prefabs/LowRoads/Start_Point", Engine.Prefab(() => StartPoint(LowRoadLen)));
        for (int i = 0; i < 3; i++)
        {
            int n = i;
            Resources.Register("Prefabs/LowRoads/Road_" + n, Engine.Prefab(() => Road(n, LowRoadLen)));
        }

        Resources.Register("Prefabs/MoneyItem", Engine.Prefab(() => Item("MoneyItem", GameItemTool.ItemType.Gold)));
        Resources.Register("Prefabs/JumpItem", Engine.Prefab(() => Item("JumpItem", GameItemTool.ItemType.Bouncer)));

        foreach (var model in GameDefine.PlayerModelName)
        {
            string m = model;
            Resources.Register("Prefabs/Model/" + m, Engine.Prefab(() => Model(m)));
        }
        // This registers 26 materials, club_0 to club_25.
        for (int i = 0; i < 26; i++) Resources.Register("Material/club_" + i, Mat("club_" + i));
        Resources.Register("Items/Balloutline", Mat("Balloutline"));
        Resources.Register("Items/outlineplayer", Mat("outlineplayer"));
        Resources.Register("Items/BallRealTimeShadow", Engine.Prefab(() => Shadow<RealTimeShadowBall>("BallRealTimeShadow")));
        Resources.Register("Items/PlayerRealTimeShadow", Engine.Prefab(() => Shadow<RealTimeShadow>("PlayerRealTimeShadow")));
    }

    static GameObject BallPrefab()
    {
        var root = Go("Ball").Tag("Ball").Layer(BallLayer);
        var body = Add<Rigidbody>(root);
        // A kinematic body is not moved by gravity or forces, so the ball stays put until code
        // moves it or clears this flag.
        body.isKinematic = true;
        body.mass = 4f;                  // a level-1 hit lands 180-300 m out, short of the first unlock (300 m) unless Perfect
        var sphere = Add<SphereCollider>(root);
        sphere.radius = 0.35f;
        // PhysicMaterial averages bounciness by default, so a bounce off the floor material (0.3)
        // uses (0.5 + 0.3) / 2 = 0.4.
        sphere.sharedMaterial = new PhysicMaterial { name = "Ball", bounciness = 0.5f };
        Add<Trajectory>(root);
        var ball = Add<Ball>(root);

        var fx = Go("Fx_Point", root).Layer(Default);
        Go("Trail_1", fx);
        Go("Trail_2", fx);
        var parent = Go("Ball_Parent", root);
        ball.Balls = new List<Transform>();
        // The models run from Ball_1 to Ball_51 with materials ball_1 to ball_51, so Balls[k]
        // holds Ball_(k+1); for example, Balls[0] is Ball_1.
        for (int i = 1; i <= 51; i++)
        {
            var model = Go("Ball_" + i, parent, typeof(MeshRenderer));
            model.GetComponent<MeshRenderer>().sharedMaterials = new[] { Mat("ball_" + i) };
            ball.Balls.Add(model.transform);
        }
        ball.GoldEat = Child<ParticleSystem>(root, "GoldEat");
        ball.BouncerEffect = Child<ParticleSystem>(root, "BouncerEffect");

        // The trigger is put back on Default while the root is on BallLayer. Under
        // SetCollisionMatrix, Default meets only Cars, so this radius-1 trigger can only touch
        // cars.
        var trigger = Go("Ball_Trigger", root).Layer(Default);
        var tcol = Add<SphereCollider>(trigger);
        tcol.radius = 1f;
        tcol.isTrigger = true;
        Add<BallTrigger>(trigger);
        return root;
    }

    static GameObject CurvePrefab()
    {
        var curve = Add<UICurve>(Go("UICurve"));
        // scalePopup overshoots to 1.1 at 0.7 of its time and settles at 1; uppperMenu is a
        // straight 0-to-1 ramp.
        curve.scalePopup = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 1.1f), new Keyframe(1, 1));
        curve.uppperMenu = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        // One swing cycle: 0 -> +1 -> 0 -> -1 -> 0 (a sine sampled at 40 steps), scaled to +-22 degrees.
        var keys = new Keyframe[41];
        // Key i sits at time i/40. i = 10 gives sin(π/2) = 1 at 0.25, and i = 30 gives -1 at 0.75.
        // Rounding to five places turns the tiny leftover of sin(π) at i = 20 into 0.
        for (int i = 0; i <= 40; i++) keys[i] = new Keyframe(i / 40f, (float)Math.Round(Math.Sin(i / 40.0 * 2 * Math.PI), 5));
        curve.swingCurve = new AnimationCurve(keys);
        return curve.gameObject;
    }

    /// <summary>
    /// ??= creates the material on the first read and returns the same instance afterwards. Every
    /// floor and RoadManager.FloorMaterial therefore share one material with bounciness 0.3.
    /// </summary>
    public static PhysicMaterial FloorMat => floorMat ??= new PhysicMaterial { name = "Floor", bounciness = 0.3f };

    // Ground slab of one segment: top at y = 0, spanning local z 0..len, x -600..600; layer City.
    static void Floor(GameObject parent, float z0, float len)
    {
        var floor = Go("Floor", parent, typeof(MeshRenderer)).At(0, -5f, z0 + len / 2).Layer(City);
        var box = Add<BoxCollider>(floor);
        // The box is 1200 wide, 10 thick and len long; the -5 given as y above is half that
        // thickness.
        box.size = new Vector3(1200f, 10f, len);
        box.sharedMaterial = FloorMat;
    }

    static GameObject StartPoint(float len)
    {
        var root = Go("Start_Point").At(0, 0, 0);
        // With -len as the start, the start point's slab covers -len to 0 and ends where Road_0's
        // slab begins.
        Floor(root, -len, len);
        Go("Tee", root, typeof(MeshRenderer)).At(0, 10f, 0);        // the platform the ball sits on (no collider)
        return root;
    }

    // Road_i starts at z = i x len; its obstacles (CheckOnCollision) are listed in its RoadPart.
    static GameObject Road(int i, float len)
    {
        var root = Go("Road_" + i).At(0, 0, i * len);
        Floor(root, 0, len);
        var part = Add<RoadPart>(root);
        part.CheckOnCollisionList = new List<CheckOnCollision>();
        // kinds[0] goes to every pole. The building's kind alternates with i % 2: even roads get
        // HIT_BUILDING and odd roads HIT_BILLBOARD. The sides swap the same way, so Road_3 has its
        // pole at x = -12 and its building at 45.
        var kinds = new[] { GameDefine.MISSIONTYPE.HIT_POLE, GameDefine.MISSIONTYPE.HIT_BUILDING, GameDefine.MISSIONTYPE.HIT_BILLBOARD };
        // One pole on the centre line late in each segment, one building off to the side.
        var pole = Obstacle(root, "Pole", new Vector3(i % 2 == 0 ? 12f : -12f, 0, len * 0.6f), new Vector3(2f, 8f, 2f), kinds[0]);
        // With RoadLen, the building is given z = 0.5 × 244.45 ≈ 122.2 and the pole z = 0.6 ×
        // 244.45 ≈ 146.7.
        var house = Obstacle(root, "Building", new Vector3(i % 2 == 0 ? -45f : 45f, 0, len * 0.5f), new Vector3(20f, 30f, 20f), kinds[1 + i % 2]);
        part.CheckOnCollisionList.Add(pole);
        part.CheckOnCollisionList.Add(house);
        return root;
    }

    static CheckOnCollision Obstacle(GameObject parent, string name, Vector3 pos, Vector3 size, GameDefine.MISSIONTYPE kind)
    {
        // Half the box height is passed as y: 4 for the 8-tall pole and 15 for the 30-tall
        // building.
        var obj = Go(name, parent, typeof(MeshRenderer)).At(pos.x, size.y / 2, pos.z).Layer(City);
        Add<BoxCollider>(obj).size = size;
        var check = Add<CheckOnCollision>(obj);
        check.MissionType = kind;
        return check;
    }

    // What lies on segment i: ground item points (coins or bouncers, ItemPosInfo), cars, a board. A level-1
    // hit comes down 200-245 m out within 35 m of the centre line, so the late part of each segment is
    // where a landing ball meets them.
    static GameObject RoadPoints(int i, float len)
    {
        var root = Go("Road_" + i + "_point");
        // Three rows (0.3, 0.6 and 0.93 of len) of seven x values from -30 to 30 give 21 points,
        // ItemPos_0 to ItemPos_20, with n counting across rows. With RoadLen, the last row is at
        // 0.93 × 244.45 ≈ 227.3.
        int n = 0;
        foreach (float z in new[] { 0.3f, 0.6f, 0.93f })
            for (int x = -30; x <= 30; x += 10)
                Add<ItemPosInfo>(Go("ItemPos_" + n++, root).At(x, 1f, len * z));

        // Cars: tagged roots with a trigger box; Ball_Trigger (layer 0) hides them, Perfect shots (19/20) pass.
        for (int k = 0; k < 2; k++)
        {
            // The two cars take x = 20 and -20 at 0.96 of len (about 234.7 with RoadLen). They are
            // on the Cars layer, which SetCollisionMatrix lets Default meet and cuts from layers
            // 19 and 20.
            var car = Go("Car_" + k, root, typeof(MeshRenderer)).At(k == 0 ? 20f : -20f, 1.5f, len * 0.96f).Tag("Cars").Layer(Cars);
            var ccol = Add<BoxCollider>(car);
            ccol.size = new Vector3(4f, 3f, 8f);
            ccol.isTrigger = true;
        }

        // The board is an 80-wide trigger at 0.85 of len on the Boards layer, with RoadBoardItem
        // set to middle.
        var board = Go("Board", root, typeof(MeshRenderer)).At(0, 1f, len * 0.85f).Layer(Boards);
        var bcol = Add<BoxCollider>(board);
        bcol.size = new Vector3(80f, 2f, 6f);
        bcol.isTrigger = true;
        Add<RoadBoardItem>(board).CurType = BoardType.middle;
        return root;
    }

    static GameObject Item(string name, GameItemTool.ItemType type)
    {
        var root = Go(name).Layer(Items);
        // The same radius-4 trigger is handed to GameItemTool.TriggerCollider, and the Model child
        // is put on the Items layer too.
        var col = Add<SphereCollider>(root);
        col.radius = 4f;
        col.isTrigger = true;
        var tool = Add<GameItemTool>(root);
        tool.CurItemType = type;
        tool.TriggerCollider = col;
        Go("Model", root, typeof(MeshRenderer)).Layer(Items);
        return root;
    }

    /// <summary>
    /// Returns a new list on each call: 17 names in the order BuildPlayer appends its bones.
    /// </summary>
    static List<string> DefaultBoneNames() => new List<string>
    {
        "Bip001", "Bip001 Pelvis", "Bip001 Spine", "Bip001 Neck", "Bip001 Head",
        "Bip001 L UpperArm", "Bip001 L Forearm", "Bip001 L Hand", "Bip001 L Thigh", "Bip001 L Calf", "Bip001 L Foot",
        "Bip001 R UpperArm", "Bip001 R Forearm", "Bip001 R Hand", "Bip001 R Thigh", "Bip001 R Calf", "Bip001 R Foot",
    };

    static GameObject Model(string name)
    {
        var root = Go(name);
        Add<SkinnedMeshRenderer>(root).sharedMaterials = new[] { Mat(name) };
        // The list is copied again here, so each model's BoneSave owns its own 17 names.
        Add<BoneSave>(root).list = new List<string>(DefaultBoneNames());
        return root;
    }

    static GameObject Shadow<T>(string name) where T : Component
    {
        var root = Go(name);
        Fill(Add<T>(root));
        return root;
    }

    // ---------------------------------------------------------------- small makers
    static Material Mat(string name) => new Material { name = name };

    static AnimationClip Clip(string name, float length, WrapMode mode, params AnimationEvent[] events)
    {
        var clip = new AnimationClip { name = name, length = length, wrapMode = mode };
        foreach (var e in events) clip.AddEvent(e);
        return clip;
    }

    /// <summary>
    /// arg defaults to 0, so an event given no argument carries floatParameter 0, as
    /// OnSwingMethodCalled does.
    /// </summary>
    static AnimationEvent Event(float time, string method, float arg = 0f) =>
        new AnimationEvent { time = time, functionName = method, floatParameter = arg };
}
