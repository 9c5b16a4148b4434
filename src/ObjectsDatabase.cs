/*
 * Holds a serialized list of items that have names and finds them by name with linear scans. Adds
 * skip items that the list already contains, using T's own equality.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ObjectsDatabase<T> : IObjectsDatabase<T> where T : INamedObject
{
	[SerializeField]
	private List<T> items = new List<T>();

	
	public T getItem(string _name)
	{
		foreach(T _t in items)
		{
			if(_t.Name == _name)
				return _t;
		}
		
		// The first item with the name wins. If nothing matches, it returns default(T), which is
		// null for reference types.
		return default(T);
	}
	
	public List<T> getItems(List<string> _names)
	{
		List<T> objects = new List<T> ();

		if (null == _names || _names.Count == 0) 
		{
			return objects;
		}
		
		for(int i=0; i < _names.Count; i++)
		{
			foreach(T _t in items)
			{
				if(_t.Name == _names[i])
				{
					objects.Add(_t);
					// Removes each matched name from the caller's list; unmatched names stay
					// there. The i-- keeps the loop on the name that slid into this slot. The
					// results follow the order of the names.
					_names.RemoveAt(i);
					i--;
					break;
				}
			}
			
			
			if(_names.Count==0)
				return objects;
		}
		
		return objects;
	}
	
	public List<T> getAllItems () 
	{
		// Returns the stored list itself, so changes made by the caller alter the database.
		return items;
	}
	
	public void addItem(T _t)
	{
		if (!items.Contains (_t)) 
		{
			items.Add (_t);
		}
	}

	public void addItems (List<T> _t)
	{
		foreach (T unlockable in _t) 
		{
			if(!items.Contains(unlockable)) 
			{
				items.Add (unlockable);
			}
		}
	}
}
