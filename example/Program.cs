/*
 * Runs the example scenes one after another from top-level statements. Each section builds a root
 * with GameScene and activates it. It then drives the game through clicks, axes, mouse input or
 * direct calls, steps frames, and prints states, texts and values. Host.Reset ends a section so
 * the next one builds on an empty scene. Private fields of MainGame, AudioManager and ResultUI are
 * read through reflection to show state with no public accessor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.StateManagment;
using Games.Audios;
using Games.Effects;
using Games.Scenes.MainGame.Battle;
using Games.Scenes.MainGame.Battle.UIs;
using Games.Touchies;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The host's part: builds each scene from the game's classes, gives input as a player would and
// steps frames, printing what the game does.
Debug.Logged = message => Console.WriteLine("  [log] " + message);
// Last printed text of each TMP_Text, so PrintTexts reports only changes.
var texts = new Dictionary<TMP_Text, string>();

void PrintTexts()
{
    // Empty texts are skipped. A text seen for the first time has no entry, so GetValueOrDefault
    // gives null and any non-empty value prints.
    foreach (var text in UnityEngine.Object.FindObjectsOfType<TMP_Text>().Where(t => t.text != "" && texts.GetValueOrDefault(t) != t.text))
    {
        texts[text] = text.text;
        Console.WriteLine($"  ui {text.name}: {text.text}");
    }
}

string MainGameState(MainGame mainGame)
{
    // Reads MainGame's private state manager and maps its current int to a name in MainGame's
    // private nested State enum.
    var manager = (StateManager<int>)typeof(MainGame).GetField("m_StateManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mainGame);
    return Enum.GetName(typeof(MainGame).GetNestedType("State", BindingFlags.NonPublic), manager.CurrState);
}

void Click(Component button)
{
    button.GetComponent<Button>().Click();
    Console.WriteLine($"  click {button.name}");
}

void RunMainGame(MainGame mainGame, float seconds)
{
    var lastState = "";
    // 60 frames per simulated second, each with a contact pass, a step, a state check and the
    // changed texts.
    for (var frame = 0; frame < 60 * seconds; frame++)
    {
        GameScene.SendContacts();
        Host.Step();
        var state = MainGameState(mainGame);
        // Prints only when the state name changes; the assignment inside the string updates
        // lastState.
        if (state != lastState) Console.WriteLine($"frame {Time.frameCount}: state {lastState = state}");
        PrintTexts();
    }
}

Console.WriteLine("== Main game: MainGame from its Start, with the debug menu, touch, effects and audio in the scene ==");
var root = GameScene.Root();
var mainGame = GameScene.MainGame(root);
var debugMenu = GameScene.DebugMenu(root);
var touch = GameScene.TouchController(root);
var effects = GameScene.EffectManager(root);
var audio = GameScene.AudioManager(root);
// All the managers share this root, so one activation wakes them together before 25 s of play.
GameScene.Activate(root);
RunMainGame(mainGame, 25f);
var stageMonsters = UnityEngine.Object.FindObjectsOfType<StageMonster>();
Console.WriteLine($"  stage monsters left on the stage: {stageMonsters.Length}, inside the walls: {stageMonsters.Count(m => GameScene.IsInsideWalls(m.transform.position))}, money {PlayerProgressData.Instance.Money}");

Console.WriteLine("== Debug menu: the Open button toggles it, the TimeScale slider sets the time scale ==");
// The first DebugButton found is used as the open button, and the second click toggles IsOpen
// back.
var openButton = UnityEngine.Object.FindObjectsOfType<DebugButton>().First();
Console.WriteLine($"  open: {debugMenu.IsOpen}");
Click(openButton.Button);
Console.WriteLine($"  open: {debugMenu.IsOpen}");
Click(openButton.Button);
Console.WriteLine($"  open: {debugMenu.IsOpen}");
UnityEngine.Object.FindObjectsOfType<DebugFloatSlider>().First().Slider.value = 2f;
Console.WriteLine($"  time scale: {Time.timeScale}");
// Restores normal speed so the slider's value does not carry into later sections.
Time.timeScale = 1f;

Console.WriteLine("== Touch: a tap, a flick and a swipe with the mouse ==");
void Touch(params Vector2[] positions)
{
    Input.SetMouseButton(0, true);
    // Each position takes a 0.1 s step with the button held, and the button is released on the
    // last one. Five positions span about 0.5 s, two about 0.2 s.
    for (var i = 0; i < positions.Length; i++) { Input.mousePosition = positions[i]; Input.SetMouseButton(0, i < positions.Length - 1); Host.Step(0.1f); }
}
Touch(Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero);
Console.WriteLine($"  tap: time {touch.GetTouchTime():F1}s");
// Moves 100 up within two steps, to be measured against the 0.3 flick time and the 50 range set in
// GameScene.TouchController.
Touch(Vector2.zero, new Vector2(0f, 100f));
Console.WriteLine($"  flick: angle {touch.GetFlickAngle()}, range {touch.GetFlickRange()}");
// Moves 40 per step up to 120, then rests one step, over about 0.5 s.
Touch(Vector2.zero, new Vector2(40f, 0f), new Vector2(80f, 0f), new Vector2(120f, 0f), new Vector2(120f, 0f));
Console.WriteLine($"  swipe: direction {touch.GetSwipeDirection()}, range {touch.GetSwipeRange()}");

Console.WriteLine("== Effects and sound effects ==");
var effect = effects.PlayEffect(EffectParam.EffectType.Attack, Vector3.one);
// Waits 1.2 s before checking whether the effect object was deactivated and whether a second play
// returns that same object.
Host.Run(1.2f);
Console.WriteLine($"  effect ended: {!effect.gameObject.activeSelf}; played again, the same one: {effects.PlayEffect(EffectParam.EffectType.Attack, Vector3.zero) == effect}");
// The manager's own source and the two pitch sources.
var seSources = audio.GetComponentsInChildren<AudioSource>();
// Three plays against a limit of two for this sound effect.
for (var i = 0; i < 3; i++) audio.PlaySE(SEParam.SEType.Attack01, Vector3.zero, 1f);
Console.WriteLine($"  three Attack01 with pitch, at most 2 at once: {seSources.Count(s => s.isPlaying)} playing");
audio.SetMuteSE(true);
var mixer = (UnityEngine.Audio.AudioMixer)typeof(AudioManager).GetField("m_AudioMixer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(audio);
Console.WriteLine($"  muted: volume_SE {mixer.GetLinearVolumeFromMixerGroup("volume_SE")}");
audio.SetMuteSE(false);
Console.WriteLine($"  unmuted: volume_SE {mixer.GetLinearVolumeFromMixerGroup("volume_SE")}");

Console.WriteLine("== Result screen: StartUI, then ManagedUpdate each frame and a click on its button ==");
var resultUI = UnityEngine.Object.FindObjectOfType<Games.Scenes.MainGame.UIs.ResultUI>();
resultUI.SetResult(true);
resultUI.StartUI();
var startTime = Time.time;
var nextButton = UnityEngine.Object.FindObjectsOfType<Games.Buttons.ButtonController>().First(b => b.name == "NextButton");
// ManagedUpdate runs before each step; 600 frames caps the wait at 10 s at 60 frames per second.
for (var frame = 0; !resultUI.IsEnd && frame < 600; frame++) { resultUI.ManagedUpdate(); Host.Step(); }
Console.WriteLine($"  button shown after {Time.time - startTime:F1}s: IsEnd {resultUI.IsEnd}");
Click(nextButton);
// One more update lets the UI read the click before its private flag is printed.
resultUI.ManagedUpdate();
Console.WriteLine($"  clicked: {typeof(Games.Scenes.MainGame.UIs.ResultUI).GetField("m_IsClickedButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(resultUI)}");
Host.Reset();

Console.WriteLine("== Main game at stage level 1, which collects both kinds of its wandering monsters: on to the battle and its result ==");
// Set before building so MainGame starts at level 1, and set back to 0 afterward so later sections
// start from level 0.
PlayerProgressData.Instance.StageLevel = 1;
root = GameScene.Root();
mainGame = GameScene.MainGame(root);
GameScene.Activate(root);
RunMainGame(mainGame, 15f);
Console.WriteLine($"  stage level now {PlayerProgressData.Instance.StageLevel}");
PlayerProgressData.Instance.StageLevel = 0;
Host.Reset();

Console.WriteLine("== Player: Init, moved by the axes, growing with EXP ==");
root = GameScene.Root();
var player = GameScene.Player(root);
GameScene.Activate(root);
player.Init();
player.StartMove();
Input.SetAxis("Horizontal", 1f);
// Horizontal is held at 1 for one second of frames, then released.
Host.Run(1f);
Input.SetAxis("Horizontal", 0f);
Console.WriteLine($"  after 1s of Horizontal: position {player.transform.position}");
player.OnChangedLevelAction = level => Console.WriteLine($"  level up: {level}");
// The 0.6 s after each gain outlasts the 0.5 s hole scale time in the player param.
foreach (var exp in new[] { 5f, 5f, 20f, 1000f, 1000f, 1000f })
{
    player.AddEXP(exp);
    Host.Run(0.6f);
    Console.WriteLine($"  +{exp} EXP: level {player.Level}, EXP {player.EXP}, hole {GameController.Instance.EntityHoleSharedInstance.Size}, scale {player.transform.localScale.x}");
}
Host.Reset();

Console.WriteLine("== Stage: monsters wander inside the walls; those the hole reaches and can swallow fall and are counted ==");
root = GameScene.Root();
player = GameScene.Player(root);
GameScene.Activate(root);
player.Init();
// Works on an instantiated copy, not on the prefab itself.
var stage = UnityEngine.Object.Instantiate(GameScene.StagePrefab("Stage"));
var area = stage.GetComponentInChildren<MovementArea>();
area.Init();
area.StartBehaviour();
var manager = stage.GetComponent<StageObjectManager>();
// The callback prints each reported fall with its type and exp.
manager.Init((typeId, exp) => Console.WriteLine($"  fell into the hole at {Time.time:F1}s: type {typeId}, exp {exp}"));
manager.StartBehaviour();
Console.WriteLine($"  counted on the stage: {string.Join(", ", manager.EntityMonsterCounter.GetAllMonster().Select(p => $"type {p.Key} x{p.Value}"))}");
GameScene.Run(5f);
var monsters = stage.GetComponentsInChildren<StageMonster>();
Console.WriteLine($"  after 5s, still on the stage: {string.Join(", ", monsters.Select(m => $"type {m.TypeId} at {m.transform.position}"))}");
Host.Reset();

// Builds a fresh battle scene with the given number of collected type-0 monsters, clicks the
// type-0 unit button that many times, runs 15 s and resets.
void Battle(int collected, int clicks)
{
    root = GameScene.Root();
    GameScene.Player(root);
    var battle = GameScene.BattleManager(root);
    var battleUI = GameScene.BattleUI(root);
    // battleUI.Init runs after Awake and before the first step.
    GameScene.Activate(root, battleUI.Init);
    var counter = new MonsterCounter();
    counter.AddCount(0, collected);
    battle.Init(counter, battleUI);
    battle.StartBehaviour(isWin => Console.WriteLine($"  result: {(isWin ? "win" : "lose")} at {Time.time:F1}s"));
    // Waits 3 s before checking that the battle UI is visible and interactable.
    Host.Run(3f);
    var group = battleUI.GetComponent<CanvasGroup>();
    Console.WriteLine($"  battle UI shown: alpha {group.alpha}, interactable {group.interactable}");
    var button = battleUI.GetComponentsInChildren<UnitButton>().First(b => b.TypeId == 0);
    for (var i = 0; i < clicks; i++) Click(button);
    Host.Run(15f);
    Host.Reset();
}
Console.WriteLine("== Battle: three slimes sent in by their unit button win ==");
Battle(3, 3);
Console.WriteLine("== Battle: one slime loses ==");
Battle(1, 1);
