/*
 * On click, picks a random entry from the first item database list, builds an item with random
 * quality and level from it, and equips it; it does nothing without equipment or items.
 */
using UnityEngine;

/// <summary>
/// Example script showing how to add an equippable item to the provided inventory equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

        System.Collections.Generic.List<InvBaseItem> items = InvDatabase.list[0].items;

		if (items.Count == 0) return;
		int numQualities = 12;

		int id = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[id];
		// The list index, not an id stored on the base item, is passed as the item ID.
		var newItem = new InvGameItem(id, baseItem);
		newItem.quality = (InvGameItem.Quality)Random.Range(0, numQualities);
		newItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Equip the item
		equipment.Equip(newItem);
	}
}
