// Stand-in for NGUI's widgets (UIWidget, UILabel, UIProgressBar): they only hold what they would show.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UIProgressBar : UIWidget
{
	public float value;
}
