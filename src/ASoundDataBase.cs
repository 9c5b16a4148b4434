using UnityEngine;

/// <summary>
/// Source of named clips; implementations return null when the clip is missing or not ready.
/// </summary>
public abstract class ASoundDataBase : MonoBehaviour
{	
///<summary>
///	Metoda zwraca gotowy do odtworzenia AudioClip
///	o podanej nazwie AudioClip-a.
///	Jesli AudioClip o podanej nazwie nie
///	istnieje zwracany jest null
///</summary>		
	public abstract AudioClip GetAudioClipIfReady(string soundName);
}
