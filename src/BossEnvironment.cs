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
	
	public new virtual void LateUpdate()
	{
		if (UnityEngine.Camera.main.transform.position.x > 218)
		{
			// 0.18181819 is 2/11, so orthographicSize 5.5 gives scale 1.
			float scaleK = 0.18181819f;
			float min = UnityEngine.Camera.main.orthographicSize * scaleK;
			float max = min;
			UnityEngine.Vector3 thisScale = this.transform.localScale;
			thisScale.x = max;
			this.transform.localScale = thisScale;
			UnityEngine.Vector3 thisScale_2 = this.transform.localScale;
			thisScale_2.y = min;
			this.transform.localScale = thisScale_2;
			UnityEngine.Vector3 thisLocation = this.transform.position;
			thisLocation.x = UnityEngine.Camera.main.transform.position.x;
			this.transform.position = thisLocation;
			UnityEngine.Vector3 thisLocation_2 = this.transform.position;
			thisLocation_2.y = UnityEngine.Camera.main.transform.position.y;
			this.transform.position = thisLocation_2;
			if (!this.alphaMax)
			{
				// The halo fades in over camera x 224 to 230. Lerp clamps to exactly 1.3, so
				// alphaMax latches at x 230 or more.
				this.haloSprite.alphaScale = UnityEngine.Mathf.Lerp(0, 1.3f, (UnityEngine.Camera.main.transform.position.x - 224f) / 6);
				if (this.haloSprite.alphaScale == 1.3f)
				{
					this.alphaMax = true;
				}
			}
			// The assignments below override this one in order, so later ranges win.
			if (UnityEngine.Camera.main.transform.position.x > 230)
			{
				// Alpha falls from 1.3 at halo y 55.6 to 0 at 59.
				this.haloSprite.alphaScale = UnityEngine.Mathf.Lerp(1.3f, 0, (this.halo.transform.position.y - 55.6f) / 3.4f);
			}
			if (this.halo.transform.position.x > 241.65f)
			{
				if (this.halo.transform.position.x < 242.46f)
				{
					// The halo fades out across halo x 241.65 to 242.46, stays 0 up to 247.4, then
					// fades back in over 247.4 to 248.4.
					this.haloSprite.alphaScale = UnityEngine.Mathf.Lerp(1.3f, 0, (this.halo.transform.position.x - 241.65f) / .81f);
				}
			}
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
			// Earth x slides from -0.2 to -0.4 over camera x 218 to 250, then to -1 by x 260.
			// Earth y moves from 0.0313 to -0.0313 over camera y 46.5 to 56.5.
			float earthX = UnityEngine.Mathf.Lerp(-.2f, -.4f, (UnityEngine.Camera.main.transform.position.x - 218f) / 32);
			UnityEngine.Vector3 earthLocation = this.earth.transform.localPosition;
			earthLocation.x = earthX;
			this.earth.transform.localPosition = earthLocation;
			float earthY = UnityEngine.Mathf.Lerp(.0313f, -.0313f, (UnityEngine.Camera.main.transform.position.y - 46.5f) / 10);
			UnityEngine.Vector3 earthLocation_2 = this.earth.transform.localPosition;
			earthLocation_2.y = earthY;
			this.earth.transform.localPosition = earthLocation_2;
			if (UnityEngine.Camera.main.transform.position.x > 250)
			{
				float earthX_2 = UnityEngine.Mathf.Lerp(-.4f, -1f, (UnityEngine.Camera.main.transform.position.x - 250) / 10);
				UnityEngine.Vector3 earthLocation_3 = this.earth.transform.localPosition;
				earthLocation_3.x = earthX_2;
				this.earth.transform.localPosition = earthLocation_3;
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
