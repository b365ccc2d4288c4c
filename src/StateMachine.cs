/// <summary>
/// Keeps one current state: changeState exits it, then enters the new one with the owner, and
/// update calls its execute.
/// </summary>
public interface IStatedObject
{
}

public interface IState
{
	void enter(IStatedObject _parent);
	void execute();
	void exit();
}

public class StateMachine
{
	private IStatedObject p_owner;
	private IState m_currentState;

	public StateMachine(IStatedObject _owner)
	{
		p_owner = _owner;
	}

	public void changeState(IState _newState)
	{
		if (m_currentState != null)
		{
			m_currentState.exit();
		}
		// Set before enter, so getCurrentState called inside enter already returns the new state.
		m_currentState = _newState;
		m_currentState.enter(p_owner);
	}

	public void update()
	{
		if (m_currentState != null)
		{
			m_currentState.execute();
		}
	}

	public IState getCurrentState()
	{
		return m_currentState;
	}
}
