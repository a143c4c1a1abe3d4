/// <summary>
/// Menu states passed to BaseMenu.SetState; None is first and so is the default.
/// </summary>
public enum GameState {
	None,
	MainMenu,
	Play,
	GameOver,
	ShopDiamonds,
	ShopSkins
}
