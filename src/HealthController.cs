/*
 * Tracks a float health value with timed regeneration and pushes every change to the attached
 * health bar. Writing CurrentHealth is the single path that forwards the new value and the maximum
 * to HealthBarController.CalculateFrame, so healing in Update and damage in TakeDamage both
 * refresh the bar. HealthBarController must be assigned before any write.
 */
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
	class HealthController : MonoBehaviour
	{
		private float maximumHealth;
		private float currentHealth;
		private float regenarationCooldown;
		private float regenarationAmount = 1f;
		private float regenarationRate = 0.5f;
		private bool isRegen = true;
		public HealthBarController HealthBarController;

		public bool IsRegen
		{
			get{ return isRegen;}
			set{ isRegen = value; }
		}

		public float RegenarationAmount
		{
			get{ return regenarationAmount; }
			set{ regenarationAmount = value; }
		}

		public float MaximumHealth
		{
			get
			{
				return maximumHealth;
			}

			set
			{
				maximumHealth = value;
			}
		}

		public float CurrentHealth
		{
			get
			{
				return currentHealth;
			}
			set 
			{ 
				currentHealth = value;
				// Every write runs this, including the clamp in Update, so one heal can
				// recalculate the frame twice.
				HealthBarController.CalculateFrame(currentHealth, maximumHealth);
			}
		}

		private void Awake()
		{
		}

		void Start()
		{
		}

		void Update()
		{
			if (isRegen)
			{
				if (regenarationCooldown > 0)
				{
					regenarationCooldown -= Time.deltaTime;
				}

				if (CurrentHealth < MaximumHealth)
				{
					if (regenarationCooldown <= 0)
					{
						// The cooldown is reset before healing, so with rate 0.5 and amount 1,
						// health rises by 1 about every half second.
						regenarationCooldown = regenarationRate;
						CurrentHealth += regenarationAmount;
						// A heal can overshoot, for example 99.5 + 1 = 100.5, which is clamped
						// back to 100.
						if (CurrentHealth > MaximumHealth)
						{
							CurrentHealth = MaximumHealth;
						}
					}
				}
			}
		}

		public bool TakeDamage(float damageAmount)
		{
			// -1 means 80% of the maximum, so a maximum of 100 gives a hit of 80.
			if (damageAmount == -1)
			{
				damageAmount = maximumHealth*.8f;
			}

			CurrentHealth -= damageAmount;
			
			// True once health reaches zero or below; health is not clamped at zero.
			if (CurrentHealth <= 0)
			{
				return true;
			}

			return false;
		}
	}
}
