/*
 * Loading overlay that shows a random tip in English or Russian, animates a bar and removes itself
 * after a delay.
 */
using UnityEngine;
using PuzzleGame.Game.UI;

public class Loader : MonoBehaviour {


	[SerializeField]
	private UILabel label;

	[SerializeField]
	private UISprite bar;

	[SerializeField]
	private bool flag;



	/// <summary>
	/// Seconds since start; drives the looping position of the bar.
	/// </summary>
	private float progress = 0.0f;

	[SerializeField]
	private float width = 48.0f;

	[SerializeField]
	private float x = 48.0f;

	[SerializeField]
	private float delay = 8.0f;

	/// <summary>
	/// Each row holds an English tip in column 0 and its Russian form in column 1.
	/// </summary>
	private readonly string[,] advices = new string[,] {
		{ "Your progress will be saved automatically", "Весь ваш прогресс сохраняется автоматически" },
		{ "In \"Settings\" you can turn on/off the background music", "В настройках вы можете включить или выключить фоновую музыку" },
		{ "Go to \"Settings\" in order to turn on/ off the sound", "Зайдите в \"Настройки\", чтобы включить или выключить звук" },
		{ "You can spend coins for colorized pictures in a Image Library", "Монеты, которые вы получили за расркрашенные изображения, можете потратить в библиотеке раскрасок" }
	};

	// Use this for initialization
	void Start () {

		// Length counts every cell, so half of it is the row count: 8 cells give rows 0 to 3.
		int rand = Random.Range( 0, advices.Length / 2 );
		label.text = ( GuiManager.CurrentLanguage == "ru") ? advices[rand, 1] : advices[rand, 0] ;
		Invoke("Destroyer",delay);
	}

	void Destroyer()
	{
		flag = true;
		Destroy (gameObject);
	}

	// Update is called once per frame
	void Update () {

		if (bar != null) {
			// With width 48, x 48 and progress 1.5 s, the bar sits at 48 + (72 % 48) = 72, so its
			// offset wraps every second.
			progress += Time.deltaTime;

			bar.transform.localPosition = new Vector3( x + ( progress * width % width ), 0.0f, 0.0f);
		}

		// Setting flag to true, in the inspector or from Destroyer, removes the object on the next
		// frame.
		if (flag) {
			flag = true;
			Destroy (gameObject);
		}

	}
}
