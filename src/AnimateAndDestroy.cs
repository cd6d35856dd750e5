/// <summary>
/// Shows the sprites one by one every freq seconds (0.04 by default) and destroys its object near
/// the end of the sequence, first waiting for an attached AudioSource to finish if there is one.
/// </summary>
[System.Serializable]
public class AnimateAndDestroy : UnityEngine.MonoBehaviour
{
	public UnityEngine.Sprite[] sprites;
	
	public float freq;
	
	public int spriteNum;
	
	private float timer;
	
	public AnimateAndDestroy()
	{
		this.freq = .04f;
	}
	
	public virtual void Start()
	{
		this.timer = UnityEngine.Time.time + this.freq;
	}
	
	public virtual void Update()
	{
		if (UnityEngine.Time.time > this.timer)
		{
			this.spriteNum++;
			if (this.spriteNum < this.sprites.Length)
			{
				this.GetComponent<UnityEngine.SpriteRenderer>().sprite = this.sprites[this.spriteNum];
			}
			else
			{
				this.GetComponent<UnityEngine.SpriteRenderer>().sprite = null;
			}
			this.timer = UnityEngine.Time.time + this.freq;
		}
		if (this.GetComponent<UnityEngine.AudioSource>())
		{
			// The object goes once spriteNum reaches sprites.Length - 1; with 5 sprites, that is
			// the step that shows sprites[4].
			if (this.spriteNum > this.sprites.Length - 2 && !this.GetComponent<UnityEngine.AudioSource>().isPlaying)
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
		else if (this.spriteNum > (this.sprites.Length - 2))
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}
}
