/*
 * Binds an item slot widget to one equipment slot. The base UIItemSlot reads the item to display
 * through observedItem and swaps items through Replace, and both delegate to equipment for the
 * chosen slot. With no equipment assigned, the slot shows nothing and Replace hands the offered
 * item back.
 */
using UnityEngine;

/// <summary>
/// This script assumes that it's attached to some UI widget that will serve as the background container,
/// and that it also contains a child containing the icon of the item in question.
/// Use of this script requires that the Unity's Resource folder has an Atlas called "Inventory",
/// which in turn must contain a sprite with the same name as the item in question.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	protected override InvGameItem observedItem { get { return equipment != null ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Convert a mouse selection into an actual item.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item) { return equipment != null ? equipment.Replace(slot, item) : item; }
}
