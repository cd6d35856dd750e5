/// <summary>
/// Steers a stickman's head rigidbody toward a target with forces each physics step. Start picks
/// the head of the first stickman whose type is "Player". FixedUpdate then routes through waypoints
/// when a linecast to the target hits something in Globals.aiCastFilter; otherwise it calls Attack,
/// which pushes toward the target when far and punches when close. A close approach sets
/// flagDistance, and RunUp then backs away until it reports being ready, after which a random
/// cooldown starts. Attack keeps trajectory as a running average of approach directions, and
/// MakePunch and RunUp both aim their forces from it.
/// </summary>
[System.Serializable]
public class AI : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject target;
	
	public bool paused = false;
	
	private float timer;
	
	private float waitTimer;
	
	private float makePunchTimer;
	
	private float runUpTimer;
	
	private float vectorSign;
	
	private UnityEngine.Rigidbody2D head;
	
	/// <summary>
	/// Starts at zero, and each far step in Attack averages in a unit direction, so older
	/// directions halve in weight and the length never exceeds 1. For example, (0,0) followed by
	/// (1,0) gives (0.5,0), and then (0.75,0).
	/// </summary>
	private UnityEngine.Vector2 trajectory;
	
	private int angleSign;
	
	private bool flagDistance;
	
	private float findTimer;
	
	public virtual void Start()
	{
		this.timer = UnityEngine.Time.time;
		this.runUpTimer = UnityEngine.Time.time;
		this.findTimer = UnityEngine.Time.time;
		this.vectorSign = 1f;
		// If no stickman has type "Player", target keeps whatever was assigned before Start.
		foreach (Stickman stickman in Stickman.collection)
		{
			if (stickman.type.Equals("Player"))
			{
				this.target = stickman.head;
				break;
			}
		}
		this.head = this.transform.root.GetComponent<Stickman>().head.GetComponent<UnityEngine.Rigidbody2D>();
	}
	
	public virtual void FixedUpdate()
	{
		if (!this.paused)
		{
			// waitTimer starts at 0, so the first step flips vectorSign at once; later intervals
			// last 1.5 to 2.5 seconds.
			if (UnityEngine.Time.time - this.timer > this.waitTimer)
			{
				this.vectorSign = this.vectorSign * -1f;
				this.timer = UnityEngine.Time.time;
				this.waitTimer = UnityEngine.Random.Range(1.5f, 2.5f);
			}
			// The RaycastHit2D converts to true when a collider in the filter blocks the line, and
			// the AI then falls back to waypoint routing.
			if (UnityEngine.Physics2D.Linecast(this.head.transform.position, this.target.transform.position, Globals.aiCastFilter))
			{
				this.FindTarget();
			}
			else
			{
				if (UnityEngine.Vector2.Distance(this.head.transform.position, this.target.transform.position) < 1.5f)
				{
					this.flagDistance = true;
				}
				// runUpTimer begins at the Start time, so the first close approach can run up
				// immediately. While the cooldown is pending, Attack runs even with flagDistance
				// set.
				if (UnityEngine.Time.time - this.runUpTimer > 0 && this.flagDistance)
				{
					if (this.RunUp())
					{
						// flagDistance stays set across steps until RunUp succeeds; the next
						// run-up is then held off for 2 to 12 seconds.
						this.runUpTimer = UnityEngine.Time.time + UnityEngine.Random.Range(2f, 12f);
						this.flagDistance = false;
					}
				}
				else
				{
					this.Attack();
				}
			}
		}
	}
	
	public virtual void Attack()
	{
		UnityEngine.Vector2 direction = new UnityEngine.Vector2(this.target.transform.position.x, this.target.transform.position.y) - new UnityEngine.Vector2(this.head.transform.position.x, this.head.transform.position.y);
		direction = direction.normalized;
		if (UnityEngine.Vector2.Distance(this.head.transform.position, this.target.transform.position) >= 1.5f)
		{
			this.head.AddForce(direction * Globals.controlForce);
			this.trajectory = this.trajectory + direction;
			this.trajectory = this.trajectory / 2f;
			this.angleSign = UnityEngine.Random.Range(1, -1);
			// Reset on every far step, so the punch phases in MakePunch count from the last step
			// the head was still 1.5 or more away.
			this.makePunchTimer = UnityEngine.Time.time;
		}
		else
		{
			this.MakePunch();
		}
	}
	
	public virtual void MakePunch()
	{
		UnityEngine.Vector2 direction = new UnityEngine.Vector2(this.target.transform.position.x, this.target.transform.position.y) - new UnityEngine.Vector2(this.head.transform.position.x, this.head.transform.position.y);
		direction = direction.normalized;
		// For the first half second in range the head swings sideways, 90 degrees times angleSign
		// off the trajectory, and after that it thrusts opposite the trajectory. The force scales
		// with trajectory's length, because trajectory is not normalized.
		if (UnityEngine.Time.time <= this.makePunchTimer + .5f)
		{
			this.head.AddForce(Sys.RotateVector2(this.trajectory, 90 * this.angleSign) * Globals.controlForce);
		}
		else
		{
			this.head.AddForce(Sys.RotateVector2(this.trajectory, 180) * Globals.controlForce);
		}
	}
	
	public virtual bool RunUp()
	{
		UnityEngine.Vector2 backward = -this.trajectory.normalized;
		bool ready = false;
		float distance = UnityEngine.Vector2.Distance(this.head.transform.position, this.target.transform.position);
		float speed = UnityEngine.Vector2.Distance(UnityEngine.Vector2.zero, this.head.velocity);
		this.head.AddForce(backward * Globals.controlForce);
		// && binds tighter than ||, so distance 3 with speed 0.5 is ready and distance 3 with
		// speed 2 is not; any distance over 4.5 is ready.
		if (distance > 4.5f || distance > 1.5f && speed < 1f)
		{
			ready = true;
		}
		return ready;
	}
	
	public virtual void FindTarget()
	{
		if (Waypoint.collection.Length > 0)
		{
			Waypoint nearest = null;
			float minDistance = float.PositiveInfinity;
			foreach (Waypoint waypoint in Waypoint.collection)
			{
				float distance = UnityEngine.Vector2.Distance(waypoint.transform.position, this.head.transform.position);
				if (distance < minDistance)
				{
					nearest = waypoint;
					minDistance = distance;
				}
			}
			UnityEngine.Vector2 targetPoint = new UnityEngine.Vector2();
			minDistance = float.PositiveInfinity;
			// Points linked from the nearest waypoint are ranked by their distance to the target,
			// using the paired seqTeleport position for teleports. The head is still steered to
			// the chosen point's own position.
			if (nearest.nextPoint.Length > 0)
			{
				foreach (Waypoint next in nearest.nextPoint)
				{
					float distance = UnityEngine.Vector2.Distance(next.transform.position, this.target.transform.position);
					if (next.teleport)
					{
						distance = UnityEngine.Vector2.Distance(next.seqTeleport.transform.position, this.target.transform.position);
					}
					if (distance < minDistance)
					{
						targetPoint = next.transform.position;
						minDistance = distance;
					}
				}
			}
			else
			{
				// With no linked points, steers to whichever waypoint is closest to the target.
				foreach (Waypoint waypoint in Waypoint.collection)
				{
					float distance = UnityEngine.Vector2.Distance(waypoint.transform.position, this.target.transform.position);
					if (distance < minDistance)
					{
						targetPoint = waypoint.transform.position;
						minDistance = distance;
					}
				}
			}
			this.MoveToPoint(targetPoint);
		}
	}
	
	public virtual void OnGUI()
	{
		UnityEngine.Debug.DrawLine(this.head.transform.position, this.target.transform.position, UnityEngine.Color.red, .01f);
	}
	
	public virtual void MoveToPoint(UnityEngine.Vector2 vec)
	{
		UnityEngine.Vector2 direction = vec - new UnityEngine.Vector2(this.head.transform.position.x, this.head.transform.position.y);
		direction = direction.normalized;
		this.head.AddForce(direction * (Globals.controlForce * .8f));
	}
	
	public virtual void ApproachToPoint(UnityEngine.Vector2 vec)
	{
		UnityEngine.Vector2 offset = vec - new UnityEngine.Vector2(this.head.transform.position.x, this.head.transform.position.y);
		this.head.velocity = offset * 2f;
		// Lerp clamps its parameter, so drag is 200 at the point, 100 at 5 units away and 0 from
		// 10 units on. Velocity is set to twice the offset.
		this.head.drag = UnityEngine.Mathf.Lerp(200f, 0, offset.magnitude / 10f);
	}
	
	public virtual void Stop()
	{
		this.head.velocity = UnityEngine.Vector2.zero;
	}
}
