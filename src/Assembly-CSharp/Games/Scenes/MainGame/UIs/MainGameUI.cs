using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

using TMPro;

using Common.StateManagment;
using Games.Buttons;
using Games.Scenes.MainGame.Battle.UIs;


namespace Games.Scenes.MainGame.UIs
{
    public class MainGameUI : MonoBehaviour
    {
        [SerializeField]    private ReadyUI             m_ReadyUI;
        [SerializeField]    private CollectUI           m_CollectUI;
        [SerializeField]    private BattleUI            m_BattleUI;
        [SerializeField]    private ResultUI            m_ResultUI;        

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

        public void Release()
        {
            m_ReadyUI.Release();
            m_CollectUI.Release();
            m_BattleUI.Release();
            m_ResultUI.Release();
        }
    }
}
