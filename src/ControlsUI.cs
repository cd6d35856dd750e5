/*
 * Turns touch input into a force on each player stickman's head during OnGUI. A saved per-player
 * setting picks a floating joystick, four direction buttons, or a pull toward a fixed marker.
 * Player 2's controls are drawn rotated 180 degrees about the screen center, and their force is
 * negated to match. Joystick finger state persists in two-slot arrays, with slot 0 for player 1
 * and slot 1 for player 2.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class ControlsUI: MonoBehaviour {
    private Vector2 mPos = new Vector2(), mSPos = new Vector2();
    private Vector2 texSize;
    private bool drawFlag;
    private int joyBtnP1;
    private int joyDist;

    public Vector2 btnSize128;
    private float btnScale;

    private Vector2[] touchStartPos = new Vector2[2];
    private Vector2[] touchCurrentPos = new Vector2[2];
    private int[] touchID = new int[2];

    public void Start() {
        drawFlag = false;

        // Sizes scale with screen width against a 720 pixel reference, so a width of 1440 gives
        // 512.
        texSize = new Vector2(256f * Screen.width / 720f, 256f * Screen.width / 720f);

        touchStartPos[0] = new Vector2(0, 0);
        touchStartPos[1] = new Vector2(0, Screen.height);

        touchStartPos[0] = new Vector2(0, 0);
        touchStartPos[1] = new Vector2(0, 0);

        // A value of -2 marks a slot with no finger, and the checks use < 0 and > -1.
        touchID[0] = -2;
        touchID[1] = -2;

        btnScale = 1f;

        // Scaled from a 1280 pixel reference height, so a height of 1920 gives 192 by 192.
        btnSize128 = new Vector2(128 * (Screen.height /1280f) * btnScale, 128 * (Screen.height / 1280f) * btnScale);
    }

    public void Update() {     
    }

    public void OnGUI() {
        // Each player's fighter gets the force of that player's saved control type.
        foreach (Stickman stickman in Stickman.collection)
            if (stickman.type.Equals("Player")) {
                // The digits after the sixth character are the player number, so a name such as
                // Player2 gives 2.
                int playerNum = int.Parse(stickman.name.Substring(6));
                int ctrlType = Sys.LoadInt("ctrlTypeP" + playerNum);
                // Type 1 selects the buttons, 2 the marker pull, and any other value the joystick.
                Vector2 force = ctrlType == 1 ? UpdateSecondTypeControl(playerNum) : ctrlType == 2 ? UpdateThirdTypeControl(playerNum) : UpdateFirstTypeControl(playerNum);
                stickman.head.GetComponent<Rigidbody2D>().AddForce(force);
            }
    }

    public Vector2 UpdateFirstTypeControl(int playerNum) {
        bool drawingFlag = false;
        Vector2 touchPos = new Vector2();
        Vector2 moveVector = new Vector2();
        Vector2 scale = new Vector2(256 * (Screen.height / 1280f) * 0.7f, 256 * (Screen.height / 1280f) * 0.7f);

        foreach(Touch touch in Input.touches){
			// Touch y counts from the bottom and GUI y from the top, so y is flipped.
			touchPos = new Vector2(touch.position.x , Screen.height - touch.position.y);

			if(playerNum == 1){
				// Player 1 takes a new touch in the lower half of the screen, and only while its
				// slot is free.
				if(touchPos.y > (Screen.height/2) && touch.phase == TouchPhase.Began && touchID[0] < 0){
					touchStartPos[0] = touchPos;
					touchID[0] = touch.fingerId;
					touchCurrentPos[0] = touchPos;
				}
				if(touch.fingerId == touchID[0] && (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)){
					touchCurrentPos[0] = touchPos;
				}
				// Lifting the tracked finger frees the slot for the next touch.
				if(touch.fingerId == touchID[0] && touch.phase == TouchPhase.Ended){				
					touchID[0] = -2;
				}
            }

			if(playerNum == 2){
				// Player 2 claims touches in the upper half.
				if (touchPos.y < (Screen.height / 2) && touch.phase == TouchPhase.Began && touchID[1] < 0) {
					touchStartPos[1] = touchPos;
					touchID[1] = touch.fingerId;
					touchCurrentPos[1] = touchPos;
				}
				if(touch.fingerId == touchID[1] && (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)){
					touchCurrentPos[1] = touchPos;
				}
				if(touch.fingerId == touchID[1] && touch.phase == TouchPhase.Ended){
					touchID[1] = -2;
				}
			}
		}
		
		touchPos = touchCurrentPos[playerNum - 1];
		Vector2 startPos = touchStartPos[playerNum - 1];
		// Nothing is drawn and the force stays zero while no finger is held.
		if(playerNum == 1 && touchID[0] > -1)
			drawingFlag = true;
		if(playerNum == 2 && touchID[1] > -1)
			drawingFlag = true;
		if(drawingFlag){
			//Draw Joystick
			float radius = this.texSize.x * 0.6f;
			float distance = Vector2.Distance(touchPos, startPos);
		    GUI.DrawTexture(new Rect(startPos.x-scale.x/2, startPos.y-scale.y/2, scale.x, scale.y), Globals.data.texJoyBG);
		    if(distance > radius)
		      touchPos = startPos + (touchPos - startPos).normalized * radius;
		    GUI.DrawTexture(new Rect(touchPos.x-scale.x/2, touchPos.y-scale.y/2, scale.x, scale.y), Globals.data.texJoyBtn);
		    
		    //Calculate move vector
		    if(distance > radius)
		      distance = radius;
		    // y is negated to turn GUI down into world down; a finger half the radius away gives
		    // half of controlForce.
		    moveVector = ((new Vector2(touchPos.x, -touchPos.y)) - (new Vector2(startPos.x, -startPos.y))).normalized * (Globals.controlForce * (distance / radius));
		}
		
		return moveVector;
	}
	
	public Vector2 UpdateSecondTypeControl(int playerNum) {
		float reverse = 1.0f;
		// The matrix is saved so that the rotation for player 2 does not carry into later GUI
		// drawing.
		Matrix4x4 backUpMatrix = GUI.matrix;
	
		Vector2[] pos = Settings.cT2BtnPosP1;
		float size = Settings.cT2BtnSizeP1;
		if(playerNum == 2){
			GUIUtility.RotateAroundPivot(180, new Vector2(Screen.width / 2f, Screen.height / 2f));
			// The rotated layout flips the player's directions, so reverse negates the force back.
			reverse = -1.0f;
			pos = Settings.cT2BtnPosP2;
			size = Settings.cT2BtnSizeP2;
		}
		
		Vector2 moveVector = Vector2.zero;
		if (GameUI.ControllerButton(new Rect(pos[0].x, pos[0].y, btnSize128.x * size, btnSize128.y * size), Globals.data.btnLf))
			moveVector.x = -1.0f;
		// Later checks overwrite earlier ones, so Right wins over Left and Up wins over Down when
		// both are held.
		if (GameUI.ControllerButton(new Rect(pos[1].x, pos[1].y, btnSize128.x * size, btnSize128.y * size), Globals.data.btnRt))
			moveVector.x = 1.0f;
		if (GameUI.ControllerButton(new Rect(pos[2].x, pos[2].y, btnSize128.x * size, btnSize128.y * size), Globals.data.btnDn))
			moveVector.y = -1.0f;
		if (GameUI.ControllerButton(new Rect(pos[3].x, pos[3].y, btnSize128.x * size, btnSize128.y * size), Globals.data.btnUp))
			moveVector.y = 1.0f;

		GUI.matrix = backUpMatrix;
			
		// Normalizing gives diagonals the same strength as straight moves, and no press gives
		// zero.
		return moveVector.normalized * Globals.controlForce * reverse;
	}
	
	public Vector2 UpdateThirdTypeControl(int playerNum) {
		Vector2 moveVector = new Vector2();
		Matrix4x4 backUpMatrix = GUI.matrix;
		Vector2 currentPos = new Vector2();
		float reverse = 1.0f;
		Vector2 startPos = Vector2.zero;
		if(playerNum == 1){
		    startPos = Settings.cT3BtnPosP1;
			currentPos = new Vector2(startPos.x + btnSize128.x / 2.0f, startPos.y + btnSize128.y / 2.0f);
		}

		if(playerNum == 2){
			GUIUtility.RotateAroundPivot(180, new Vector2(Screen.width / 2f, Screen.height / 2f));
			startPos = Settings.cT3BtnPosP2;
			currentPos = new Vector2(startPos.x + btnSize128.x / 2.0f, startPos.y + btnSize128.y / 2.0f);
			reverse = -1.0f;
		}

		foreach(Touch touch in Input.touches){
			Vector2 touchPos = new Vector2(touch.position.x , Screen.height - touch.position.y);
			if(playerNum == 2)
				touchPos = GUIUtility.ScreenToGUIPoint(touchPos);
			if(touchPos.y > (Screen.height/2))
				moveVector += touchPos - currentPos;
		}

		GUI.DrawTexture(new Rect(startPos.x, startPos.y, btnSize128.x, btnSize128.y), Globals.data.texMarkBG);
		GUI.matrix = backUpMatrix;

		moveVector.y = -moveVector.y;
		
		return moveVector.normalized * Globals.controlForce * reverse;
	}
}
