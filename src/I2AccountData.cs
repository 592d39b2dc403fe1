using LitJson;

// An account kept by the game service; AccountData adds the game's own fields and writes them
// as JSON (the service stores that text and hands it to the player's friends).
public abstract class I2AccountData {
	public string								eMail = string.Empty;
	public string								Name = string.Empty;
	public string								SocialID = string.Empty;

	public abstract void DeserializeData(JsonData Data);
	public abstract JsonData SerializeData();
}
