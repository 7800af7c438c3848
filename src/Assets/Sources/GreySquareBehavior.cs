/*
 * Marker square that grows by 0.1 scale per frame from 0.5 to 2.5, and on a trigger contact with
 * any tag containing "Enemy" spawns particles and removes itself.
 */
using UnityEngine;

public class GreySquareBehavior : MonoBehaviour {

    public ParticleSystem ps;
    private float scale;
	// Use this for initialization
	void Start ()
	{
        scale = 0.5f;
	}


    void Update()
    {
        scale = Mathf.Clamp(scale + 0.1f, 0, 2.5f);
        transform.localScale = new Vector3(scale, scale, 1);
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag.Contains("Enemy"))
        {
            Instantiate(ps, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
