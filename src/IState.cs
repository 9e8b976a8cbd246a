/// <summary>
/// Hooks that a state implements for entering, for per-update work and for exiting.
/// </summary>
public interface IState
{
    void OnEnter();
    void OnUpdate();
    void OnExit();
}
