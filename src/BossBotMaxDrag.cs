/// <summary>
/// Sets the linear drag of every Rigidbody2D below the root to 2 or 0, depending on which side of a
/// fixed x position the stickman's center is. The last value is stored in drag, so drag is only
/// reapplied when the side changes, and dragFlag blocks both changes.
/// </summary>
[System.Serializable]
public class BossBotMaxDrag : UnityEngine.MonoBehaviour
{
	private UnityEngine.Transform root;
	
	public bool dragFlag;
	
	public int drag;
	
	public virtual void Start()
	{
		this.root = this.transform.root;
	}
	
	public virtual void Update()
	{
		float drag = 2.5f;
		if (this.GetComponent<Stickman>().center.position.x > 242.26f && !this.dragFlag && this.drag != 2)
		{
			// The cast truncates 2.5 to 2, which matches the != 2 check above.
			this.drag = (int)drag;
			this.SetDrag(this.drag);
		}
		if (this.GetComponent<Stickman>().center.position.x < 242.26f && !this.dragFlag && this.drag != 0)
		{
			this.drag = 0;
			this.SetDrag(this.drag);
		}
	}
	
	public virtual void SetDrag(float drag)
	{
		this.SetDragRecursively(this.root, drag);
	}
	
	public virtual void SetDragRecursively(UnityEngine.Transform root, float drag)
	{
		UnityEngine.Transform tf;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(root);
		// Walks the children depth first, so the root's own rigidbody is not changed.
		while (enumerator.MoveNext())
		{
			object o = enumerator.Current;
			if (!(o is UnityEngine.Transform))
			{
				o = Boo.Lang.Runtime.RuntimeServices.Coerce(o, typeof(UnityEngine.Transform));
			}
			tf = (UnityEngine.Transform)o;
			if (tf.GetComponent<UnityEngine.Rigidbody2D>())
			{
				tf.GetComponent<UnityEngine.Rigidbody2D>().drag = drag;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, tf);
			}
			this.SetDragRecursively(tf, drag);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, tf);
		}
	}
}
