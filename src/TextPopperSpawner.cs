/*
 * Queues floating text poppers and spawns them one at a time from a template, spacing out repeats
 * on the same target. Spawn enqueues a request, and a coroutine that runs while the component is
 * enabled drains the queue, cloning the template under this object. DestroyAll notifies live
 * poppers through onDestroy and drops pending requests.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TextPopperSpawner : MonoBehaviour {

	[SerializeField] private NGUITextPopper _textPopperBase;
	
	[SerializeField]
	[Range(0f, 5f)]
	private float minTimeBetweenSpawns = 2f;
	[SerializeField]
	[Range(0f, 0.25f)]
	private float refreshTime = 0.1f;

	/// <summary>
	/// Awake overwrites this, so the last spawner to wake is the one returned.
	/// </summary>
	private static TextPopperSpawner _Instance = null;
	public static TextPopperSpawner Instance
	{
		get { return _Instance; }
	}

	private void Awake()
	{
		_Instance = this;
	}

	private Queue<SpawnData> popperQueue = new Queue<SpawnData>(); 

	public void Spawn(Transform target, string text, Color colorTint)
	{
		var data = new SpawnData();
		data.target = target;
		data.text = text;
		data.colorTint = colorTint;

		AddToQueue(data);
	}

	public delegate void DestroyEvent();

	public event DestroyEvent onDestroy;
	
	public void DestroyAll()
	{
		if(onDestroy != null)
			onDestroy();
		onDestroy = null;
		popperQueue.Clear();
	}

	private struct SpawnData
	{
		public Transform target;
		public string text;
		public Color colorTint;
	}

	private void SetupAndSpawn(SpawnData data)
	{
		var popperGO = NGUITools.AddChild(gameObject,_textPopperBase.gameObject);
		var popper = popperGO.GetComponent<NGUITextPopper>();
		popper.SetText(data.text);
		popper.SetTarget(data.target);
		popper.SetColorTint(data.colorTint);
		// Copies the template's scale onto the clone, and activates the clone only after its text,
		// target and tint are set.
		popperGO.transform.localScale = _textPopperBase.transform.localScale;
		popperGO.SetActive(true);
	}

	private void AddToQueue(SpawnData data)
	{
		popperQueue.Enqueue(data);
	}

	private void OnEnable()
	{
		StartCoroutine("SpawnCoroutine");
	}

    private void OnDisable()
    {
        StopCoroutine("SpawnCoroutine");
    }

    private IEnumerator SpawnCoroutine()
    {
        Transform lastTarget = null;
        float lastSpawnTime = 0f;
        while(enabled)
        {
            if(popperQueue.Count > 0)
            {
                SpawnData data = popperQueue.Peek();
                float timeToSpawn = lastSpawnTime + minTimeBetweenSpawns - Time.timeSinceLevelLoad;

                // Only a repeat of the previous target waits: with lastSpawnTime 10,
                // minTimeBetweenSpawns 2 and the time at 11.5, it waits 0.5 s. A different target
                // spawns at once, so several poppers can appear in one frame.
                if(data.target.Equals(lastTarget) && timeToSpawn > 0)
                    yield return new WaitForSeconds(timeToSpawn);

                lastTarget = data.target;
                lastSpawnTime = Time.timeSinceLevelLoad;
                // DestroyAll may have emptied the queue during the wait, so the count is checked
                // again before dequeuing.
                if(popperQueue.Count < 1) continue;
                data = popperQueue.Dequeue();
                SetupAndSpawn(data);
            }
            else
            {
                yield return new WaitForSeconds(refreshTime);
            }
        }
    }
}
