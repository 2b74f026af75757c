/// <summary>
/// Seven particle effect kinds: tree, smokes, spark, explosion, water, item hit.
/// </summary>
public enum ParticleType
{
    Tree,
    BulletSmoke,
    Spark,
    Explosion,
    RocketSmoke,
    SprayOfWater,
    ItemBeHitParticle,
}
