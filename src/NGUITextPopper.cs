using UnityEngine;

/// <summary>
/// A floating label that rises above its target and fades out, then destroys itself; the
/// spawner's DestroyAll removes it at once. TextPopperSpawner clones an inactive template of it.
/// </summary>
public class NGUITextPopper : MonoBehaviour
{
	[SerializeField]
	private UILabel label;
	[SerializeField]
	private float lifeTime = 1.5f;
	[SerializeField]
	private float riseSpeed = 1f;

	private Transform target;
	private Vector3 targetPosition;
	private float age;

	public void SetText(string _text)
	{
		label.text = _text;
	}

	public void SetTarget(Transform _target)
	{
		target = _target;
		targetPosition = target.position;
	}

	public void SetColorTint(Color _color)
	{
		label.color = _color;
	}

	private void OnEnable()
	{
		TextPopperSpawner.Instance.onDestroy += remove;
	}

	private void OnDisable()
	{
		TextPopperSpawner.Instance.onDestroy -= remove;
	}

	private void remove()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// A destroyed target leaves the label where it was last seen.
	/// </summary>
	private void Update()
	{
		age += Time.deltaTime;
		if (age >= lifeTime)
		{
			Destroy(gameObject);
			return;
		}
		if (target != null)
		{
			targetPosition = target.position;
		}
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(targetPosition + Vector3.up * riseSpeed * age);
		Vector3 guiPoint = UICamera.mainCamera.ScreenToWorldPoint(screenPoint);
		transform.position = new Vector3(guiPoint.x, guiPoint.y, transform.position.z);
		Color color = label.color;
		color.a = 1f - age / lifeTime;
		label.color = color;
	}
}
