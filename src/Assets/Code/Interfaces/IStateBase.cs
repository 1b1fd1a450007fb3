namespace Assets.Code.Interfaces
{
	/// <summary>
	/// A level state. The PlayStateScene* states do their work in the constructor; the
	/// StateManager calls StateUpdate every frame while the state is active.
	/// </summary>
	public interface IStateBase
	{
		void StateUpdate ();
		void ShowIt ();
	}
}
