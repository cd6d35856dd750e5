/*
 * Holds the game's UI and control textures. Each texture is assigned to an instance field in the
 * Inspector, and Start copies it into a matching static field so other code can read it through
 * the class name without finding this component. The static fields are shared by every instance,
 * so if several Data2 components run Start, the last one to run sets the values. Before Start
 * runs, a static field holds null or whatever an earlier instance copied into it. An unassigned
 * instance field copies null. Update does nothing.
 */
using UnityEngine;

/// <summary>
/// Each texture is declared twice: a static field read by callers and a public instance field set
/// in the Inspector, because Unity serializes only instance fields.
/// </summary>
public class Data2 : MonoBehaviour {
	/// <summary>
	/// Static copy of textureLayout. Like every static here, it is only set when Start runs.
	/// </summary>
	public static Texture texLayout;
	public Texture textureLayout;
	public static Texture texPausedMirror;
	public Texture texturePausedMirror;

	public static Texture texAreYoySure;
	public Texture textureAreYoySure;
	
	public static Texture texGameLogo;
	public Texture textureGameLogo;
	
	public static Texture texYouWin;
	public Texture textureYouWin;
	
	public static Texture texYouLose;
	public Texture textureYouLose;
	
	public static Texture texRoundEnded;
	public Texture textureRoundEnded;
	
	public static Texture texRoundEndedLine;
	public Texture textureRoundEndedLine;
	
	public static Texture texTapToNextRound;
	public Texture textureTapToNextRound;
	
	/// <summary>
	/// From here on, the button pairs are named the other way round: the static field is btnX and
	/// the instance field is texBtnX. The screen textures above use texX and textureX.
	/// </summary>
	public static Texture btnArcade;
	public Texture texBtnArcade;
	public static Texture btnDuel;
	public Texture texBtnDuel;
	public static Texture btn1Player;
	public Texture texBtn1Player;
	public static Texture btn2Players;
	public Texture texBtn2Players;
	public static Texture btnExit;
	public Texture texBtnExit;
	
	public static Texture btnMatrix;
	public Texture texBtnMatrix;
	public static Texture btnCube;
	public Texture texBtnCube;
	public static Texture btnPacMan;
	public Texture texBtnPacMan;
	
	public static Texture btnSoundOnIcon;
	public Texture texBtnSoundOnIcon;
	
	public static Texture btnSoundOffIcon;
	public Texture texBtnSoundOffIcon;
	
	public static Texture btnVibroOnIcon;
	public Texture texBtnVibroOnIcon;
	
	public static Texture btnVibroOffIcon;
	public Texture texBtnVibroOffIcon;
	
	public static Texture btnBack;
	public Texture texBtnBack;
	
	public static Texture btnControls;
	public Texture texBtnControls;
	public static Texture btnSettings;
	public Texture texBtnSettings;
	public static Texture btnColor;
	public Texture texBtnColor;
	
	public static Texture btnType1;
	public Texture texBtnType1;
	
	public static Texture btnType2;
	public Texture texBtnType2;
	
	public static Texture btnType3;
	public Texture texBtnType3;
		
	public static Texture btnChange;
	public Texture texBtnChange;
	
	public static Texture btnMainMenu;
	public Texture texBtnMainMenu;
	public static Texture btnResume;
	public Texture texBtnResume;
	
	public static Texture btnDefault;
	public Texture texBtnDefault;
	public static Texture btnYes;
	public Texture texBtnYes;
	public static Texture btnNo;
	public Texture texBtnNo;
	
	public static Texture btnTriRt;
	public Texture texBtnTriRt;
	public static Texture btnTriLf;
	public Texture texBtnTriLf;
	
	public static Texture btnCS;
	public Texture texBtnCS;
	public static Texture btnCSBG;
	public Texture texBtnCSBG;
	public static Texture btnCSFG;
	public Texture texBtnCSFG;
	
	
	public static Texture btnLfChange;
	public Texture texBtnLfChange;
	
	public static Texture btnRtChange;
	public Texture texBtnRtChange;
	public static Texture btnDnChange;
	public Texture texBtnDnChange;
	
	public static Texture btnUpChange;
	public Texture texBtnUpChange;
	public static Texture btnMarkChange;
	public Texture texBtnMarkChange;
	
	/// <summary>
	/// The three demo textures, the two joystick textures and texMarkBG go back to the texX and
	/// textureX pattern.
	/// </summary>
	public static Texture texAnimControlType1Demo;
	public Texture textureAnimControlType1Demo;
	
	public static Texture texAnimControlType2Demo;
	public Texture textureAnimControlType2Demo;
	
	public static Texture texAnimControlType3Demo;
	public Texture textureAnimControlType3Demo;

	public static Texture texJoyBG;
	public Texture textureJoyBG;
	
	public static Texture texJoyBtn;
	public Texture textureJoyBtn;

	public static Texture btnLf;
	public Texture texBtnLf;
	public static Texture btnRt;
	public Texture texBtnRt;
	public static Texture btnDn;
	public Texture texBtnDn;
	public static Texture btnUp;
	public Texture texBtnUp;

	public static Texture texMarkBG;
	public Texture textureMarkBG;

	/// <summary>
	/// Copies every instance field into its static twin, one assignment per pair. A pair added
	/// above also needs a line here, or its static field is never set.
	/// </summary>
	public void Start () {
		texLayout = textureLayout;
		texPausedMirror = texturePausedMirror;

		texAreYoySure = textureAreYoySure;
		texGameLogo = textureGameLogo;
		texYouWin = textureYouWin;
		texYouLose = textureYouLose;
		texRoundEnded = textureRoundEnded;
		texRoundEndedLine = textureRoundEndedLine;
		texTapToNextRound = textureTapToNextRound;

		btnArcade = texBtnArcade;
		btnDuel = texBtnDuel;
		btn1Player = texBtn1Player;
		btn2Players = texBtn2Players;
		btnExit = texBtnExit;

		btnMatrix = texBtnMatrix;
		btnCube = texBtnCube;
		btnPacMan = texBtnPacMan;

		btnSoundOnIcon = texBtnSoundOnIcon;
		btnSoundOffIcon = texBtnSoundOffIcon;
		btnVibroOnIcon = texBtnVibroOnIcon;
		btnVibroOffIcon = texBtnVibroOffIcon;
		btnBack = texBtnBack;

		btnControls = texBtnControls;
		btnSettings = texBtnSettings;
		btnColor = texBtnColor;

		btnType1 = texBtnType1;
		btnType2 = texBtnType2;
		btnType3 = texBtnType3;
		btnChange = texBtnChange;

		btnMainMenu = texBtnMainMenu;
		btnResume = texBtnResume;

		btnDefault = texBtnDefault;
		btnYes = texBtnYes;
		btnNo = texBtnNo;

		btnTriRt = texBtnTriRt;
		btnTriLf = texBtnTriLf;

		btnCS = texBtnCS;
		btnCSBG = texBtnCSBG;
		btnCSFG = texBtnCSFG;

		btnLfChange = texBtnLfChange;

		btnRtChange = texBtnRtChange;
		btnDnChange = texBtnDnChange;

		btnUpChange = texBtnUpChange;
		btnMarkChange = texBtnMarkChange;

		texAnimControlType1Demo = textureAnimControlType1Demo;

		texAnimControlType2Demo = textureAnimControlType2Demo;

		texAnimControlType3Demo = textureAnimControlType3Demo;

		texJoyBG = textureJoyBG;

		texJoyBtn = textureJoyBtn;

		btnLf = texBtnLf;
		btnRt = texBtnRt;
		btnDn = texBtnDn;
		btnUp = texBtnUp;
		// texMarkBG is copied last. No line here reads a static field, so the order of these
		// assignments does not matter.
		texMarkBG = textureMarkBG;
}
	/// <summary>
	/// Empty; the class does all its work once in Start.
	/// </summary>
	public void Update () {
	}
}
