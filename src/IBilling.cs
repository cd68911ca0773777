/// <summary>
/// A platform's billing bridge: starts a purchase from its pay info JSON and leaves the game
/// through the store's own exit.
/// </summary>
public interface IBilling {
	void StartPay(string jsonString);
	void ExitGame();
}
