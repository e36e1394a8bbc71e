using UnityEngine;

/// <summary>
/// Hit points of a target. Damage tells its object through OnDamaged, and the killing hit sends
/// OnKill upwards.
/// </summary>
public class Health : MonoBehaviour
{
	public enum DamageType
	{
		Projectile,
		Explosion
	}

	public class OnDamagedParameters
	{
		public float damage;
		public DamageType damageType;
		public PlayerGun.WeaponType weaponType;
		public bool killed;
	}

	public float HealthPoints = 1;

	public void Damage(float damage, DamageType damageType, PlayerGun.WeaponType weaponType)
	{
		bool wasAlive = HealthPoints > 0;
		HealthPoints -= damage;

		OnDamagedParameters parameters = new OnDamagedParameters();
		parameters.damage = damage;
		parameters.damageType = damageType;
		parameters.weaponType = weaponType;
		parameters.killed = wasAlive && HealthPoints <= 0;

		gameObject.SendMessage("OnDamaged", parameters, SendMessageOptions.DontRequireReceiver);

		if (parameters.killed)
		{
			gameObject.SendMessageUpwards("OnKill", false, SendMessageOptions.DontRequireReceiver);
		}
	}
}
