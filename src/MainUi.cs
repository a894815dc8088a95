using System.Linq;
using UnityEngine;

/// <summary>
/// The map's selection and camera controls; the selection label shows a line for each selected
/// object.
/// </summary>
public class MainUi : MonoBehaviour {
	public static MainUi instance;
	public CameraControls cameraControls;
	public HexObjectSelection selection = new HexObjectSelection();
	public UILabel selectionLabel;

	public void Awake () {
		instance = this;
		selection.SelectAdd += hexObject => ShowSelection(null);
		// SelectRemove is raised while the object is still in the list.
		selection.SelectRemove += hexObject => ShowSelection(hexObject);
	}

	public void Start () {
		HexSpace.instance.TickFinish += () => ShowSelection(null);
	}

	public void ShowSelection(HexObject leaving) {
		selectionLabel.text = string.Join("\n", selection.selection.Where(x => x != leaving).Select(x => x.objectModel.GetLineDesc()));
	}
}
