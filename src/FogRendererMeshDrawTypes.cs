/// <summary>
/// Four named draw modes; Both is zero and so the default.
/// </summary>
public enum FogRendererMeshDrawTypes {
	Both,
	Corners,
	MiddleSides,
	CornersAndMiddleSides
}
