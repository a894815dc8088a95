/// <summary>
/// Three named draw modes; Both is zero and so the default.
/// </summary>
public enum HexAreaVectorDrawTypes {
	Both,
	Corners,
	MiddleSides
}
