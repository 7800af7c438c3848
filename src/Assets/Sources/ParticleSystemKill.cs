/*
 * Destroys its object once its particle system has played and then stopped; _hasPlayed keeps a
 * system that hasn't started yet from being removed before it plays.
 */
using UnityEngine;

public class ParticleSystemKill : MonoBehaviour {

    private ParticleSystem _particleSys;
    private bool _hasPlayed = false;
    public bool AutoPlay = false;

    // Use this for initialization
	void Start ()
	{
	    _particleSys = GetComponent<ParticleSystem>();
	    if (AutoPlay)
	    {
	        _particleSys.Play();
	    }
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (_particleSys.isPlaying)
	    {
	        _hasPlayed = true;
	    }
	    if (_particleSys.isStopped && _hasPlayed)
	    {
	        Destroy(gameObject);
	    }
	}
}
