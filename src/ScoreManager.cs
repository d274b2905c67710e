using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

	public static int currentScore;
	public static int highScore;
    public static int scoreBracketB = 10000;
    public static int scoreBracketC = 30000;

	private Text scoreText;

	void Start() {
		scoreText = gameObject.GetComponent<Text> ();
	}
	
	/// <summary>
	/// The label is only written while the score is above zero, so a score reset to 0 keeps the
	/// last shown number.
	/// </summary>
	void Update() {
		if (currentScore > 0) {
			scoreText.text = currentScore.ToString();
		}
	}
}
