/// <summary>
/// Once the main camera is past x 218, keeps this backdrop centered on the camera and scaled with
/// its orthographic size on every LateUpdate. It also fades the halo's alpha according to the
/// camera and halo positions, and slides the earth sprite within the backdrop as the camera moves.
/// </summary>
[System.Serializable]
public class BossEnvironment : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject sun;
	
	public UnityEngine.GameObject nebula;
	
	public UnityEngine.GameObject earth;
	
	public UnityEngine.GameObject halo;
	
	private UpdateHalo haloSprite;
	
	private bool alphaMax;
	
	public virtual void Start()
	{
		this.haloSprite = this.halo.GetComponent<UpdateHalo>();
	}
	
	public virtual void LateUpdate()
	{
		if (UnityEngine.Camera.main.transform.position.x > 218)
		{
			// An orthographic size of 5.5 gives a scale of 1.
			float scale = UnityEngine.Camera.main.orthographicSize * 0.18181819f;
			UnityEngine.Vector3 thisScale = this.transform.localScale;
			thisScale.x = scale;
			this.transform.localScale = thisScale;
			thisScale = this.transform.localScale;
			thisScale.y = scale;
			this.transform.localScale = thisScale;
			UnityEngine.Vector3 thisLocation = this.transform.position;
			thisLocation.x = UnityEngine.Camera.main.transform.position.x;
			this.transform.position = thisLocation;
			thisLocation = this.transform.position;
			thisLocation.y = UnityEngine.Camera.main.transform.position.y;
			this.transform.position = thisLocation;
			if (!this.alphaMax)
			{
				// Fades in from 0 to 1.3 as the camera goes from x 224 to 230. Lerp clamps, so at
				// 227 alpha is 0.65, and reaching exactly 1.3 sets alphaMax, which stops this
				// fade-in.
				this.haloSprite.alphaScale = UnityEngine.Mathf.Lerp(0, 1.3f, (UnityEngine.Camera.main.transform.position.x - 224f) / 6);
				if (this.haloSprite.alphaScale == 1.3f)
				{
					this.alphaMax = true;
				}
			}
			if (UnityEngine.Camera.main.transform.position.x > 230)
			{
				// Past camera x 230 the alpha fades out as the halo rises from y 55.6 to 59. The
				// halo x checks below run later and override this wherever they apply.
				this.haloSprite.alphaScale = UnityEngine.Mathf.Lerp(1.3f, 0, (this.halo.transform.position.y - 55.6f) / 3.4f);
			}
			if (this.halo.transform.position.x > 241.65f)
			{
				if (this.halo.transform.position.x < 242.46f)
				{
					this.haloSprite.alphaScale = UnityEngine.Mathf.Lerp(1.3f, 0, (this.halo.transform.position.x - 241.65f) / .81f);
				}
			}
			// Past halo x 247.4 the alpha fades back in over one unit; between 242.46 and 247.4
			// the last check keeps the halo hidden.
			if (this.halo.transform.position.x > 247.4f)
			{
				this.haloSprite.alphaScale = UnityEngine.Mathf.Lerp(0, 1.3f, (this.halo.transform.position.x - 247.4f) / 1);
			}
			if (this.halo.transform.position.x > 242.46f)
			{
				if (this.halo.transform.position.x < 247.4f)
				{
					this.haloSprite.alphaScale = 0;
				}
			}
			UnityEngine.Vector3 earthLocation = this.earth.transform.localPosition;
			// x runs from -0.2 to -0.4 as the camera goes from x 218 to 250, and y runs from
			// 0.0313 to -0.0313 as the camera rises from y 46.5 to 56.5.
			earthLocation.x = UnityEngine.Mathf.Lerp(-.2f, -.4f, (UnityEngine.Camera.main.transform.position.x - 218f) / 32);
			this.earth.transform.localPosition = earthLocation;
			earthLocation = this.earth.transform.localPosition;
			earthLocation.y = UnityEngine.Mathf.Lerp(.0313f, -.0313f, (UnityEngine.Camera.main.transform.position.y - 46.5f) / 10);
			this.earth.transform.localPosition = earthLocation;
			if (UnityEngine.Camera.main.transform.position.x > 250)
			{
				earthLocation = this.earth.transform.localPosition;
				// Past x 250 the earth keeps moving, from -0.4 to -1 over the next 10 units.
				earthLocation.x = UnityEngine.Mathf.Lerp(-.4f, -1f, (UnityEngine.Camera.main.transform.position.x - 250) / 10);
				this.earth.transform.localPosition = earthLocation;
			}
		}
	}
}
