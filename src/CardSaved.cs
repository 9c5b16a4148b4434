/*
 * Identifies a card by name and numeric ID, saving it as a "name_id" string under a key built from
 * the mage name and a two-digit slot index. Loading it back moves the shared counter past the
 * loaded ID.
 */
using UnityEngine;

[System.Serializable]
public class CardSaved
{
    /// <summary>
    /// Shared by every instance; the public constructor takes its value as the new ID and then
    /// advances it.
    /// </summary>
    private static int idCounter = 0;

    public string Name;
    private int id;

    public int ID
    {
        get
        {
            return id;
        }
        protected set
        {
            id = value;
        }
    }

    public CardSaved(string _name)
    {
        Name = _name;
        id = idCounter;
        idCounter++;
    }

    protected CardSaved(string _name, int _id)
    {
        Name = _name;
        ID = _id;
    }

    public void Save(int index, string mageName)
    {
        // Key example: slot 3 for mage "X" gives "X_PlayerCards_03".
        StoredData.SaveStringValue(mageName + "_PlayerCards_" + index.ToString("00"), Name + "_" + ID);
    }

    public static CardSaved Load(int index, string mageName)
    {
        string[] spellNameAndId = StoredData.LoadStringValue(mageName + "_PlayerCards_" + index.ToString("00")).Split(new string[]{"_"},System.StringSplitOptions.None);
        // Splits on every underscore; the last piece is the id and the rest rejoin into the name.
        string spellName = string.Join("_", spellNameAndId, 0, spellNameAndId.Length - 1);
        int id = int.Parse(spellNameAndId[spellNameAndId.Length - 1]);
        // Loading ID 7 while the counter is 5 sets it to 8, so new cards don't reuse 7.
        if(id >= idCounter)
        {
            idCounter = id + 1;
        }
        return new CardSaved(spellName, id);
    }
}
