/*
 * Particle effect kinds with fixed integers; None, 0, is what an unset field holds.
 */
namespace CodeBase.Effects
{
    public enum ParticleType
    {
        None = 0,
        SinnerExecution = 1,
        BraidedRoomPunishment = 2,
        DeathPuddle = 3,
        Step = 4,
        Shot = 5,
        HitBullet = 6
    }
}
