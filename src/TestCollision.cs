using UnityEngine;

[System.Serializable]
public class TestCollision : MonoBehaviour{
    // Use this for initialization
    public virtual void Start(){
        // JointSpring is a struct, so each change is written back to the hinge to take effect.
        JointSpring js = GetComponent<HingeJoint>().spring;
        js.damper = 0.01f; GetComponent<HingeJoint>().spring = js;

        js = GetComponent<HingeJoint>().spring;
        js.spring = 0.01f; GetComponent<HingeJoint>().spring = js;

        GetComponent<HingeJoint>().useSpring = true;
    }

    // Update is called once per frame
    public virtual void Update(){

    }
}
