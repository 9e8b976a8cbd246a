/// <summary>
/// Callback signature for a state change that receives the old and new state names; the state type
/// must be an enum.
/// </summary>
public delegate void FSMDelegate<TStateName>(TStateName oldStateName, TStateName newStateName) where TStateName : System.Enum;
