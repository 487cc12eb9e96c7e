namespace com.jalnevo.zombieiomadness
{
    /// <summary>
    /// Anything that bullets, lightning and zombies can hurt. shooterID is the shooter's player
    /// ID, or -1 for a zombie.
    /// </summary>
    interface IDamageable
    {
        void TakeDamage(float damageAmount, int shooterID);
    }
}
