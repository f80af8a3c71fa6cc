/// <summary>
/// The build's scenes, in build order.
/// </summary>
public enum Scenes
{
	SceneStart,
	SceneLoading,
	SceneShop,
	SceneJungle,
	SceneSlot,
	SceneWheel
}
