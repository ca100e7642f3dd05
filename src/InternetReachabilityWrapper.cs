using UnityEngine;

/// <summary>
/// Polls Application.internetReachability every frame and broadcasts CONNECTION_STATUS when the
/// answer changes. The state is First until the first poll.
/// </summary>
public class InternetReachabilityWrapper : Singleton<InternetReachabilityWrapper>
{
    public enum State
    {
        First,
        Online,
        Offline
    }

    private State state = State.First;

    protected override bool IsDontDestroyOnLoad
    {
        get
        {
            return true;
        }
    }

    public State GetState()
    {
        return state;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        State newState = Application.internetReachability == NetworkReachability.NotReachable ? State.Offline : State.Online;
        if (newState != state)
        {
            state = newState;
            EventManager.Broadcast(EVENT.CONNECTION_STATUS);
        }
    }
}
