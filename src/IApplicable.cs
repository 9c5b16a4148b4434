/*
 * An effect applied to or removed from a target of type T, given a spell power value.
 */
using UnityEngine;

public interface IApplicable<T> 
{
	void applyFor(float _spellpower, T _object);
	
	void removeFrom(float _spellpower, T _object);
}
