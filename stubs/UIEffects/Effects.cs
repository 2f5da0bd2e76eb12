// Stand-in for the UI effect components GradientColor and Bevel: they keep their colours; nothing
// is drawn.
using UnityEngine;

public class GradientColor : MonoBehaviour
{
	public Color firstColor = Color.white;
	public Color secondColor = Color.black;
}

public class Bevel : MonoBehaviour
{
	public Color highlightColor = Color.white;
	public Color shadowColor = Color.black;
}
