/// <summary>
/// Tracks the barrel's movement each physics step to estimate its speed. It explodes when the
/// barrel, or the body that hits it, moves fast enough, and each impact plays a metal sound scaled
/// by the barrel's last step of movement.
/// </summary>
[System.Serializable]
public class BarrelExplosive : UnityEngine.MonoBehaviour
{
	private float speed;
	
	private UnityEngine.Vector2 oldPos;
	
	private UnityEngine.Vector2 pos;
	
	private UnityEngine.Vector2 deltaPos;
	
	private Effects effects;
	
	public virtual void Start()
	{
		this.effects = UnityEngine.GameObject.Find("GameController").GetComponent<Effects>();
		this.pos = new UnityEngine.Vector2(this.transform.position.x, this.transform.position.y);
	}
	
	public virtual void FixedUpdate()
	{
		this.oldPos = this.pos;
		this.deltaPos = new UnityEngine.Vector2(this.transform.position.x, this.transform.position.y) - this.pos;
		this.pos = new UnityEngine.Vector2(this.transform.position.x, this.transform.position.y);
		// Movement per step times 100, rescaled by 0.0166 over fixedDeltaTime. Moving 0.2 units
		// with a 0.02 s step gives 20 times 0.83, which is 16.6 and above the explode limit of 15.
		this.speed = UnityEngine.Mathf.Abs(UnityEngine.Vector2.Distance(this.oldPos, this.pos) * 100) * (.0166f / UnityEngine.Time.fixedDeltaTime);
	}
	
	public virtual void OnCollisionEnter2D(UnityEngine.Collision2D coll)
	{
		bool explode = false;
		UnityEngine.Collider2D other = coll.collider;
		if (coll.collider.gameObject.name.Equals("Hammer"))
		{
			// A hit by a Hammer reads the velocity from the hammer's parent collider.
			other = coll.collider.transform.parent.GetComponent<UnityEngine.Collider2D>();
		}
		if (this.speed > 15)
		{
			explode = true;
		}
		else if (coll.collider.GetComponent<UnityEngine.Rigidbody2D>() && !(UnityEngine.Mathf.Abs(UnityEngine.Vector2.Distance(UnityEngine.Vector2.zero, other.GetComponent<UnityEngine.Rigidbody2D>().velocity)) * (.0166f / UnityEngine.Time.fixedDeltaTime) <= 15))
		{
			explode = true;
		}
		if (explode)
		{
			// Destroy takes effect at the end of the frame, so the impact sound below still plays.
			this.Explode(0);
		}
		float volume = UnityEngine.Vector2.Distance(UnityEngine.Vector3.zero, this.deltaPos) * 3;
		// For example, 0.1 units moved with a 0.02 s step gives 0.3 times 0.83, about 0.25. Values
		// are capped at 1, and sounds at 0.05 or less are skipped.
		volume = volume * (.0166f / UnityEngine.Time.fixedDeltaTime);
		if (volume > 1)
		{
			volume = 1;
		}
		if (!(volume <= .05f))
		{
			// The integer Random.Range excludes its upper bound, so it picks clip 0, 1 or 2.
			Effects.PlaySound(Globals.effects.metalImpact[UnityEngine.Random.Range(0, 3)], new UnityEngine.Vector2(this.transform.position.x, this.transform.position.y), 0, UnityEngine.Random.Range(.8f, 1.2f), volume * Globals.loudSound);
		}
	}
	
	public virtual void Explode(float delay)
	{
		Effects.CreateExplosion(this.transform.position, 2.5f, 6000f, .04f);
		UnityEngine.Object.Instantiate(this.effects.explosionAnim, this.transform.position, UnityEngine.Quaternion.identity);
		Effects.PlaySound(this.effects.explosionSnd[0], UnityEngine.Vector2.zero, 0, UnityEngine.Random.Range(.8f, 1.2f), 1f);
		Effects.CreateDust(this.effects.woodDustSpr, new UnityEngine.Color(110, 99, 92), this.transform.position, 1f);
		UnityEngine.Object.Destroy(this.gameObject);
	}
}
