/*
 * Links an ObjectModel to an object on the hex map. It loads the model's prefab as a child,
 * registers with HexSpace, and follows PropertyChange to keep its hex position and name in sync.
 * Clicking toggles it in the UI selection.
 */
using UnityEngine;
using System.Security;
using Scavenger.ModelData;

public class HexObject : MonoBehaviour {
	public Vector2 hexPos = Vector2.zero;

	public ObjectModel objectModel;
	public int hexRotation = 0;
	public GameObject model;
	
	public int visionRange = 5;
	public bool ticking = false;
	public int stackDisplayOrderNr = 0;
	protected int _isCalculating = 0;
	
	public Vector2 endItween;


	void Start () {
		HexSpace.instance.AddHexObject(this);
	}

	public void SetObjectModel(ObjectModel objectModel) {
		// Unsubscribing first keeps a replaced model's changes from still moving or renaming this
		// object.
		if (this.objectModel != null) {
			this.objectModel.PropertyChange -= OnObjectModelChange;
		}
		this.objectModel = objectModel;
		objectModel.PropertyChange += OnObjectModelChange;

		// The prefab is added only when no child model exists yet, so later SetObjectModel calls
		// keep the first visual.
		if (this.model == null && objectModel.prefabModel != string.Empty) {
			this.model = NGUITools.AddChild(gameObject, Resources.Load(objectModel.prefabModel) as GameObject);
			if (objectModel.prefabModelMaterial != string.Empty) {
				this.model.GetComponentInChildren<MeshRenderer>().material = Resources.Load(objectModel.prefabModelMaterial) as Material;
			}
			if (objectModel is Location) {
				Location location = objectModel as Location;
				// Segments 0, 1 and 2 offset the prefab by 45 units toward one side of the hex and
				// turn it by 60, 180 or -60 degrees plus the location's rotation. Any other
				// segment leaves it at the hex centre.
				if (location.hexSegment == 0) {
					this.model.transform.position += new Vector3(45, 0, 25);
					this.model.transform.eulerAngles += new Vector3(0, 60 + location.rotation, 0);
				} else if (location.hexSegment == 1) {
					this.model.transform.position += new Vector3(0, 0, -45);
					this.model.transform.eulerAngles += new Vector3(0, 180 + location.rotation, 0);

				} else if (location.hexSegment == 2) {
					this.model.transform.position += new Vector3(-45, 0, 25);
					this.model.transform.eulerAngles += new Vector3(0, -60 + location.rotation, 0);
				}
			}
		}
		HexSpace.instance.AddHexObject(this);
		// Calling the change handler right away applies the new model's position and name without
		// waiting for a PropertyChange.
		OnObjectModelChange();
	}

	public void OnObjectModelChange() {
		// Only Location models move. The world position is set from hexPos after MoveHexObject has
		// been called.
		if (objectModel is Location && hexPos != (objectModel as Location).hexPos) {
			HexSpace.instance.MoveHexObject(this, (objectModel as Location).hexPos);
			this.transform.position = HexGrid.AxialToWorld(hexPos);
		}
		this.name = objectModel.name;
	}

	void OnDestroy () {
		if (objectModel != null) {
			objectModel.PropertyChange -= OnObjectModelChange;
		}
		// Removes this object from HexSpace's list so destroyed objects are not left registered.
		HexSpace.instance.objects.Remove(this);
	}

	void Update () {	

	}
			
	private void Calculate () {
	}

	public void  TickBegin () {
		Calculate();
	}

	public void  TickEnd () {
		Calculate();
	}

	public void OnClick() {
		// Clicking an object that is already selected deselects it. Otherwise it is added to the
		// selection.
		if (MainUi.instance.selection.selection.Contains(this)) {
			MainUi.instance.selection.RemoveObjectSelect(this);
		} else {
			MainUi.instance.selection.AddObjectSelect(this);
		}
	}
}
