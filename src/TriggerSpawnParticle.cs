/*
 * Spawns a copy of objectToSpawn on a quick tap, either at the first input position or at a random
 * point within spawnRadius of spawnPosition. The copy is destroyed after lifetime seconds. A
 * cooldown can reject taps, and currentValue stays at 1 from each spawn until lifetime seconds
 * after the latest one.
 */
using System.Collections;
using UnityEngine;

public class TriggerSpawnParticle : TriggerBehaviour
{
	public GameObject objectToSpawn;
	public float cooldown;
	public float lifetime = 3f;
	[HideWhenTrue("spawnAtInput")]
	public Vector2 spawnPosition;
	public bool spawnAtInput = true;
	[HideWhenTrue("spawnAtInput")]
	public float spawnRadius = 0.4f;
	private float lastTapTime;

	public override bool TriggerQuickTap()
	{
		// A lastTapTime of 0 means there has been no tap yet. With a cooldown of 2 and a last tap
		// at 10 s, a tap at 11 s is refused and one at 12 s goes through.
		if (this.cooldown > 0f && this.lastTapTime != 0f && Time.time < this.lastTapTime + this.cooldown)
		{
			return false;
		}
		this.SpawnParticle();
		this.lastTapTime = Time.time;
		return true;
	}

	public void SpawnParticle()
	{
		Vector3 spawnPoint = base.transform.position + (Vector3)this.spawnPosition + (Vector3)UnityEngine.Random.insideUnitCircle * this.spawnRadius;
		if (this.spawnAtInput)
		{
			spawnPoint = Inp.ut.To2DWorld(Inp.ut.firstPosition, 0f);
		}
		GameObject particle = UnityEngine.Object.Instantiate<GameObject>(this.objectToSpawn, spawnPoint, Quaternion.identity);
		// The copy is activated explicitly, so an inactive template object still appears.
		particle.SetActive(true);
		this.currentValue = 1f;
		// Restarting the reset timer keeps currentValue at 1 until lifetime seconds after the
		// latest spawn. This call stops every coroutine that this component is running.
		base.StopAllCoroutines();
		base.StartCoroutine(this.ResetCurrentValue());
		UnityEngine.Object.Destroy(particle, this.lifetime);
	}

	private IEnumerator ResetCurrentValue()
	{
		yield return new WaitForSeconds(this.lifetime);
		this.currentValue = 0f;
	}

	private void OnDrawGizmosSelected()
	{
		if (this.spawnAtInput)
		{
			return;
		}
		Gizmos.color = Color.red;
		if (this.spawnRadius > 0f)
		{
			Gizmos.DrawWireSphere(base.transform.position + (Vector3)this.spawnPosition, this.spawnRadius);
		}
		else
		{
			// A zero radius still draws a small sphere, so the spawn point stays visible.
			Gizmos.DrawWireSphere(base.transform.position + (Vector3)this.spawnPosition, 0.05f);
		}
	}
}
