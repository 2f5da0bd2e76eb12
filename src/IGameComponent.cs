using ru.evrevex.logic;

/// <summary>
/// A view or service that an assigner drives with Do and whose answers come back through OnResult.
/// </summary>
public interface IGameComponent {
	event DLogicEvent OnResult;

	void Do(params object[] args);
	void Show(params object[] args);
	void Hide(params object[] args);
}
