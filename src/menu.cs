/*
 * Drives the startup menu. Start saves the server settings to PlayerPrefs and starts coroutines
 * that post forms to the server: online status, jackpot and top score, plus payment method and
 * high score when a user_key is saved. Each coroutine reports back through a flag field or a
 * PlayerPrefs key, and Update polls these every frame. Once they are all in place, along with
 * "welcomed" and "play_to_win", Update cancels the repeating invokes and starts showMenuElements.
 * The location check runs locationPrompt, then locationPrompt2, checkLocation and getState, and
 * either sets "play_to_win" to "true" or falls back to playForFun through dialogs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
[System.Serializable]
public class menu : MonoBehaviour
{
	public GameObject top_players;
	public GameObject dialog;
	/// <summary>
	/// The most recently opened dialog. Each dialog method overwrites this field, and the button
	/// lambdas read the field when clicked, so they destroy whichever dialog is current at that
	/// moment.
	/// </summary>
	public GameObject newDialog;
	public GameObject start_game;
	public GameObject signed_out;
	public GameObject signed_in;
	public GameObject current_game;
	public GameObject Canvas_1;
	public GameObject Canvas_2;
	public GameObject upgrade_canvas;
	public GameObject slow_connection;
	/// <summary>
	/// Counts one-second ticks from connectTimer. The slow_connection banner appears once it passes
	/// 4.
	/// </summary>
	public int connection_timer;
	public GameObject pleaseWait;
	private string server = "https://services.scoregame.example/";
	private string fb_share_url = "http://links.example/share";
	/// <summary>
	/// When true, Start takes the play-for-fun path. That path skips the location check and
	/// destroys objects tagged play_for_jackpot.
	/// </summary>
	public bool play_for_fun = true;
	public Text greeting;
	public Text highScoreDate;
	public Text highScore;
	public Text jackpot;
	/// <summary>
	/// Update waits on this flag, topscoreRetrieved and highScoreRetrieved (the last only when a
	/// user_key exists) before fading the menu in.
	/// </summary>
	public bool jackPotRetrieved;
	public bool topscoreRetrieved;
	public bool highScoreRetrieved;
	/// <summary>
	/// Update sets this true before starting showMenuElements, so the fade-in starts only once.
	/// </summary>
	public bool faded;
	public GameObject welcome_box;
	public GameObject bonus_tag;
	public GameObject welcome_intro;
	public GameObject welcome_loop;
	public GameObject welcome_button;
	/// <summary>
	/// Keeps Update from opening the location prompt more than once. setPlayForFun sets it up front
	/// to skip the prompt entirely.
	/// </summary>
	public bool locationPrompted;
	/// <summary>
	/// Set by checkLocation or playForFun. connectTimer counts only while this and connecting are
	/// both true.
	/// </summary>
	public bool locationComplete;
	public GameObject jackpot_bg;
	public bool welcomed;
	/// <summary>
	/// Set only when the server answers exactly "true" to the online action.
	/// </summary>
	public bool game_online;
	public bool locationDEBUG;
	/// <summary>
	/// True from Start until showMenuElements begins.
	/// </summary>
	public bool connecting;
	public virtual  void Start (  )
	{
		PlayerPrefs.DeleteKey("last_exit");
		StartCoroutine( checkInternet () ) ;
		InvokeRepeating("checkInternet",0,10f);
		// These keys must be written before the coroutines below start, since each one reads
		// "server" from PlayerPrefs.
		PlayerPrefs.SetString("server",server);
		PlayerPrefs.SetString("FB_Share_URL",fb_share_url);
		// playForFun stores "play_to_win" as "false". Update's location prompt needs that key to
		// be absent, so on this path the prompt never opens, and "welcomed" satisfies the fade-in
		// gate.
		if (play_for_fun == true)
		{
			playForFun();
			PlayerPrefs.SetString("play_for_fun","true");
			PlayerPrefs.SetString("welcomed","true");
		}
		else
		{
			Destroy(GameObject.Find("upgrade_canvas"));
			PlayerPrefs.DeleteKey("play_for_fun");
		}
		// Lets connectTimer, which isOnline starts, count while the requests are pending.
		connecting = true;
		// These three requests run concurrently. Their finishing order does not matter, because
		// Update checks only the flags they set.
		StartCoroutine( isOnline () ) ;
		StartCoroutine( retrieveJackpot () ) ;
		StartCoroutine( retrieveTopScore () ) ;
		if (play_for_fun)
		{
			setPlayForFun();
		}
		// Defaults are written only when suggestions_on is absent, so on later launches any stored
		// choices are kept.
		if (PlayerPrefs.HasKey("suggestions_on") != true)
		{
			PlayerPrefs.SetString("suggestions_on","true");
			PlayerPrefs.SetString("simplesuggestions_on","false");
			PlayerPrefs.SetString("highlighting_on","true");
			PlayerPrefs.SetString("sound","true");
		}
		// Only the exact string "False" mutes. Any other value, including the stored "true"
		// default, gives full volume.
		if (PlayerPrefs.GetString("sound") != "False")
		{
			AudioListener.volume = 1f;
		}
		else
		{
			AudioListener.volume = 0;
		}
		top_players.SetActive(true);
		// User-specific requests run only with a saved user_key. Without one, Update does not wait
		// for highScoreRetrieved.
		if (PlayerPrefs.HasKey("user_key"))
		{
			StartCoroutine( getUserPay () ) ;
			StartCoroutine( getHighScore () ) ;
		}
		// The first launch shows every child of welcome_box. Once "welcomed" exists, the box is
		// destroyed.
		if (PlayerPrefs.HasKey("welcomed") != true)
		{
			for( int child = 0; child < welcome_box.transform.childCount; ++child )
			{
				welcome_box.transform.GetChild(child).gameObject.SetActive(true);
			}
		}
		else
		{
			Destroy(welcome_box);
		}
	}
	/// <summary>
	/// Requests a public page and treats a finished request that delivered zero bytes as no
	/// connection. It then opens the noInternet dialog, whose button quits the app.
	/// </summary>
	public virtual  IEnumerator checkInternet (  )
	{
		 string url = "https://www.google.com";
		 WWW www = new WWW( url );
		yield return www;
		if (((www.isDone) 
					&& (www.bytesDownloaded == 0)))
		{
			noInternet("Network Unavailable","Please check your internet connection, and try again.");
		}
	}
	/// <summary>
	/// Runs once a second through InvokeRepeating from isOnline. Any tick where connecting or
	/// locationComplete is false resets the count to 0. For example, five straight ticks with both
	/// true bring the count to 5, which is over 4, so the banner shows. Nothing here hides it
	/// again; showMenuElements does that.
	/// </summary>
	public virtual  void connectTimer (  )
	{
		Debug.Log("Connection Timer Running with Location Complete as "+locationComplete);
		if (((connecting == true) 
					&& (locationComplete == true)))
		{
			connection_timer++;
			Debug.Log("Connection Timer Running "+connection_timer);
		}
		else
		{
			connection_timer = 0;
		}
		if (connection_timer > 4)
		{
			slow_connection.SetActive(true);
		}
	}
	public virtual  void Update (  )
	{
		// The location prompt opens when there is no play_to_win decision yet and welcomed is
		// exactly "true".
		if ((PlayerPrefs.HasKey("play_to_win") != true)
					&& ((PlayerPrefs.GetString("welcomed") == "true") 
					&& (locationPrompted != true)))
		{
			locationPrompted = true;
			locationPrompt();
		}
		if (Input.GetKey(KeyCode.Escape))
		{
			GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
			Application.Quit();
		}
		// This is the single gate for showing the menu: top score, jackpot, high score (or no
		// user_key), server online, and both "welcomed" and "play_to_win" present.
		if ((faded != true)
					&& ((topscoreRetrieved == true) 
					&& (jackPotRetrieved == true)))
		{
			if (((highScoreRetrieved == true) 
						|| (PlayerPrefs.HasKey("user_key") != true)))
			{
				if (((game_online == true) 
							&& ((PlayerPrefs.HasKey("welcomed") == true) 
							&& (PlayerPrefs.HasKey("play_to_win") == true))))
				{
					// Stops every InvokeRepeating on this component, connectTimer included, before
					// the fade starts.
					CancelInvoke();
					faded = true;
					StartCoroutine( showMenuElements () ) ;
				}
			}
		}
	}
	/// <summary>
	/// Removes every object tagged play_for_jackpot and marks the location prompt as done, so
	/// Update never opens it.
	/// </summary>
	public virtual  void setPlayForFun (  )
	{
		 GameObject[] jackpot_items;
		jackpot_items = GameObject.FindGameObjectsWithTag("play_for_jackpot");
		for( int itemCount = (jackpot_items).Length, item = 0; item < itemCount; ++item )
		{
			Destroy(jackpot_items[item]);
		}
		locationPrompted = true;
	}
	/// <summary>
	/// Used when a saved game is being resumed: swaps the top-players panel for the current-game
	/// panel.
	/// </summary>
	public virtual  void hideTopScore (  )
	{
		top_players.SetActive(false);
		current_game.SetActive(true);
	}
	/// <summary>
	/// Runs once, from Update, after the top score, jackpot, high score (or no saved user_key),
	/// online check, "welcomed" and "play_to_win" are all in place. The faded flag Update sets
	/// before starting it keeps Update from starting it a second time.
	/// </summary>
	public virtual  IEnumerator showMenuElements (  )
	{
		// Stops connectTimer from counting toward the slow-connection banner.
		connecting = false;
		// If the slow-connection banner is showing, it stays up for 3 more seconds before being
		// hidden.
		if (slow_connection.activeSelf)
		{
			yield return new WaitForSeconds( 3 );
			slow_connection.SetActive(false);
		}
		// Three cases. A user with no resume_game_id gets the greeting, signed_in and start_game.
		// No user and no resume_game_id gets signed_out. A user with resume_game_id gets
		// hideTopScore. No user with a resume_game_id matches none of these.
		if (((PlayerPrefs.HasKey("user_key") == true) 
					&& (PlayerPrefs.HasKey("resume_game_id") != true)))
		{
			 Text gtext = (Text)greeting.GetComponent( typeof(Text) );
			gtext.text = "Logged in as \n" + PlayerPrefs.GetString("username");
			signed_in.SetActive(true);
		}
		else
		{
			if (((PlayerPrefs.HasKey("user_key") != true) 
						&& (PlayerPrefs.HasKey("resume_game_id") != true)))
			{
				signed_out.SetActive(true);
			}
		}
		 float speed;
		speed = 2f;
		top_players.SetActive(true);
		if (play_for_fun != true)
		{
			jackpot_bg.SetActive(true);
		}
		if (((PlayerPrefs.HasKey("user_key") == true) 
					&& (PlayerPrefs.HasKey("resume_game_id") == true)))
		{
			hideTopScore();
		}
		if (((PlayerPrefs.HasKey("user_key") == true) 
					&& (PlayerPrefs.HasKey("resume_game_id") != true)))
		{
			start_game.SetActive(true);
		}
		if (play_for_fun == true)
		{
			upgrade_canvas.SetActive(true);
		}
		 CanvasGroup alp;
		alp = (CanvasGroup)Canvas_1.GetComponent( typeof(CanvasGroup) );
		 float increment = default( float );
		// Raises Canvas_1's alpha by 2 per second, clamping the last step to 1. From 0 at 60 fps,
		// each step is about 0.033, so the fade takes about 30 frames, roughly half a second.
		while ((alp.alpha < 1))
		{
			increment = speed * Time.deltaTime;
			if (((alp.alpha + increment) <= 1))
			{
				alp.alpha = alp.alpha + speed * Time.deltaTime;
			}
			else
			{
				alp.alpha = 1;
			}
			yield return null;
		}
		// Canvas_2 appears only after the fade has finished.
		Canvas_2.SetActive(true);
		faded = true;
	}
	public virtual  IEnumerator isOnline (  )
	{
		// connectTimer starts here, at the same moment the online request goes out.
		InvokeRepeating("connectTimer",0,1f);
		 string base_url;
		base_url = PlayerPrefs.GetString("server");
		 WWWForm form;
		form = new WWWForm();
		form.AddField("action","online");
		 string generator_url;
		generator_url = base_url + "actions/global.php";
		 WWW download;
		download = new WWW( generator_url, form );
		yield return download;
		// On a transport error nothing is set, so game_online stays false and Update's gate stays
		// closed.
		if (!(string.IsNullOrEmpty(download.error)))
		{
		}
		else
		{
			if (download.text == "true")
			{
				game_online = true;
				yield break ;
			}
			 // Any body other than "true" is read as JSON carrying a title and message, which
			 // gameOffline shows with a quit-only button.
			 json response;
			response = json.fromString(download.text);
			 string title;
			title = response.getString("title");
			 string message;
			message = response.getString("message");
			gameOffline(title,message);
		}
	}
	public virtual  IEnumerator retrieveJackpot (  )
	{
		 Text jpot;
		jpot = (Text)jackpot.GetComponent( typeof(Text) );
		// In play-for-fun mode, Start's playForFun call has already set jackPotRetrieved, so
		// returning early still lets the gate open.
		if (play_for_fun)
		{
			 yield break ;
		}
		else
		{
			// A "false" value stored by an earlier playForFun call skips the request and reapplies
			// the play-for-fun state.
			if (PlayerPrefs.GetString("play_to_win") == "false")
			{
				playForFun();
				 yield break ;
			}
		}
		 string base_url;
		base_url = PlayerPrefs.GetString("server");
		 WWWForm form;
		form = new WWWForm();
		form.AddField("action","jackpot");
		 string generator_url;
		generator_url = base_url + "actions/global.php";
		 WWW download;
		download = new WWW( generator_url, form );
		yield return download;
		// On error the flag stays false, so the menu does not fade in.
		if (!(string.IsNullOrEmpty(download.error)))
		{
			jpot.text = "Jackpot Unavailable.";
			 yield break ;
		}
		// The raw body is stored first. getBonusJackpotSettings later shows it, or replaces it
		// with a bonus jackpot.
		PlayerPrefs.SetString("jackpot",download.text);
		StartCoroutine( getBonusJackpotSettings () ) ;
		jackPotRetrieved = true;
	}
	/// <summary>
	/// Casts the value to string, then both shows it and saves it as "jackpot", so the label and
	/// the stored value stay in step.
	/// </summary>
	public virtual  void updateJackpot (  System.Object value  )
	{
		 Text jpot;
		jpot = (Text)jackpot.GetComponent( typeof(Text) );
		jpot.text = (string)value;
		PlayerPrefs.SetString("jackpot",(string)value);
	}
	/// <summary>
	/// Fills the five rows named top_player_1 through top_player_5 from indexes 0–4 of a JSON array
	/// of username and score entries. Each name is prefixed with its rank, such as "1. ".
	/// </summary>
	public virtual  IEnumerator retrieveTopScores (  )
	{
		 json scores;
		scores = null;
		 string base_url;
		base_url = PlayerPrefs.GetString("server");
		 WWWForm form;
		form = new WWWForm();
		form.AddField("action","scores");
		 string generator_url;
		generator_url = base_url + "actions/global.php";
		 WWW download;
		download = new WWW( generator_url, form );
		yield return download;
		if (!(string.IsNullOrEmpty(download.error)))
		{
			 yield break ;
		}
		scores = json.fromString(download.text);
		for( int i = 0; i < 5; ++i )
		{
			 json score;
			score = scores.getObject(i);
			((Text)GameObject.Find("top_player_"+(i+1)).GetComponent( typeof(Text) )).text = (i+1) + ". " + score.getString("username");
			((Text)GameObject.Find("top_player_" + (i+1) + "_score").GetComponent( typeof(Text) )).text = score.getString("score");
		}
		topscoreRetrieved = true;
	}
	public virtual  IEnumerator getHighScore (  )
	{
		 json score;
		score = null;
		 string base_url;
		base_url = PlayerPrefs.GetString("server");
		 WWWForm form;
		form = new WWWForm();
		form.AddField("action","highscore");
		form.AddField("userkey",PlayerPrefs.GetString("user_key"));
		 string generator_url;
		generator_url = base_url + "actions/user.php";
		 WWW download;
		download = new WWW( generator_url, form );
		yield return download;
		if (!(string.IsNullOrEmpty(download.error)))
		{
			 yield break ;
		}
		// A body of "x" wipes every PlayerPrefs key and reloads the main_menu scene.
		if (download.text == "x")
		{
			PlayerPrefs.DeleteAll();
			SceneManager.LoadScene("main_menu");
		}
		else
		{
			// A body of "0" means no high score. Otherwise a JSON score other than "0" is saved as
			// an int, along with its date.
			if (((download.text != "0") 
						&& (download.text != "0")))
			{
				score = json.fromString(download.text);
				if (score.getString("score") != "0")
				{
					PlayerPrefs.SetInt("high_score",System.Convert.ToInt32(score.getString("score")));
					PlayerPrefs.SetString("high_score_date",score.getString("high_score_date"));
				}
			}
		}
		// The saved high score is shown only for a signed-in user who is not resuming and whose
		// stored score is nonzero. That case also sets "tutorial" to "10" and notifies
		// top_players_script.
		if (((PlayerPrefs.HasKey("user_key") == true) 
					&& (PlayerPrefs.HasKey("resume_game_id") != true)))
		{
			 Text dateElText;
			dateElText = (Text)highScoreDate.GetComponent( typeof(Text) );
			 Text hsText;
			hsText = (Text)highScore.GetComponent( typeof(Text) );
			if (((PlayerPrefs.HasKey("high_score") == true) 
						&& (PlayerPrefs.GetInt("high_score") != 0)))
			{
				dateElText.text = PlayerPrefs.GetString("high_score_date");
				hsText.text = PlayerPrefs.GetInt("high_score").ToString();
				PlayerPrefs.SetString("tutorial","10");
				((top_players_script)(GameObject.Find("top_players").GetComponent( typeof(top_players_script) ))).HasHighScore();
			}
		}
		// Reached on every path except a transport error, which returns before setting this flag.
		highScoreRetrieved = true;
	}
	public virtual  IEnumerator getUserPay (  )
	{
		 string base_url;
		base_url = PlayerPrefs.GetString("server");
		 WWWForm form;
		form = new WWWForm();
		form.AddField("action","userpay");
		form.AddField("userkey",PlayerPrefs.GetString("user_key"));
		 string generator_url;
		generator_url = base_url + "actions/user.php";
		 WWW download;
		download = new WWW( generator_url, form );
		yield return download;
		// A transport error or a "0" body leaves any stored payment_method unchanged.
		if ((string.IsNullOrEmpty(download.error) != true)
					|| (download.text == "0"))
		{
			 yield break ;
		}
		// Only a body of 5 to 19 characters is saved as payment_method.
		if (((download.text.Length > 4) 
					&& (download.text.Length < 20)))
		{
			PlayerPrefs.SetString("payment_method",download.text);
		}
	}
	/// <summary>
	/// Uses only the first entry of the returned array. Its username goes to top_player_1, its
	/// two-digit score to top_player_1_score, and its date to top_player_2.
	/// </summary>
	public virtual  IEnumerator retrieveTopScore (  )
	{
		 json scores;
		scores = null;
		 string base_url;
		base_url = PlayerPrefs.GetString("server");
		 WWWForm form;
		form = new WWWForm();
		form.AddField("action","score");
		 string generator_url;
		generator_url = base_url + "actions/global.php";
		 WWW download;
		download = new WWW( generator_url, form );
		yield return download;
		if (!(string.IsNullOrEmpty(download.error)))
		{
			 yield break ;
		}
		scores = json.fromString(download.text);
		 int i;
		i = 0;
		 json score;
		score = scores.getObject(i);
		 char[] scoreSplit = null;
		 string scoreText;
		scoreText = score.getString("score");
		 string spaces;
		spaces = "   ";
		 int score_int;
		score_int = System.Convert.ToInt32(score.getString("score"));
		// Scores from 20 to 29 put two spaces between the digits, and all others put three. For
		// example, "25" shows as "2  5" and "14" as "1   4".
		if (((score_int > 19) 
					&& (score_int < 30)))
		{
			spaces = "  ";
		}
		// A single digit gets a leading '0', so "7" becomes '0','7' and shows as "0   7". Longer
		// scores use only their first two characters.
		if (score_int < 10)
		{
			scoreSplit = new char[2];
			scoreSplit[0] = '0';
			scoreSplit[1] = scoreText[0];
		}
		else
		{
			scoreSplit = scoreText.ToCharArray();
		}
		((Text)GameObject.Find("top_player_1").GetComponent( typeof(Text) )).text = score.getString("username");
		((Text)GameObject.Find("top_player_1_score").GetComponent( typeof(Text) )).text = scoreSplit[0] + spaces + scoreSplit[1];
		((Text)GameObject.Find("top_player_2").GetComponent( typeof(Text) )).text = score.getString("date");
		topscoreRetrieved = true;
	}
	/// <summary>
	/// In play-for-fun mode the check completes at once. If the user has location services off, the
	/// enable-location dialog opens and locationComplete stays false.
	/// </summary>
	public virtual  IEnumerator checkLocation (  GameObject dia  )
	{
		if (play_for_fun)
		{
			locationComplete = true;
			 yield break ;
		}
		else
		{
			if (!(Input.location.isEnabledByUser))
			{
				enableLocation();
				 yield break ;
			}
		}
		Input.location.Start();
		 int maxWait;
		// Waits at most 10 one-second polls for the service to leave the Initializing state.
		maxWait = 10;
		while (((Input.location.status == LocationServiceStatus.Initializing) 
					&& (maxWait > 0)))
		{
			yield return new WaitForSeconds( 1 );
			maxWait--;
		}
		// A timeout opens the no-location dialog; otherwise a Failed status opens it, and any other
		// status sends the position.
		if (maxWait < 1)
		{
			print("Timed out");
			noLocation();
		}
		else if (Input.location.status == LocationServiceStatus.Failed)
		{
			noLocation();
		}
		else
		{
			// Destroys the dialog passed in, normally the "Checking Location..." one, before
			// asking the server which state the coordinates fall in.
			Destroy(dia);
			StartCoroutine( getState (Input.location.lastData.latitude.ToString (), Input.location.lastData.longitude.ToString ()) ) ;
			// This is set as soon as the request starts, without waiting for getState's reply.
			locationComplete = true;
		}
		// The service is stopped after this single reading.
		Input.location.Stop();
		yield break ;
	}
	/// <summary>
	/// Retry leaves this dialog open and starts locationPrompt2, which opens another dialog and
	/// takes over newDialog. Play for Fun closes this dialog and falls back to playForFun.
	/// </summary>
	public virtual  void enableLocation (  )
	{
		newDialog = Instantiate( dialog, new Vector2( 0, 0 ), Quaternion.identity );
		 dialog_controller dialogC;
		dialogC = (dialog_controller)newDialog.GetComponent( typeof(dialog_controller) );
		dialogC.setContext("Enable Location Services","Turn on your location services and try again or just\n play for fun.","Retry","Play for Fun");
		 Button button1;
		button1 = (Button)dialogC.button_1.GetComponent( typeof(Button) );
		button1.onClick.AddListener(() => {
			GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
			StartCoroutine( locationPrompt2 () ) ;
		}
		);
		 Button button2;
		button2 = (Button)dialogC.button_2.GetComponent( typeof(Button) );
		button2.onClick.AddListener(() => {
			GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
			Destroy(newDialog);
			playForFun();
		}
		);
		dialogC.activateDialog();
	}
	/// <summary>
	/// Shows the given point in a dialog. Skip only sets the jackpot label and stored value to
	/// "Playing for Fun!", without calling playForFun, so play_to_win is not written. Check State
	/// runs checkLocation with the current newDialog.
	/// </summary>
	public virtual  void testDialog (  System.Object point  )
	{
		newDialog = Instantiate( dialog, new Vector2( 0, 0 ), Quaternion.identity );
		 dialog_controller dialogC;
		dialogC = (dialog_controller)newDialog.GetComponent( typeof(dialog_controller) );
		dialogC.setContext("Location",point,"Check State","Skip");
		 Button button2;
		button2 = (Button)dialogC.button_2.GetComponent( typeof(Button) );
		button2.onClick.AddListener(() => {
			GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
			updateJackpot("Playing for Fun!");
			Destroy(newDialog);
		}
		);
		 Button button1;
		button1 = (Button)dialogC.button_1.GetComponent( typeof(Button) );
		button1.onClick.AddListener(() => {
			GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
			StartCoroutine( checkLocation (newDialog ) ) ;
		}
		);
		dialogC.activateDialog();
	}
	/// <summary>
	/// Both buttons close this dialog. Retry restarts the check through locationPrompt2, and Play
	/// for Fun falls back to playForFun.
	/// </summary>
	public virtual  void noLocation (  )
	{
		newDialog = Instantiate( dialog, new Vector2( 0, 0 ), Quaternion.identity );
		 dialog_controller dialogC;
		dialogC = (dialog_controller)newDialog.GetComponent( typeof(dialog_controller) );
		dialogC.setContext("Location Check","Unable to determine location. \nPlease verify that location services are enabled.","Retry","Play for Fun");
		 Button button2;
		button2 = (Button)dialogC.button_2.GetComponent( typeof(Button) );
		button2.onClick.AddListener(() => {
			GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
			Destroy(newDialog);
			playForFun();
		}
		);
		 Button button1;
		button1 = (Button)dialogC.button_1.GetComponent( typeof(Button) );
		button1.onClick.AddListener(() => {
			Destroy(newDialog);
			StartCoroutine( locationPrompt2 () ) ;
		}
		);
		dialogC.activateDialog();
	}
	public virtual  void playToWin (  )
	{
	}
	/// <summary>
	/// Posts the coordinates as strings. On a transport error nothing happens, so play_to_win stays
	/// unset and the menu stays hidden.
	/// </summary>
	public virtual  IEnumerator getState (  string latitude, string longitude  )
	{
		 json loc;
		 string base_url;
		base_url = PlayerPrefs.GetString("server");
		 WWWForm form;
		form = new WWWForm();
		form.AddField("action","location");
		form.AddField("latitude",latitude);
		form.AddField("longitude",longitude);
		 string generator_url;
		generator_url = base_url + "actions/location.php";
		 WWW download;
		download = new WWW( generator_url, form );
		yield return download;
		if (!(string.IsNullOrEmpty(download.error)))
		{
			 yield break ;
		}
		if (download.text == "x")
		{
			noLocation();
		}
		else
		{
			loc = json.fromString(download.text);
			// On "success", the state is saved and play_to_win is set to "true", which satisfies
			// Update's gate. "bad_state" passes the raw body to badState, and any other status
			// reopens noLocation.
			if (loc.getString("status") == "success")
			{
				PlayerPrefs.SetString("player_state",loc.getString("state"));
				PlayerPrefs.SetString("play_to_win","true");
			}
			else
			{
				if (loc.getString("status") == "bad_state")
				{
					badState(download.text);
				}
				else
				{
					noLocation();
				}
			}
		}
	}
	/// <summary>
	/// Marks location as done, saves play_to_win as "false" and the jackpot text, and sets
	/// jackPotRetrieved so the gate can open without a server jackpot. The label is refreshed only
	/// when the play_for_fun field is false.
	/// </summary>
	public virtual  void playForFun (  )
	{
		 Text jpot;
		locationComplete = true;
		PlayerPrefs.SetString("play_to_win","false");
		PlayerPrefs.SetString("jackpot","Playing for Fun");
		jpot = (Text)jackpot.GetComponent( typeof(Text) );
		if (play_for_fun != true)
		{
			jpot.text = PlayerPrefs.GetString("jackpot");
		}
		jackPotRetrieved = true;
	}
	/// <summary>
	/// Parses the body again only to read its "state" for the message. Quit exits the app, and Play
	/// For Fun falls back to playForFun.
	/// </summary>
	public virtual  void badState (  System.Object resptext  )
	{
		 json status;
		status = json.fromString((string)resptext);
		newDialog = Instantiate( dialog, new Vector2( 0, 0 ), Quaternion.identity );
		 dialog_controller dialogC;
		dialogC = (dialog_controller)newDialog.GetComponent( typeof(dialog_controller) );
		dialogC.setContext("Sorry",("This game may not be legal in " + status.getString("state")) + ", but you can\n still play for fun!","Quit","Play For Fun");
		 Button button2;
		button2 = (Button)dialogC.button_2.GetComponent( typeof(Button) );
		button2.onClick.AddListener(() => {
			GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
			Destroy(newDialog);
			playForFun();
		}
		);
		 Button button1;
		button1 = (Button)dialogC.button_1.GetComponent( typeof(Button) );
		button1.onClick.AddListener(() => {
			GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
			Application.Quit();
		}
		);
		dialogC.activateDialog();
	}
	/// <summary>
	/// A single-button dialog. Continue starts locationPrompt2 without closing this dialog.
	/// </summary>
	public virtual  void locationPrompt (  )
	{
		newDialog = Instantiate( dialog, new Vector2( 0, 0 ), Quaternion.identity );
		 dialog_controller dialogC;
		dialogC = (dialog_controller)newDialog.GetComponent( typeof(dialog_controller) );
		dialogC.setContext("Location Check","Location services must be on to\n confirm that the game is legal \nin your location","Continue","Continue");
		 Button button1;
		button1 = (Button)dialogC.button_1.GetComponent( typeof(Button) );
		button1.onClick.AddListener(() => {
			Debug.Log("pre location prompt");
			StartCoroutine( locationPrompt2 () ) ;
		}
		);
		dialogC.singleButton();
		dialogC.activateDialog();
	}
	/// <summary>
	/// Shows a waiting dialog whose button is disabled and has an empty listener. After 3 seconds
	/// it starts checkLocation with newDialog as it stands at that moment.
	/// </summary>
	public virtual  IEnumerator locationPrompt2 (  )
	{
		newDialog = Instantiate( dialog, new Vector2( 0, 0 ), Quaternion.identity );
		 dialog_controller dialogC;
		dialogC = (dialog_controller)newDialog.GetComponent( typeof(dialog_controller) );
		dialogC.setContext("Checking Location...","The app may close if there is a problem accessing your gps.","Please Wait..","Continue");
		 Button button1;
		button1 = (Button)dialogC.button_1.GetComponent( typeof(Button) );
		button1.onClick.AddListener(() => {});
		dialogC.disableButton("1");
		dialogC.singleButton();
		dialogC.activateDialog();
		yield return new WaitForSeconds( 3 );
		StartCoroutine( checkLocation (newDialog ) ) ;
	}
	/// <summary>
	/// Removes the welcome and sign-in objects by name so they cannot appear behind the message.
	/// The single OK button quits the app.
	/// </summary>
	public virtual  void gameOffline (  System.Object title, System.Object message  )
	{
		Destroy(GameObject.Find("welcome"));
		Destroy(GameObject.Find("Signed_in"));
		Destroy(GameObject.Find("Signed_Out"));
		newDialog = Instantiate( dialog, new Vector2( 0, 0 ), Quaternion.identity );
		 dialog_controller dialogC;
		dialogC = (dialog_controller)newDialog.GetComponent( typeof(dialog_controller) );
		dialogC.setContext(title,message,"OK","OK");
		 Button button1;
		button1 = (Button)dialogC.button_1.GetComponent( typeof(Button) );
		button1.onClick.AddListener(() => Application.Quit());
		dialogC.singleButton();
		dialogC.activateDialog();
	}
	/// <summary>
	/// Works the same way as gameOffline, except that the button reads Exit.
	/// </summary>
	public virtual  void noInternet (  System.Object title, System.Object message  )
	{
		Destroy(GameObject.Find("welcome"));
		Destroy(GameObject.Find("Signed_in"));
		Destroy(GameObject.Find("Signed_Out"));
		newDialog = Instantiate( dialog, new Vector2( 0, 0 ), Quaternion.identity );
		 dialog_controller dialogC;
		dialogC = (dialog_controller)newDialog.GetComponent( typeof(dialog_controller) );
		dialogC.setContext(title,message,"Exit","Exit");
		 Button button1;
		button1 = (Button)dialogC.button_1.GetComponent( typeof(Button) );
		button1.onClick.AddListener(() => Application.Quit());
		dialogC.singleButton();
		dialogC.activateDialog();
	}
	public virtual  IEnumerator getBonusJackpotSettings (  )
	{
		 Text jpot;
		jpot = (Text)jackpot.GetComponent( typeof(Text) );
		// Clears any saved bonus settings first, so a bonus from an earlier run is not kept when
		// this request fails or returns nothing.
		PlayerPrefs.DeleteKey("bonus_jackpot_settings");
		if (PlayerPrefs.HasKey("user_key") == true)
		{
			 string base_url;
			base_url = PlayerPrefs.GetString("server");
			 WWWForm form;
			form = new WWWForm();
			form.AddField("action","bonus");
			form.AddField("userkey",PlayerPrefs.GetString("user_key"));
			 string generator_url;
			generator_url = base_url + "actions/user.php";
			 WWW download;
			download = new WWW( generator_url, form );
			yield return download;
			// On an error or an empty body, the stored jackpot from retrieveJackpot is shown
			// through updateJackpot.
			if (!(string.IsNullOrEmpty(download.error)))
			{
				updateJackpot(PlayerPrefs.GetString("jackpot"));
				 yield break ;
			}
			if (download.text == string.Empty)
			{
				updateJackpot(PlayerPrefs.GetString("jackpot"));
				 yield break ;
			}
			// A body of "x" wipes all PlayerPrefs. Execution then reaches the final line, which
			// reads the now-deleted "jackpot" key.
			if (download.text == "x")
			{
				PlayerPrefs.DeleteAll();
				Debug.Log("Download TEXT is X Loading Main Menu");
			}
			else
			{
				PlayerPrefs.DeleteKey("bonus_jackpot_settings");
				PlayerPrefs.SetString("bonus_jackpot_settings",download.text);
				 json bonus_info;
				bonus_info = null;
				bonus_info = json.fromString(download.text);
				Debug.Log("Multiplier is "+bonus_info.getString("multiplier"));
				// A multiplier other than "0" replaces the stored jackpot with the bonus jackpot
				// and shows bonus_tag.
				if (bonus_info.getString("multiplier") != "0")
				{
					PlayerPrefs.SetString("jackpot",bonus_info.getString("jackpot"));
					bonus_tag.SetActive(true);
				}
			}
		}
		// Shows the stored jackpot in every case except error or empty responses, which returned
		// earlier after updating the label themselves.
		jpot.text = PlayerPrefs.GetString("jackpot");
	}
}
