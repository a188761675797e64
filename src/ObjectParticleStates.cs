/// <summary>
/// ObjectParticleBehavior waits until its object is fixed or messed up, then plays the good or bad particle.
/// </summary>
public enum ObjectParticleStates
{
	WAITING,
	GOOD,
	BAD,
}
