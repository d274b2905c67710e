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
	/// The label is written while the score is zero or above, so a score reset to 0 shows 0.
	/// </summary>
	void Update() {
		if (currentScore >= 0) {
			scoreText.text = currentScore.ToString();
		}
	}
}
