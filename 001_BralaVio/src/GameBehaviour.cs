using UnityEngine;

/// <summary>
/// Base of the game's components: Unity's Awake and Start run the overridable OnAwake and OnStart.
/// </summary>
public class GameBehaviour : MonoBehaviour
{
	protected virtual void Awake()
	{
		this.OnAwake();
	}
	protected virtual void Start()
	{
		this.OnStart();
	}
	public virtual void OnAwake()
	{
	}
	public virtual void OnStart()
	{
	}
}
