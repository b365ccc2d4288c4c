/// <summary>
/// A scene can be loaded and updated in separate logic and visual steps.
/// </summary>
public interface IScene
{
	void load();
	void updateLogic();
	void updateVisuals();
}
