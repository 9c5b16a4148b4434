/*
 * Floating text billboard that drifts by movement units per second for lifeTime seconds and then
 * destroys its GameObject; with zero movement it only waits out the lifetime.
 */
using UnityEngine;
using System.Collections;

public class HPChangeBillboard : TextMeshBillboard
{
    [SerializeField]
    private float lifeTime = 3f;

    [SerializeField]
    private Vector3 movement = new Vector3(0f, 1f, 0f);

    private void Start()
    {
        StartCoroutine(DestroyAfter());
    }

    private IEnumerator DestroyAfter()
    {
        if (movement == Vector3.zero)
        {
            yield return new WaitForSeconds(lifeTime);
        }
        else
        {
            while (lifeTime > 0f)
            {
                transform.Translate(movement * Time.deltaTime);
                // Pitch and roll are reset every frame and only yaw is kept, so the text stays
                // upright while it moves.
                Vector3 _rotation = this.transform.rotation.eulerAngles;
                this.transform.rotation = Quaternion.Euler(0f, _rotation.y, 0f);
                lifeTime -= Time.deltaTime;
                yield return null;
            }
        }

        Destroy(this.gameObject);
    }
}
