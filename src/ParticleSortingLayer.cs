/*
 * On Start, puts this object's particle renderer on the "Particles" sorting layer.
 */
using UnityEngine;

public class ParticleSortingLayer : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        ParticleSystem particles = GetComponent<ParticleSystem>();
        particles.renderer.sortingLayerName = "Particles";
    }

}
