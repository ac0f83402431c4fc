// Stand-in for NGUI's UISprite: a widget showing one atlas sprite by name, optionally partly filled.
public class UISprite : UIWidget {
	public string spriteName;
	public float fillAmount = 1f;
}
