/*
 * Moves a bullet along one of four axis directions once Fire is called, and destroys it on any
 * collision or when LifeTime runs out.
 */
using UnityEngine;

public class BulletBehavior : MonoBehaviour 
{
    public int Direction;
    public float speed;

    public float LifeTime;
	// Use this for initialization
	void Start () 
    {
	   
	}
	
    void Update()
    {
        // LifeTime counts down in seconds, so 2 seconds at 60 fps reaches zero after about 120
        // frames.
        LifeTime -= Time.deltaTime;
        if (LifeTime <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    public void Fire(int direction)
    {
        Direction = direction;
        Vector2 movement;
        // 1 is right, 2 up and 3 left; any other value, including 0, falls through to down.
        if (Direction == 1)
        {
            movement = new Vector2(1, 0);
        }
        else if (Direction == 2)
        {
            movement = new Vector2(0, 1);
        }
        else if (Direction == 3)
        {
            movement = new Vector2(-1, 0);
        }
        else
        {
            movement = new Vector2(0, -1);
        }
        this.gameObject.GetComponent<Rigidbody2D>().AddForce(movement * speed);
    }

    public void OnCollisionEnter2D(Collision2D col)
    {
        
        Destroy(this.gameObject);
        
    }
}
