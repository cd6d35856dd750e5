/*
 * Animates a wormhole through three phases, driven by flags checked in order each frame. The
 * opening phase widens the x scale from zero to maxSize over fadeTime and then sets isOpen. After
 * waitTime the closing phase shrinks the wormhole and fades its three sprites and its audio
 * together, then destroys the object. The three layers spin throughout.
 */
using UnityEngine;

[System.Serializable]
public class Wormhole : MonoBehaviour{
    private float rotationSpeed;
    private float startTime; private bool startFlag; private float endTime; private bool endFlag;
    private float waitTime; private bool waitFlag; private float fadeTime;
    private SpriteRenderer wormholeSprite0; private SpriteRenderer wormholeSprite1; private SpriteRenderer wormholeSprite2;
    #region GAME_OBJECTS
    public Transform wormhole0; public Transform wormhole1; public Transform wormhole2;
    #endregion
    public float maxSize; //웜홀 개체의 크기
    public string bodyName;
    public bool isOpen; //웜홀이 Open된 상태를 나타내는 변수

	public virtual void Start(){
        // Random.Range with ints excludes its maximum, so the starting angle is 0 to 358 degrees.
        int rot = Random.Range(0, 359); Vector3 euler = wormhole0.localEulerAngles; euler.z = rot; wormhole0.localEulerAngles = euler; //이 웜홀 개체의 회전 각도
        wormholeSprite0 = wormhole0.GetComponent<SpriteRenderer>();
        wormholeSprite1 = wormhole1.GetComponent<SpriteRenderer>();
        wormholeSprite2 = wormhole2.GetComponent<SpriteRenderer>();
        rotationSpeed = -2f; startTime = Time.time; waitTime = 0.6f; fadeTime = 0.2f; startFlag = true; waitFlag = false; endFlag = false; isOpen = false;
        // Integer Range(0, 3) picks clip index 0, 1 or 2.
        GetComponent<AudioSource>().clip = Globals.effects.wormholeSnd[Random.Range(0, 3)];
        GetComponent<AudioSource>().Play();
	}

	public virtual void Update(){
        if ( startFlag) {
            transform.localScale = new Vector2(0+Mathf.Lerp(0, maxSize, (Time.time-startTime)/fadeTime), maxSize);
            // waitTime turns from a 0.6 s duration into an absolute deadline: opening that ends at
            // 5.2 s gives a deadline of 5.8 s. isOpen remains true through closing.
            if((Time.time - startTime) / fadeTime > 1) { startFlag = false; waitFlag = true; isOpen = true; waitTime += Time.time; }
        }
        if( waitFlag && Time.time - waitTime > 0 ) { endFlag = true; waitFlag = false; endTime = Time.time; }
        if(endFlag) {
            // Lerp clamps t, so 0.1 s into closing (t = 0.5) the scale is maxSize/2 and the alpha
            // and volume are 0.5.
            transform.localScale = Vector2.Lerp(new Vector2(maxSize,maxSize), Vector2.zero, (Time.time - endTime) / fadeTime);
            float alpha = Mathf.Lerp(1, 0, (Time.time - endTime) / fadeTime);
            Color temp = wormholeSprite0.color; temp.a = alpha; wormholeSprite0.color = temp;
            alpha = Mathf.Lerp(1, 0, (Time.time - endTime) / fadeTime);
            temp = wormholeSprite1.color; temp.a = alpha; wormholeSprite1.color = temp;
            alpha = Mathf.Lerp(1, 0, (Time.time - endTime) / fadeTime);
            temp = wormholeSprite2.color; temp.a = alpha; wormholeSprite2.color = temp;
            
            GetComponent<AudioSource>().volume = Mathf.Lerp(1, 0, (Time.time - endTime) / fadeTime); //사운드 페이드 아웃
            if ((Time.time - endTime) / fadeTime > 1) { Destroy(gameObject); } //웜홀 개체(게임 오브젝트) 제거
        }
        
        // Rotate applies these angles once per frame, so spin speed depends on frame rate; the
        // other two layers turn at double and quadruple this rate.
        wormhole0.Rotate(new Vector3(0, 0, rotationSpeed));
        wormhole1.Rotate(new Vector3(0, 0, rotationSpeed * 2f));
        wormhole2.Rotate(new Vector3(0, 0, rotationSpeed * 4f));
	}
}
