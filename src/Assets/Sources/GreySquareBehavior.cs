using UnityEngine;

public class GreySquareBehavior : MonoBehaviour {

    public ParticleSystem ps;
    private float scaleIncrease;
	// Use this for initialization
	void Start ()
	{
        scaleIncrease = 0.5f;
	}


    void Update()
    {
        scaleIncrease = Mathf.Clamp(scaleIncrease += 0.1f, 0, 2.5f);
        var scaleVec = new Vector3(scaleIncrease, scaleIncrease, 1);
        transform.localScale = scaleVec;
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
