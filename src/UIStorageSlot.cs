/*
 * Binds an item slot widget to one index of a UIItemStorage. The base UIItemSlot reads the item
 * through observedItem and swaps through Replace. Without a storage, the slot shows nothing and
 * Replace returns the offered item unchanged.
 */
using UnityEngine;

/// <summary>
/// This script assumes that it's attached to some UI widget that will serve as the background container,
/// and that it also contains a child containing the icon of the item in question.
/// Use of this script requires that the Unity's Resource folder has an Atlas called "Inventory",
/// which in turn must contain a sprite with the same name as the item in question.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	/// <summary>
	/// Storage index this slot shows; defaults to the first.
	/// </summary>
	public int slot = 0;

	protected override InvGameItem observedItem { get { return storage != null ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Convert a mouse selection into an actual item.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item) { return storage != null ? storage.Replace(slot, item) : item; }
}
