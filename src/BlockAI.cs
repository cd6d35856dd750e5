/// <summary>
/// Pulls a rigidbody block back to the position and z rotation it had at Start whenever it moves
/// slower than 1 unit per second. It stops pulling on a collision, or once the block is back within
/// 0.1 units and 0.2 degrees.
/// </summary>
[System.Serializable]
public class BlockAI : UnityEngine.MonoBehaviour
{
	private UnityEngine.Vector2 startPosition;
	
	private float startRotation;
	
	private UnityEngine.Vector2 currentPosition;
	
	private float currentRotation;
	
	private bool backFlag;
	
	public bool cheackPrint;
	
	public virtual void Start()
	{
		this.startPosition = this.transform.position;
		this.startRotation = this.transform.eulerAngles.z;
		this.backFlag = true;
	}
	
	public virtual void Update()
	{
		this.currentPosition = this.transform.position;
		this.currentRotation = this.transform.eulerAngles.z;
		// Wraps the angle into 0 to 360; for example, -30 becomes 360 times (-0.083 + 1), which is
		// 330.
		this.currentRotation = 360f * ((this.currentRotation / 360f) - UnityEngine.Mathf.Floor(this.currentRotation / 360f));
		float speed = UnityEngine.Vector2.Distance(UnityEngine.Vector2.zero, this.transform.GetComponent<UnityEngine.Rigidbody2D>().velocity);
		if (speed < 1f)
		{
			this.backFlag = true;
		}
		if (this.backFlag)
		{
			if (this.startPosition != this.currentPosition)
			{
				// The offset is multiplied by deltaTime, so a 2 unit offset at 0.016 s per frame
				// gives about 0.03 units per second.
				this.transform.GetComponent<UnityEngine.Rigidbody2D>().velocity = (this.startPosition - this.currentPosition) * 1f * UnityEngine.Time.deltaTime;
			}
			if (this.startRotation != this.currentRotation)
			{
				float angle = UnityEngine.Mathf.LerpAngle(this.currentRotation, this.startRotation, UnityEngine.Time.deltaTime);
				UnityEngine.Vector3 angles = this.transform.eulerAngles;
				angles.z = angle;
				this.transform.eulerAngles = angles;
			}
			if (UnityEngine.Vector2.Distance(this.startPosition, this.currentPosition) < .1f && UnityEngine.Mathf.Abs(UnityEngine.Mathf.DeltaAngle(this.currentRotation, this.startRotation)) < .2f)
			{
				this.backFlag = false;
			}
		}
		if (this.cheackPrint)
		{
			print(speed);
		}
	}
	
	public virtual void OnCollisionEnter2D(UnityEngine.Collision2D coll)
	{
		// Only lasts until the next Update that finds the speed under 1.
		this.backFlag = false;
	}
}
