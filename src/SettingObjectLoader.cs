using UnityEngine;

/// <summary>
/// Spawns each listed settings prefab unless an object with the same name already exists in the
/// scene.
/// </summary>
public class SettingObjectLoader : MonoBehaviour
{
    [SerializeField]
    private GameObject[] settingObjectsPrefabs = new GameObject[0];

	void Awake() 
	{
        //uwaga - dodajac nowe GO do inicjalizacji pamietac zeby nie posiadalo dependecji na 
        //inne ktore moga byc jeszcze nie zainicjalizowane
        foreach (GameObject go in settingObjectsPrefabs)
        {
            // Lookup is by name, so a renamed prefab or scene object is spawned a second time.
            if (GameObject.Find(go.name) == null)
            {
                Instantiate(go);
            }
        }
	}
}
