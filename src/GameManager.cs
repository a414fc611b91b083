using UnityEngine;

/// <summary>
/// State machine of the screens: creates the save, hands every state this manager, enters the first
/// state and ticks the top one every frame.
/// </summary>
public class GameManager : MonoBehaviour
{
    protected static GameManager s_Instance;
    public static GameManager instance { get { return s_Instance; } }

    // The first state, GameGuide, is entered at Start.
    public AState[] states;

    protected AState m_TopState;
    public AState topState { get { return m_TopState; } }

    void Awake()
    {
        s_Instance = this;
        // The save is created here, before any state, prop or setting reads PlayerJson.Instance.
        PlayerJson.Create();
        foreach (AState state in states)
        {
            state.manager = this;
        }
    }

    void Start()
    {
        m_TopState = states[0];
        m_TopState.Enter(null);
    }

    void Update()
    {
        m_TopState.Tick();
    }

    public void SwitchState(string newState)
    {
        foreach (AState state in states)
        {
            if (state.GetName() == newState)
            {
                AState from = m_TopState;
                from.Exit(state);
                m_TopState = state;
                state.Enter(from);
                return;
            }
        }
        Debug.LogError("没有这个状态 : " + newState);
    }
}
