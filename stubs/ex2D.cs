// Stand-in for the ex2D sprite components (outside code): they hold what they would draw.
using UnityEngine;

public class exSprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class exSpriteFont : MonoBehaviour
{
	public string text = "";
	public Color topColor = Color.white;
	public Color botColor = Color.white;
}
