/*
 * Assembles the game's scene objects in code. Small helpers create named nodes under a parent, add
 * components and create parameter assets. Builder methods then hand each game object its
 * serialized fields through chained With calls. Callers build under the inactive transform from
 * Root, add the parts they need, then call Activate, so every Awake runs with its references in
 * place. SendContacts and Run add a contact pass of their own: each frame it compares collider
 * bounds and sends trigger and collision messages, and s_Contacts remembers which pairs already
 * overlapped on the previous pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Games.Audios;
using Games.Buttons;
using Games.Effects;
using Games.Scenes.MainGame.Battle;
using Games.Scenes.MainGame.Battle.UIs;
using Games.Scenes.MainGame.GameStages;
using Games.Scenes.MainGame.UIs;
using Games.Touchies;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene from its own classes and hands in the serialized references, as Unity
/// loads a scene and its prefabs. Objects are built under an inactive root, so that every Awake
/// sees its references, then the root is activated.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Resolved once when the class initializes. StagePrefab puts the wall nodes on this layer and
    /// StageMonster builds its wall mask from it, so both use one index.
    /// </summary>
    public static readonly int WallLayer = LayerMask.NameToLayer("Wall");

    /// <summary>
    /// With isUI the node gets a RectTransform from the start. Passing false to SetParent keeps the
    /// new node's local position, rotation and scale rather than its world placement.
    /// </summary>
    public static GameObject Node(string name, Transform parent, bool isUI = false)
    {
        var go = isUI ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Always builds a UI node, so every component added through it, UI or not, sits on a
    /// RectTransform object of its own under the parent.
    /// </summary>
    public static T Add<T>(string name, Transform parent) where T : Component => Node(name, parent, true).AddComponent<T>();

    /// <summary>
    /// Creates the asset at run time and applies the name and value pairs in the order given. With
    /// no pairs the asset keeps its field defaults.
    /// </summary>
    static T Asset<T>(params (string field, object value)[] fields) where T : ScriptableObject, new()
    {
        var asset = ScriptableObject.CreateInstance<T>();
        foreach (var (field, value) in fields) asset.With(field, value);
        return asset;
    }

    static TMP_Text Text(string name, Transform parent) => Add<TextMeshProUGUI>(name, parent);

    /// <summary>
    /// The Button, its Image as target graphic and the ButtonController share one object, so code
    /// holding the controller reaches the Button through GetComponent, as the example's Click does.
    /// </summary>
    static ButtonController ButtonController(string name, Transform parent)
    {
        var button = Add<Button>(name, parent);
        button.targetGraphic = button.gameObject.AddComponent<Image>();
        return button.gameObject.AddComponent<ButtonController>();
    }

    /// <summary>
    /// The scale curve runs linearly from 0.5 at time 0 to 1 at the given seconds; with 1 second it
    /// reads 0.75 at 0.5 s. The object starts inactive, so it stays hidden until something
    /// activates it.
    /// </summary>
    static T Animation<T>(string name, Transform parent, float seconds) where T : SimpleAnimationUI
    {
        var ui = Add<T>(name, parent).With("m_ScaleCurve", AnimationCurve.Linear(0f, 0.5f, seconds, 1f));
        ui.gameObject.SetActive(false);
        return ui;
    }

    /// <summary>The scene root, inactive until Activate.</summary>
    public static Transform Root(string name = "Scene")
    {
        // Starting inactive defers Awake and OnEnable of everything later built beneath it until
        // Activate. Every root gets the button manager and the three data tables, so each scene
        // built from it has them.
        var root = new GameObject(name);
        root.SetActive(false);
        Add<ButtonManager>("ButtonManager", root.transform);
        var tables = Node("DataTables", root.transform);
        tables.AddComponent<MonsterDataTable>();
        tables.AddComponent<PlayerDataTable>();
        tables.AddComponent<StageDataTable>();
        return root.transform;
    }

    /// <summary>Activates the root (Awake, OnEnable) and steps the frames the tables take to load.</summary>
    public static void Activate(Transform root, Action onAwake = null)
    {
        // Activation runs Awake and OnEnable down the tree. onAwake then runs before either step,
        // which lets a caller initialize objects after their Awake but before any frame is
        // stepped.
        root.gameObject.SetActive(true);
        onAwake?.Invoke();
        Host.Step();
        Host.Step();
    }

    public static Player Player(Transform parent)
    {
        // Movement and hole values for the player. The 0.5 s hole scale time is shorter than the
        // 0.6 s the example waits after each EXP gain.
        var param = Asset<PlayerParam>(("m_InputRangeMax", 1f), ("m_MoveSpeed", 3f), ("m_MaxSpeed", 4f),
            ("m_MoveForceMultiplier", 10f), ("m_MoveMag", 1f), ("m_HoleScaleTime", 0.5f));
        var go = Node("Player", parent);
        var body = go.AddComponent<Rigidbody>();
        var mover = go.AddComponent<PlayerMover>().With("m_PlayerParam", param).With("m_Rigidbody", body);
        var scaler = go.AddComponent<Libraries.Transforms.Scaler.Scaler>();
        var holeGo = Node("Hole", go.transform);
        var holeCollider = holeGo.AddComponent<SphereCollider>();
        holeCollider.isTrigger = true;
        // The hole object holds a trigger sphere, a renderer and a mesh collider. The contact pass
        // skips mesh colliders, so only the sphere takes part in its trigger messages.
        var hole = holeGo.AddComponent<Hole>().With("m_HoleCollider", holeCollider)
            .With("m_HoleRenderer", holeGo.AddComponent<MeshRenderer>())
            .With("m_GeneratedMeshCollider", holeGo.AddComponent<MeshCollider>());
        // GameController is built beside the player rather than under it, and receives the same
        // hole the player references, so both work on one instance.
        Add<GameController>("GameController", parent).With("m_EntityHoleSharedInstance", hole);
        var fallenCollider = Node("FallenArea", go.transform).AddComponent<BoxCollider>();
        fallenCollider.isTrigger = true;
        var fallenArea = fallenCollider.gameObject.AddComponent<FallenArea>().With("m_Collider", fallenCollider);
        var effect = Node("LevelUpEffect", go.transform).AddComponent<ParticleSystem>();
        // Turned off so that activating the root does not start the effect by itself.
        effect.playOnAwake = false;
        var camera = Node("MainCamera", go.transform).AddComponent<Camera>();
        camera.tag = "MainCamera";
        // The camera is placed 10 up and 10 back and pointed along (0, -1, 1), so it looks down at
        // 45 degrees. Its view line passes through the player's origin: 10 units down and 10
        // forward reach (0, 0, 0).
        camera.transform.localPosition = new Vector3(0f, 10f, -10f);
        camera.transform.forward = new Vector3(0f, -1f, 1f);
        var gauge = Add<FillSprite>("Gauge", go.transform).With("m_Image", Add<Image>("GaugeImage", go.transform));
        // The Player component is added last, once every child it refers to exists. The With chain
        // hands it all of them before Activate runs its Awake.
        return go.AddComponent<Player>().With("m_PlayerParam", param).With("m_PlayerMover", mover).With("m_Hole", hole)
            .With("m_PlayerScaler", scaler).With("m_GaugeFillSprite", gauge).With("m_TimerPivot", Node("TimerPivot", go.transform).transform)
            .With("m_PointPivot", Node("PointPivot", go.transform).transform).With("m_LevelUpEffect", effect)
            .With("m_FallenArea", fallenArea).With("m_MainCamera", camera).With("m_SubCameraTrans", Node("SubCamera", go.transform).transform)
            .With("m_GiftWeapon", Node("GiftWeapon", go.transform));
    }

    public static StageMonster StageMonster(int typeId, Vector3 position, Transform parent)
    {
        // The name carries the type id, e.g. Monster2.
        var go = Node("Monster" + typeId, parent);
        go.transform.localPosition = position;
        var capsule = go.AddComponent<CapsuleCollider>();
        // Raises the capsule's center one unit, so the capsule sits above the given position
        // instead of being centered on it.
        capsule.center = Vector3.up;
        // The wall mask is the single bit for WallLayer: were that index 8, the mask would be 1 <<
        // 8 = 256.
        return go.AddComponent<StageMonster>().With("m_TypeId", typeId).With("m_Rigidbody", go.AddComponent<Rigidbody>())
            .With("m_Collider", capsule).With("m_WallLayerIdx", WallLayer).With("m_WallLayerMask", (LayerMask)(1 << WallLayer))
            .With("m_Animator", go.AddComponent<Animator>()).With("m_HidenTime", 0.5f);
    }

    /// <summary>A stage: a movement area with four walls (free inside them: 10 x 10) and the monsters of the stage description.</summary>
    public static GameObject StagePrefab(string name)
    {
        var stage = Host.Prefab(name);
        stage.AddComponent<StageObjectManager>();
        var area = Node("MovementArea", stage.transform);
        // Four wall nodes on the wall layer. IsInsideWalls relies on the child order of the
        // colliders named Wall beneath this area.
        for (var i = 0; i < 4; i++) Node("Wall" + i, area.transform).layer = WallLayer;
        // The area receives an empty array with one slot per wall, along with its size and the
        // wall height and thickness.
        area.AddComponent<MovementArea>().With("m_AreaSize", new Vector3(10f, 10f, 0f)).With("m_WallHeight", 2f)
            .With("m_WallThickness", 1f).With("m_WallRoot", area).With("m_WallColliders", new BoxCollider[4]);
        // Each entry is type id, x, z: three monsters of type 0, two of type 1 and one of type 2.
        // All stand within 2 units of the center, well inside the 10 by 10 free space.
        var positions = new[] { (0, -2f, -2f), (0, 2f, -2f), (0, 0f, 2f), (1, -2f, 2f), (1, 2f, 2f), (2, 1.5f, 0f) };
        // Lifted 0.1 above the ground. Each monster is a child of the stage, so every copy of the
        // prefab carries all six.
        foreach (var (typeId, x, z) in positions) StageMonster(typeId, new Vector3(x, 0.1f, z), stage.transform);
        return stage;
    }

    /// <summary>Whether a position lies between the four walls of the scene's movement area.</summary>
    public static bool IsInsideWalls(Vector3 position)
    {
        // Needs a MovementArea in the scene. The bounds are in world space, read at call time.
        var walls = UnityEngine.Object.FindObjectOfType<MovementArea>().GetComponentsInChildren<BoxCollider>().Where(c => c.name.StartsWith("Wall")).Select(c => c.bounds).ToArray();
        // On x the point must lie past the max of wall 0 and before the min of wall 1; on z, past
        // the max of wall 2 and before the min of wall 3. A point exactly on a face counts as
        // outside.
        return position.x > walls[0].max.x && position.x < walls[1].min.x && position.z > walls[2].max.z && position.z < walls[3].min.z;
    }

    public static MainGameUI MainGameUI(Transform parent)
    {
        var ui = Add<MainGameUI>("MainGameUI", parent);
        var t = ui.transform;
        // Ready screen: a 0.5 s fade, a canvas group on its own node and a start button.
        var ready = Add<ReadyUI>("ReadyUI", t).With("m_ReadyUIParam", Asset<ReadyUIParam>(("m_FadeDuration", 0.5f)))
            .With("m_CanvasGroup", Add<CanvasGroup>("ReadyGroup", t)).With("m_StartButton", ButtonController("StartButton", t));
        var canvas = Add<Canvas>("PointCanvas", t);
        // The point element prefab carries a PointElemUI with its text and a 0.5 s scale curve.
        // PointUI receives it with a limit of three elements and the point canvas as their root.
        var pointElem = Host.Prefab("PointElem");
        pointElem.AddComponent<PointElemUI>().With("m_Text", pointElem.AddComponent<TextMeshProUGUI>())
            .With("m_ScaleCurve", AnimationCurve.Linear(0f, 0.5f, 0.5f, 1f));
        var point = Add<PointUI>("PointUI", t).With("m_PointElemUIPrefab", pointElem.GetComponent<PointElemUI>())
            .With("m_ElemCountMax", 3).With("m_Canvas", canvas).With("m_Root", canvas.transform);
        // Collect screen: timer text, a finish banner whose two sprites are ordered complete then
        // failed, the size-up banner and the point UI built above.
        var collect = Add<CollectUI>("CollectUI", t).With("m_CanvasGroup", Add<CanvasGroup>("CollectGroup", t))
            .With("m_TimerUI", Add<TimerUI>("TimerUI", t).With("m_Text", Text("TimerText", t)))
            .With("m_CollectFinishUI", Animation<CollectFinishUI>("CollectFinishUI", t, 1f).With("m_TextImage", Add<Image>("FinishText", t))
                .With("m_TextSprites", new[] { new Sprite { name = "collect_complete" }, new Sprite { name = "collect_failed" } }))
            .With("m_SizeupUI", Animation<SizeupUI>("SizeupUI", t, 1f)).With("m_PointUI", point);
        var result = ResultUI(t);
        // The result and battle UIs come from their own builders under the same node. All the
        // other fields are plain nodes, images and texts beside them.
        return ui.With("m_ReadyUI", ready).With("m_CollectUI", collect).With("m_BattleUI", BattleUI(t)).With("m_ResultUI", result)
            .With("m_MainGameNode", Node("MainGameNode", t, true)).With("m_StageLevelNode", Node("StageLevelNode", t, true))
            .With("m_StageLevelText", Text("StageLevel", t)).With("m_MainGameResultNode", Node("ResultNode", t, true))
            .With("m_MainGameResultText", Text("ResultText", t)).With("m_CollectGauge", Add<Image>("CollectGauge", t))
            .With("m_TotalGauge", Add<Image>("TotalGauge", t)).With("m_MainGameWeapon", Node("Weapon", t, true))
            .With("m_UserGenderNode", Node("Gender", t, true)).With("m_UserText", Text("User", t))
            .With("m_MoneyText", Text("Money", t)).With("m_MonsterText", Text("Monster", t)).With("m_ComboText", Text("Combo", t));
    }

    public static ResultUI ResultUI(Transform parent)
    {
        // The canvas group sits on its own node beside ResultUI; the image, button and particle
        // point are built under that group node.
        var t = Add<CanvasGroup>("ResultGroup", parent).transform;
        // Fades take 0.5 s and the button waits 1 s. Result sprites are ordered win then lose, and
        // button text sprites hidden then shown.
        return Add<ResultUI>("ResultUI", parent).With("m_ResultUIParam", Asset<ResultUIParam>(("m_FadeDuration", 0.5f), ("m_WaitButtonDisplayDuration", 1f)))
            .With("m_CanvasGroup", t.GetComponent<CanvasGroup>()).With("m_Image", Add<Image>("ResultImage", t))
            .With("m_ResultSprites", new[] { new Sprite { name = "win" }, new Sprite { name = "lose" } })
            .With("m_Button", ButtonController("NextButton", t)).With("m_ButtonTextImage", Add<Image>("NextText", t))
            .With("m_ButtonTextSprites", new[] { new Sprite { name = "next_hidden" }, new Sprite { name = "next" } })
            .With("m_ParticlePoint", Node("ParticlePoint", t, true).transform);
    }

    public static BattleUI BattleUI(Transform parent)
    {
        // The canvas group, a Canvas and later the BattleUI component share one object. BattleUI's
        // own CanvasGroup is therefore the one the example reads for alpha and interactable.
        var t = Add<CanvasGroup>("BattleUI", parent).transform;
        t.gameObject.AddComponent<Canvas>();
        var hitPoint = Add<HitPointUI>("HitPointUI", t).With("m_CanvasGroup", Add<CanvasGroup>("HitPointGroup", t))
            .With("m_Graphic", Add<Image>("HitPointGraphic", t)).With("m_GaugeImage", Add<Image>("HitPointGauge", t));
        // Three unit buttons with type ids 0, 1 and 2, each with its own count text. ToArray
        // creates them all before the loop below adds a Button to each button's object.
        var buttons = Enumerable.Range(0, 3).Select(typeId => Add<UnitButton>("UnitButton" + typeId, t).With("m_TypeId", typeId)
            .With("m_Text", Text("UnitCount" + typeId, t))).ToArray();
        foreach (var button in buttons) button.With("m_Button", button.gameObject.AddComponent<Button>());
        var unitUI = Add<UnitUI>("UnitUI", t).With("m_UnitButtons", buttons).With("m_CanvasGroup", Add<CanvasGroup>("UnitGroup", t));
        var unitParam = Add<UnitParamUI>("UnitParamUI", t).With("m_UnitUI", unitUI).With("m_AliveText", Text("Alive", t))
            .With("m_DeadText", Text("Dead", t)).With("m_PowerText", Text("Power", t));
        return t.gameObject.AddComponent<BattleUI>().With("m_CanvasGroup", t.GetComponent<CanvasGroup>()).With("m_HitPointUI", hitPoint)
            .With("m_UnitUI", unitUI).With("m_OpeningUI", Animation<OpeningUI>("OpeningUI", t, 1f))
            .With("m_WinResultLoseGroupUI", Node("WinResultLose", t, true)).With("m_UnitParamUI", unitParam);
    }

    static BattleMonsterBase BattleMonster<T>(string name, int typeId) where T : BattleMonsterBase
    {
        var prefab = Host.Prefab(name);
        var model = Node("Model", prefab.transform);
        model.AddComponent<MonsterModel>().With("m_HeadRoot", Node("Head", model.transform).transform);
        var animator = prefab.AddComponent<Animator>();
        var monster = prefab.AddComponent<T>().With("m_ModelRoot", model.transform).With("m_Animator", animator);
        // The type test is on the built component, so the enemy branch returns early. Enemies get
        // no NavMeshAgent, AnimationList or type id, and the typeId argument is unused for them.
        if (monster is BattleMonsterEnemy)
            return monster.With("m_HitPointPivot", model.transform).With("m_DeadTime", 1f).With("m_WinMoveSpeed", 3f).With("m_WinAttackTime", 1f);
        // The agent starts disabled.
        var agent = prefab.AddComponent<UnityEngine.AI.NavMeshAgent>();
        agent.enabled = false;
        // Player-side values: stagnation distance 0.001 and time 1 s, dead time 0.5 s. The
        // AnimationList shares the monster's Animator and lists the single state name Stagnation.
        return monster.With("m_TypeId", typeId).With("m_NavMeshAgent", agent).With("m_StagnationDistance", 0.001f).With("m_StagnationTime", 1f)
            .With("m_DeadTime", 0.5f).With("m_AnimationList", prefab.AddComponent<AnimationList>().With("m_Animator", animator)
            .With("m_StateNames", new[] { "Stagnation" }));
    }

    /// <summary>The battle field: the player's castle stands at the contact point, on the player layer.</summary>
    public static BattleManager BattleManager(Transform parent)
    {
        var go = Node("BattleManager", parent);
        var t = go.transform;
        // Set in world space, so the field's children sit around 100 units along z from the scene
        // origin.
        t.position = new Vector3(0f, 0f, 100f);
        // Three player-side prefabs with type ids 0 to 2, gathered in one list asset that both the
        // manager and the spawner receive.
        var monsters = Enumerable.Range(0, 3).Select(i => BattleMonster<BattleMonsterPlayer>("BattleMonster" + i, i)).ToArray();
        var monsterList = Asset<BattleMonsterList>(("m_BattleMonsters", monsters));
        var spawner = Node("Spawner", t);
        var emitter = Node("Emitter", t);
        // With the field at z 100, the emitter lands at world z 94 and the spawner at 98, while
        // the contact point stays at 100.
        emitter.transform.localPosition = new Vector3(0f, 0f, -6f);
        spawner.transform.localPosition = new Vector3(0f, 0f, -2f);
        // One identical spawn entry per player-side monster: a 0.5 s spawn time, an arc curve
        // rising from 0 to 1 at half time and back to 0, scale growing from 0.2 to 1, both
        // transforms and a random radius of 0.5.
        var spawnDatas = Enumerable.Range(0, 3).Select(_ => new SpawnData().With("m_SpawnTime", 0.5f)
            .With("m_ParabolicCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f)))
            .With("m_ScaleCurve", AnimationCurve.Linear(0f, 0.2f, 1f, 1f)).With("m_Spawner", spawner.transform)
            .With("m_Emitter", emitter.transform).With("m_RandomRadius", 0.5f)).ToArray();
        var contactPoint = Node("ContactPoint", t);
        var castle = Node("PlayerCastle", contactPoint.transform).AddComponent<BoxCollider>();
        castle.gameObject.layer = BattleConstant.PLAYER_LAYER_INDEX;
        var loseAnimation = Add<SimpleAnimation>("LoseAnimation", t);
        loseAnimation.With("m_Animator", loseAnimation.gameObject.AddComponent<Animator>()).With("m_AnimationNames", new[] { "Lose" });
        // The fade is built under the caller's parent, not under the battle field.
        var fade = Add<FadeSystem>("Fade", parent);
        fade.With("m_FadeImage", fade.gameObject.AddComponent<Image>());
        return go.AddComponent<BattleManager>().With("m_PlayerMonsterList", monsterList)
            .With("m_MonsterSpawner", spawner.AddComponent<BattleSpawner>().With("m_SpawnDatas", spawnDatas).With("m_MonsterList", monsterList))
            .With("m_MonsterRoot", Node("MonsterRoot", t).transform)
            .With("m_BattleMonsterEnemy", (BattleMonsterEnemy)BattleMonster<BattleMonsterEnemy>("Enemy", 0))
            .With("m_ContactPoint", contactPoint.transform).With("m_NavMeshSurfaceCreator", Node("NavMesh", t).AddComponent<NavMeshSurfaceCreator>())
            .With("m_BattleVCAM", Node("BattleVCAM", t).AddComponent<CinemachineVirtualCamera>())
            .With("m_LoseVCAM", Node("LoseVCAM", t).AddComponent<CinemachineVirtualCamera>()).With("m_LoseAnimation", loseAnimation);
    }

    /// <summary>The whole game scene: MainGame with its UI, player, battle manager, stage and camera.</summary>
    public static MainGame MainGame(Transform root)
    {
        // Stage is left empty here. The three level prefabs, StageLevel0 to StageLevel2, go to
        // MainGame alongside it.
        Add<DebugUtilityScript>("DebugUtility", root);
        var stage = Node("Stage", root);
        var prefabs = Enumerable.Range(0, 3).Select(i => StagePrefab("StageLevel" + i)).ToArray();
        // The With arguments evaluate left to right, so under root the UI is built first, then the
        // player, the mixing camera and the stage references, and the battle manager last.
        return Node("MainGame", root).AddComponent<MainGame>().With("m_MainGameUI", MainGameUI(root)).With("m_Player", Player(root))
            .With("m_MixingCameraController", Node("MixingCamera", root).AddComponent<MixingCameraController>())
            .With("m_Stage", stage).With("m_StageLevelPrefabs", prefabs).With("m_CollectObject", Host.Prefab("CollectObject"))
            .With("m_BattleManager", BattleManager(root));
    }

    public static DebugMenu DebugMenu(Transform parent)
    {
        // One UI data entry per value of the UI type enum, each with a prefab built for that kind.
        var types = Enum.GetValues(typeof(DebugParam.UIType)).Cast<DebugParam.UIType>();
        var datas = types.Select(type => new DebugParam.UIData().With("m_Key", type).With("m_Prefab", DebugPrefab(type))).ToArray();
        var menu = Add<DebugMenu>("DebugMenu", parent).With("m_DebugParam", Asset<DebugParam>(("m_UIDatas", datas)))
            .With("m_BgCanvasGroup", Add<CanvasGroup>("DebugBg", parent)).With("m_TopTransform", Node("DebugTop", parent, true).transform);
        // The time scaler and the option object are built beside the menu. DebugOption gets the
        // scaler, and only the menu is returned.
        var scaler = Add<DebugTimeScaler>("DebugTimeScaler", parent);
        scaler.With("m_Slider", Add<Slider>("TimeSlider", parent)).With("m_Text", Text("TimeText", parent))
            .With("m_ResetButton", Add<Button>("TimeReset", parent));
        Add<DebugOption>("DebugOption", parent).With("m_DebugTimeScaler", scaler);
        return menu;
    }

    static GameObject DebugPrefab(DebugParam.UIType type)
    {
        // Named after the enum value; a value without a case below keeps a bare prefab.
        var prefab = Host.Prefab(type.ToString());
        var t = prefab.transform;
        switch (type)
        {
            case DebugParam.UIType.Space: prefab.AddComponent<LayoutElement>(); break;
            case DebugParam.UIType.Button: prefab.AddComponent<DebugButton>().With("m_Text", Text("Text", t)).With("m_Button", prefab.AddComponent<Button>()); break;
            case DebugParam.UIType.Toggle: prefab.AddComponent<DebugToggle>().With("m_Text", Text("Text", t)).With("m_Toggle", Add<Toggle>("Toggle", t)); break;
            // The three slider kinds differ only in value type and share the Slider helper.
            case DebugParam.UIType.IntSlider: Slider(prefab.AddComponent<DebugIntSlider>(), t); break;
            case DebugParam.UIType.FloatSlider: Slider(prefab.AddComponent<DebugFloatSlider>(), t); break;
            case DebugParam.UIType.UlongSlider: Slider(prefab.AddComponent<DebugUlongSlider>(), t); break;
            case DebugParam.UIType.HorizontalLayoutGroup: prefab.AddComponent<HorizontalLayoutGroup>(); break;
            case DebugParam.UIType.VerticalLayoutGroup: prefab.AddComponent<VerticalLayoutGroup>(); break;
            case DebugParam.UIType.GridLayoutGroup: prefab.AddComponent<GridLayoutGroup>(); break;
        }
        return prefab;
    }

    /// <summary>
    /// Gives any slider its label text, a Slider and a text input field, all as children of the
    /// prefab.
    /// </summary>
    static void Slider<T>(DebugSliderBase<T> slider, Transform t) =>
        slider.With("m_Text", Text("Text", t)).With("m_Slider", Add<Slider>("Slider", t)).With("m_InputField", Add<TMP_InputField>("Input", t));

    public static EffectManager EffectManager(Transform parent)
    {
        // Enum.GetValues yields the values in order of value, so entry i of the effects array
        // belongs to the effect type at that position.
        var datas = Enum.GetValues(typeof(EffectParam.EffectType)).Cast<EffectParam.EffectType>().Select(type =>
        {
            // Each effect prefab, named Effect plus the type, holds a particle system and an
            // Effect component.
            var prefab = Host.Prefab("Effect" + type);
            prefab.AddComponent<ParticleSystem>();
            prefab.AddComponent<Effect>();
            return new EffectParam.EffectData().With("m_Prefab", prefab);
        }).ToArray();
        return Add<EffectManager>("EffectManager", parent).With("m_EffectParam", Asset<EffectParam>(("m_Effects", datas)));
    }

    public static AudioManager AudioManager(Transform parent)
    {
        // Every sound effect gets a 1 s clip named after its type, volume 0.8 and a limit of two
        // plays at once.
        var datas = Enum.GetValues(typeof(SEParam.SEType)).Cast<SEParam.SEType>().Select(type => new SEParam.SEData()
            .With("m_Clip", new AudioClip { name = type.ToString(), length = 1f }).With("m_Volume", 0.8f).With("m_MaxPlayingCount", 2)).ToArray();
        var go = Node("AudioManager", parent);
        // Two extra sources under the manager for pitched playback. With the manager's own source
        // that makes three, the number the example counts.
        var pitchSources = Enumerable.Range(0, 2).Select(i => Node("PitchSource" + i, go.transform).AddComponent<AudioSource>()).ToArray();
        return go.AddComponent<AudioManager>().With("m_AudioMixer", new AudioMixer()).With("m_SEParam", Asset<SEParam>(("m_SoundEffects", datas)))
            .With("m_AudioSource", go.AddComponent<AudioSource>()).With("m_PitchAudioSource", pitchSources);
    }

    /// <summary>
    /// Sets the flick time limit to 0.3, and the flick and swipe minimum ranges to 50 and 30 on
    /// both axes.
    /// </summary>
    public static TouchController TouchController(Transform parent) =>
        Add<TouchController>("TouchController", parent).With("m_TouchParam", Asset<TouchParam>(("m_FlickMaxTime", 0.3f),
            ("m_FlickMinRange", new Vector2(50f, 50f)), ("m_SwipeMinRange", new Vector2(30f, 30f))));

    /// <summary>
    /// Pairs seen overlapping on the last pass, each stored once with the lower hash code first.
    /// The set is static, so it carries over between passes and between scenes until pruned.
    /// </summary>
    static readonly HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();

    /// <summary>
    /// The host's contact pass (the engine stand-in solves no collisions): for each pair of enabled
    /// colliders of different bodies whose volumes start or stop overlapping, sends OnTriggerEnter/Exit
    /// (one of them a trigger) or OnCollisionEnter to both objects.
    /// </summary>
    public static void SendContacts()
    {
        // Mesh colliders and disabled colliders are left out of every pass.
        var colliders = UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.enabled && !(c is MeshCollider)).ToArray();
        // A pair whose collider is gone or disabled is dropped without any exit message, so a
        // later overlap with it counts as a new Enter.
        s_Contacts.RemoveWhere(pair => !colliders.Contains(pair.Item1) || !colliders.Contains(pair.Item2));
        // Only colliders with a rigidbody lead a pair, so two colliders without bodies never meet,
        // and colliders on one body never pair with each other.
        foreach (var a in colliders.Where(c => c.attachedRigidbody != null))
        {
            foreach (var b in colliders.Where(c => c != a && c.attachedRigidbody != a.attachedRigidbody))
            {
                // Ordering by hash code gives (a, b) and (b, a) the same key. When both have
                // bodies the pair is visited twice per pass, and the set keeps the messages to one
                // per pair.
                var key = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                var isTrigger = a.isTrigger || b.isTrigger;
                if (Overlaps(a.bounds, b.bounds))
                {
                    // The pair already overlapped on the last pass, so no new Enter is sent.
                    if (!s_Contacts.Add(key)) continue;
                    // A trigger pair passes the other collider; a collision pair wraps it in a
                    // Collision.
                    a.SendMessage(isTrigger ? "OnTriggerEnter" : "OnCollisionEnter", isTrigger ? b : new Collision { collider = b });
                    b.SendMessage(isTrigger ? "OnTriggerEnter" : "OnCollisionEnter", isTrigger ? a : new Collision { collider = a });
                }
                else if (s_Contacts.Remove(key) && isTrigger && a && b)
                {
                    // Exit goes only to trigger pairs that were recorded; non-trigger pairs are
                    // simply forgotten. The truth tests on a and b skip objects destroyed earlier
                    // in this pass, for example by a message handler.
                    a.SendMessage("OnTriggerExit", b);
                    b.SendMessage("OnTriggerExit", a);
                }
            }
        }
    }

    /// <summary>
    /// Axis-aligned test on x, y and z with inclusive ends, so boxes that only touch count as
    /// overlapping: a max x of 1 and b min x of 1 overlap on x.
    /// </summary>
    static bool Overlaps(Bounds a, Bounds b) =>
        Enumerable.Range(0, 3).All(i => a.min[i] <= b.max[i] && b.min[i] <= a.max[i]);

    /// <summary>Steps frames with the host's contact pass, for the given seconds.</summary>
    public static void Run(float seconds)
    {
        // Steps of 1/60 s, so Run(5) gives roughly 300 frames, each with its contact pass before
        // the step.
        for (var time = 0f; time < seconds; time += 1f / 60f)
        {
            SendContacts();
            Host.Step();
        }
    }
}
