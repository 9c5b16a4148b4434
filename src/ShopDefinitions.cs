/*
 * Holds one shop's unit stock and keeps it in StoredData under a key built from the object's name
 * and position. On Awake, a shop whose key exists in an already played level reloads its stock and
 * may hide itself. Otherwise it writes its inspector stock as the saved state.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopDefinitions : MonoBehaviour
{
    [SerializeField]
    private GameObject destroyIfEmpty;
    [SerializeField]
    private List<UnitsPropertiesNPC> shopUnitsAllowed = new List<UnitsPropertiesNPC>();

    void Awake()
    {
        //chcek if was player is in this shop maybe already, we get there buy our saved state every time we enter
        if (StoredData.HasKey(GetHash()) && GameSavedData.HasLevelBeenAlreadyPlayed())
        {
            LoadStatus();
            CheckIfEmpty();
        }
        else
        {
            SaveStatus();
        }
    }

    /// <summary>
    /// Returns the stack of the first entry with that unit type, or 0 when the shop does not list
    /// it.
    /// </summary>
    public int GetUnitStack(BoardEntityType type)
    {
        int number = 0;

        for (int i = 0; i < this.shopUnitsAllowed.Count; i++)
        {
            if (this.shopUnitsAllowed[i].UnitType == type)
            {
                number = this.shopUnitsAllowed[i].StackedUnits;
                break;
            }
        }

        return number;
    }

    public void DecreaseUnit(string unit)
    {
        for (int i = 0; i < this.shopUnitsAllowed.Count; i++)
        {
            // Matches by the enum's name, the same string ShopMessage sends; only the first match
            // is decremented.
            if (this.shopUnitsAllowed[i].UnitType.ToString() == unit)
            {
                this.shopUnitsAllowed[i].StackedUnits -= 1;
                break;
            }
        }
    }

    public void UpdateShopState(ShopDefinitions _updatedDefinition)
    {
        shopUnitsAllowed = _updatedDefinition.shopUnitsAllowed;
        SaveStatus();
        CheckIfEmpty();
    }

    public void SaveStatus()
    {
        string shopHash = GetHash();
        // The value 1 only marks that this shop has saved state; each unit's stack is stored under
        // the hash plus the unit type name.
        StoredData.SaveIntValue(shopHash, 1);
        for (int i = 0; i < shopUnitsAllowed.Count; i++)
        {
            StoredData.SaveIntValue(shopHash + shopUnitsAllowed[i].UnitType.ToString(), shopUnitsAllowed[i].StackedUnits);
        }
    }

    public void removeSavedState()
    {
        // Only the marker key is removed, so the next Awake takes the save branch and overwrites
        // the per-unit keys with inspector values.
        StoredData.RemoveKey(GetHash());
    }

    private void CheckIfEmpty()
    {
        if (destroyIfEmpty == null) return;

        int num = 0;

        for (int i = 0; i < shopUnitsAllowed.Count; i++)
        {
            num += shopUnitsAllowed[i].StackedUnits;
        }

        // The object is deactivated, not destroyed; an empty list also sums to 0.
        if (num == 0)
            destroyIfEmpty.SetActive(false);
    }

    private void LoadStatus()
    {
        string shopHash = GetHash();
        for (int i = 0; i < shopUnitsAllowed.Count; i++)
        {
            shopUnitsAllowed[i].StackedUnits = StoredData.LoadIntValue(shopHash + shopUnitsAllowed[i].UnitType.ToString());
        }
    }

    private string GetHash()
    {
        // A shop named Shop at (1, 0, 2) gets the key Shop_Shop102.
        return string.Format("Shop_{0}{1}{2}{3}", gameObject.name, transform.position.x, transform.position.y, transform.position.z);
    }
}
