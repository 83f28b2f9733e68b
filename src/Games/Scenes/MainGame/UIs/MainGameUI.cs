/*
 * Drives the main game's screen as one facade over four sub-screens (ready, collect, battle,
 * result), plus the stage, user, money, monster and combo texts and two fill gauges. Init and
 * Release forward to every sub-screen. Init must come first because the ready and result screens
 * build their state machines there. The caller yields on the returned coroutines, which either
 * pump a sub-screen each frame or wait on an animation callback until it ends or the token is
 * cancelled. The countdown shares m_TimerRemain with ExecuteMainGameTimerState, and its end fires
 * callbacks registered by name through AddCallBack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

using TMPro;
using UniRx;

using Common.StateManagment;
using Games.Buttons;
using Games.Scenes.MainGame.Battle.UIs;
using Features.Battle;


namespace Games.Scenes.MainGame.UIs
{
    public class MainGameUI : MonoBehaviour
    {
        [SerializeField]    private ReadyUI             m_ReadyUI;
        [SerializeField]    private CollectUI           m_CollectUI;
        [SerializeField]    private BattleUI            m_BattleUI;
        [SerializeField]    private ResultUI            m_ResultUI;        

        [SerializeField]    private GameObject          m_MainGameNode;
        [SerializeField]    private GameObject          m_StageLevelNode;
        [SerializeField]    private TMP_Text            m_StageLevelText;
        [SerializeField]    private GameObject          m_MainGameResultNode;
        [SerializeField]    private TMP_Text            m_MainGameResultText;
        [SerializeField]    private Image               m_CollectGauge;
        [SerializeField]    private Image               m_TotalGauge;
        [SerializeField]    private GameObject          m_MainGameWeapon;
        [SerializeField]    private GameObject          m_UserGenderNode;
        [SerializeField]    private TMP_Text            m_UserText;
        [SerializeField]    private TMP_Text            m_MoneyText;
        [SerializeField]    private TMP_Text            m_MonsterText;
        [SerializeField]    private TMP_Text            m_ComboText;
        [SerializeField]    private float               m_PopoverDuration = 2.0f;

        /// <summary>
        /// Callbacks are stored by name; registering the same name again chains the new delegate
        /// onto the old one, so all of them run.
        /// </summary>
        private Dictionary<string, Delegate>            m_CallBacks = new Dictionary<string, Delegate>();
        private bool                                    m_IsCancelPopover;
        /// <summary>
        /// A negative value means no countdown has started yet; ExecuteMainGameTimerState reads
        /// this value to tell the cases apart.
        /// </summary>
        private float                                   m_TimerRemain = -1.0f;

        public ReadyUI      ReadyUI =>                  m_ReadyUI;
        public CollectUI    CollectUI =>                m_CollectUI;
        public BattleUI     BattleUI =>                 m_BattleUI;
        public ResultUI     ResultUI =>                 m_ResultUI;
        

        public void Init()
        {
            m_ReadyUI.Init();
            m_CollectUI.Init();
            m_BattleUI.Init();
            m_ResultUI.Init();
        }

        /// <summary>
        /// The ready and result screens are released with Release, while the collect and battle
        /// screens use Dispose.
        /// </summary>
        public void Release()
        {
            m_ReadyUI.Release();
            m_CollectUI.Dispose();
            m_BattleUI.Dispose();
            m_ResultUI.Release();
        }

        public void ChangeActiveMainGameNode(bool isActive)
        {
            m_MainGameNode.SetActive(isActive);
            // The collect screen is shown or hidden together with the node.
            m_CollectUI.Disp(isActive);
        }

        // 折りたたみボタンのトゥイーンは無いので常に止まっている
        public bool IsTweeningMainGameNodeFoldButton()
        {
            return false;
        }

        public IEnumerator OnTransitionStartLevelAnimation(int stageLevel)
        {
            ChangeMainGameStageLevel(stageLevel);
            m_ReadyUI.StartUI();
            // The do-while pumps the ready screen at least once, since its fade only advances
            // inside ManagedUpdate; the loop ends when the fade completes and has no cancel path.
            do
            {
                m_ReadyUI.ManagedUpdate();
                yield return null;
            }
            while(!m_ReadyUI.IsEnd);
        }

        public IEnumerator OnPopoverStageLevelAnimation(CancellationToken ct)
        {
            // Cleared first so that a cancel left over from an earlier popover does not end this
            // one at once.
            m_IsCancelPopover = false;
            // Waits m_PopoverDuration seconds of frame time, or less if
            // InvokePopoverStageLevelAnimationCancel or the token stops it; the node is hidden in
            // every case.
            for(var time = 0.0f; time < m_PopoverDuration && !m_IsCancelPopover && !ct.IsCancellationRequested; time += Time.deltaTime)
            {
                yield return null;
            }
            m_StageLevelNode.SetActive(false);
        }

        public void InvokePopoverStageLevelAnimationCancel()
        {
            m_IsCancelPopover = true;
        }

        public void ChangeActiveStageLevelNode(bool isActive, int stageLevel)
        {
            m_StageLevelNode.SetActive(isActive);
            ChangeMainGameStageLevel(stageLevel);
        }

        public IEnumerator OnCollectFinishTextAnimationIfCollect(CancellationToken ct)
        {
            m_CollectUI.CollectFinishUI.ChangeTextSprite(true);
            yield return PlayAnimation(m_CollectUI.CollectFinishUI, ct);
        }

        public IEnumerator OnShowLevelUpAnimation(CancellationToken ct)
        {
            yield return PlayAnimation(m_CollectUI.SizeupUI, ct);
        }

        public IEnumerator OnShowResultWindowAnimation(CancellationToken ct)
        {
            m_ResultUI.StartUI();
            do
            {
                m_ResultUI.ManagedUpdate();
                yield return null;
            }
            while(!m_ResultUI.IsEnd && !ct.IsCancellationRequested);
        }

        private IEnumerator PlayAnimation(SimpleAnimationUI animationUI, CancellationToken ct)
        {
            var isEnd = false;
            // The callback sets the captured isEnd, so the loop ends on the frame after the
            // animation reports completion; cancelling ends only this wait, not the animation.
            animationUI.Play(() => isEnd = true);
            while(!isEnd && !ct.IsCancellationRequested)
            {
                yield return null;
            }
        }

        public void ChangeActiveBattleTimerNode(bool isActive)
        {
            m_CollectUI.TimerUI.gameObject.SetActive(isActive);
        }

        // 肥料のレベルだけ時間が延びるタイマー
        public IEnumerator CreateMainGameTimerState(float seconds, int fertilizerLevel)
        {
            // Each fertilizer level adds one second: 30 seconds at level 2 counts down from 32.
            for(m_TimerRemain = seconds + fertilizerLevel; m_TimerRemain > 0.0f; m_TimerRemain -= Time.deltaTime)
            {
                m_CollectUI.TimerUI.SetTime(m_TimerRemain);
                yield return null;
            }
            // Set to zero so the last display reads 0 instead of the small negative value left by
            // the final deltaTime step.
            m_TimerRemain = 0.0f;
            m_CollectUI.TimerUI.SetTime(m_TimerRemain);
            (m_CallBacks.GetValueOrDefault("OnFinishedTimer") as Action)?.Invoke();
        }

        // タイマーがあればtrue、hasNextは残り時間があるか
        public bool ExecuteMainGameTimerState(ref bool hasNext)
        {
            // Before any countdown (-1) this returns false; while running it returns true with
            // hasNext true; after the end (0) it returns true with hasNext false.
            hasNext = m_TimerRemain > 0.0f;
            return m_TimerRemain >= 0.0f;
        }

        public IEnumerator CreateMainGameCombo(int combo, float duration)
        {
            m_ComboText.text = combo.ToString();
            yield return new WaitForSeconds(duration);
            // Clears the text only if no other combo replaced it during the wait: showing 3 and
            // then 4 leaves "4" on screen when the first coroutine wakes.
            if(m_ComboText.text == combo.ToString())
            {
                m_ComboText.text = string.Empty;
            }
        }

        public IEnumerator CreateMainGameScore(int score)
        {
            m_CollectUI.PointUI.Play(score);
            // Ends at once; the point display runs on its own after Play.
            yield break;
        }

        public void InvokeEvent(IEnumerator mainGameEvent)
        {
            // The coroutine runs on this component, so the event stops if this object is disabled
            // or destroyed.
            StartCoroutine(mainGameEvent);
        }

        public void AddCallBack(string callBackName, Delegate callBack)
        {
            // Delegate.Combine with a null first argument returns the new delegate alone, so the
            // first registration needs no special case.
            m_CallBacks[callBackName] = Delegate.Combine(m_CallBacks.GetValueOrDefault(callBackName), callBack);
        }

        public void ChangeActiveMainGameResultNode(bool isActive)
        {
            m_MainGameResultNode.SetActive(isActive);
        }

        // モンスターの説明とステージの数(InfoId, 数, アイコン)を結果に並べる
        public void InitMainGameResultNode(List<MonsterDescription> monsterDescriptionList, List<Tuple<int, int, UnityEngine.Object>> stageDescriptionList)
        {
            // Zip pairs entries by index and stops at the shorter list. Each line is the monster
            // name and the tuple's second item, e.g. monsters A and B with counts 3 and 5 give "A
            // x3" and "B x5".
            m_MainGameResultText.text = string.Join("\n", monsterDescriptionList.Zip(stageDescriptionList, (monster, stage) => $"{monster.Name} x{stage.Item2}"));
        }

        public void ChangeMainGameUser(string userName)
        {
            m_UserText.text = userName;
        }

        public void ChangeMainGameStageLevel(int stageLevel)
        {
            m_StageLevelText.text = stageLevel.ToString();
        }

        public void ChangeMainGameUserGender()
        {
            // Toggles the node on each call rather than taking a target state.
            m_UserGenderNode.SetActive(!m_UserGenderNode.activeSelf);
        }

        public void ChangeMainGameMoney(int money)
        {
            m_MoneyText.text = money.ToString();
        }

        public void ChangeMainGameMonster(int typeId)
        {
            m_MonsterText.text = typeId.ToString();
        }

        public void ChangeActiveCollectNode(bool isActive)
        {
            m_CollectGauge.gameObject.SetActive(isActive);
        }

        public void ChangeCollectNodeValue(float value)
        {
            // Image clamps fillAmount to 0..1, so callers pass a ratio, such as 0.25 for a
            // quarter-full gauge.
            m_CollectGauge.fillAmount = value;
        }

        public void ChangeActiveTotalNode(bool isActive)
        {
            m_TotalGauge.gameObject.SetActive(isActive);
        }

        public void ChangeTotalNodeValue(float value)
        {
            m_TotalGauge.fillAmount = value;
        }

        public void ChangeActiveMainGameWeapon(bool isActive)
        {
            m_MainGameWeapon.SetActive(isActive);
        }
    }
}
