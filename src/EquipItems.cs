/*
 * On start, builds one item per configured ID with a random quality and level and equips it on
 * this object's InvEquipment, adding that component if it is missing. The script then removes
 * itself.
 */
using UnityEngine;

/// <summary>
/// Example script showing how to equip specific items (by ID).
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length != 0)
		{
			var eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			int numQualities = 12;
            
				for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
				{
					int itemID = itemIDs[i];
					var baseItem = InvDatabase.FindByID(itemID);

					if (baseItem != null)
					{
						var newItem = new InvGameItem(itemID, baseItem);
						// Integer Random.Range excludes its upper bound, so quality falls between
						// 0 and 11.
						newItem.quality = (InvGameItem.Quality)Random.Range(0, numQualities);
						newItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
						eq.Equip(newItem);
					}
					else Debug.LogWarning("Can't resolve the item ID of " + itemID);
				}
		}
		// Runs even when itemIDs is empty, so the script acts only once.
		Destroy(this);
	}
}
