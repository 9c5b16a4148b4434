/*
 * Instantiates the prefab list that matches the current quality level as children of this object.
 * It places one every 0.2 seconds, so the spawning is spread over several frames. It uses the
 * first entry whose quality matches and whose list is not null. Null slots are logged with the
 * scene name, plus the parent name if there is a parent, and then skipped. When destroyAfter is
 * set, it removes only this component at the end and keeps the spawned children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QualityPrefabsLoader : MonoBehaviour
{

    [System.Serializable]
    public class QualityToPrefabs
    {
        public QualityProfiler.QualityLevel quality = QualityProfiler.QualityLevel.Medium;
        public List<GameObject> prefabs = new List<GameObject>();
    }

    [SerializeField]
    private List<QualityToPrefabs> qualityLevelPrefabs = new List<QualityToPrefabs>();
    [SerializeField]
    private bool destroyAfter = true;


    private void Start()
    {
        loadPrefabsForQualityLevel ();
    }

    private void loadPrefabsForQualityLevel()
    {
        foreach (QualityToPrefabs qtp in qualityLevelPrefabs)
        {
            if (qtp.quality == QualityProfiler.Instance.CurrentQuality && qtp.prefabs != null)
            {
                StartCoroutine(loadObjects(qtp.prefabs));
                return;
            }
        }
    }

    private IEnumerator loadObjects(List<GameObject> _prefabs)
    {
        // The first prefab appears on the frame after Start, not during it.
        yield return null;

        for (int i=0; i<_prefabs.Count; i++)
        {
            if (null == _prefabs [i]) 
            {
                if(null == transform.parent) 
                {
                    Debug.LogWarning(string.Format("{0} prefab for {1} quality on {2} scene is null.", i, QualityProfiler.Instance.CurrentQuality.ToString(),Application.loadedLevelName));
                }else
                {
                    Debug.LogWarning(string.Format("{0} prefab for {1} quality on {2} BattleArena on {3} scene is null.", i, QualityProfiler.Instance.CurrentQuality.ToString(), transform.parent.name, Application.loadedLevelName));
                }
                continue;
            }

            Debug.Log("Loading " + _prefabs[i].name);
            GameObject _object = (GameObject)Instantiate(_prefabs[i]);
            // Reuses the prefab name, dropping the "(Clone)" suffix that Instantiate adds.
            _object.name = _prefabs[i].name;
            _object.transform.parent = transform;

            yield return new WaitForSeconds(0.2f);

        }
        yield return null;
        if (destroyAfter)
        {
            // Destroys only this component, not the game object that holds the new children.
            Destroy(this);
        }
    }


}
