/*
 * Places grass billboards through the legacy particle system. Start emits packedGrassCount
 * particles, or half as many when halfMe is set. The first Update then moves each particle to
 * stored coordinates and gives it a random size. The three position lists are read together at the
 * same index, so they must all cover every index read.
 */
using UnityEngine;
using System.Collections.Generic;


public class FastGrass : MonoBehaviour {

	public float m_GrassSize 		       = 0.5f;
	public List<float> xPositions 	       = new List<float>();
	public List<float> yPositions 	       = new List<float>();
	public List<float> zPositions 	       = new List<float>();
	public bool m_UseLocalPosition  	   = false;
    public const int MAX_GRASS             = 5000;
    public int packedGrassCount            = 0;
	public Material[] myMaterial;
	private bool halfMe                    = false;
	
	private int _currentGrassCount;
	private bool _canInitialise;
	private ParticleEmitter _emitter;
	private ParticleRenderer _renderer;
	private Particle[] _particles;
	private float xPos, yPos, zPos;
		
	// Use this for initialization
	void Start () {
		_emitter      = GetComponent<ParticleEmitter>();
		_renderer     = GetComponent<ParticleRenderer>();
		_particles 	  = particleEmitter.particles;
		_currentGrassCount = packedGrassCount;
		if (halfMe) _currentGrassCount /= 2;

        _emitter.maxEmission = _currentGrassCount;
        _emitter.minEmission = _currentGrassCount;
		_emitter.enabled = true;
        _emitter.Emit (_currentGrassCount);
        _renderer.enabled = true;
		_canInitialise    = true;
	}
	
	void Update(){
		// Runs once, on the first frame after Start emitted the particles; the flag is then
		// cleared.
		if(_canInitialise) {
			_canInitialise     = false;
			
			_particles 	       = particleEmitter.particles;
			for (int i=0; i<_particles.Length; i++){
				int j = i;
				if (halfMe) j *= 2;
				xPos = xPositions[j]; yPos = yPositions[j]; zPos = zPositions[j];
				// Size lies between m_GrassSize and 1.5 times it, 0.5 to 0.75 with the default;
				// the position is raised by half the size so the base sits at the stored y.
				float size = (m_GrassSize + (Random.value * m_GrassSize * 0.5f));
				_particles[i].size = size;
                _particles[i].position = new Vector3(xPos, yPos + (size * 0.5f), zPos);
				if (m_UseLocalPosition) _particles[i].position += transform.position;

			}
			
			_emitter.particles = _particles;
		}
	}
}
