/*
 * Keeps a list of selected hex objects, raising SelectAdd after an object joins and SelectRemove
 * before it leaves. Without multiSelect, adding an object removes all others first; selected
 * follows the latest addition.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class HexObjectSelection {
    public delegate void SelectAddEventHandler(HexObject hexObject);
    public delegate void SelectRemoveEventHandler(HexObject hexObject);

    public event SelectAddEventHandler SelectAdd;
    public event SelectRemoveEventHandler SelectRemove;

    public HexObject selected;
    public bool multiSelect;
    public List<HexObject> selection = new List<HexObject>();

    public void AddObjectSelect(HexObject hexObject) {
        // Adding an object that is already present does nothing, not even to selected.
        if (!selection.Contains(hexObject)) {
            // Only allow for multiselect if enabled:
            if (!multiSelect) {
                // Iterates a copy because RemoveObjectSelect edits selection.
                foreach (var item in selection.ToArray())
                    RemoveObjectSelect(item);
            }
            selected = hexObject;
            selection.Add(hexObject);

            SelectAdd(hexObject);
        }
    }

    public void RemoveObjectSelect(HexObject hexObject) {
        if (selection.Contains(hexObject)) {
            SelectRemove(hexObject);
            selection.Remove(hexObject);
            if (selected == hexObject) {
                // Falls back to the earliest remaining entry, or to null when the list is empty.
                selected = selection.Count > 0 ? selection[0] : null;
            }
        }
    }

    public void Clear() {
        foreach (var item in selection.ToList())
            RemoveObjectSelect(item);
    }
}
