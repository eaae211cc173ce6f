/*
 * Runs one game of placing numbers into 33 boxes kept in numberArray (slots 1 to 33), together
 * with its online checks, zoom panels, highlights, suggestions, score and a ten-step tutorial.
 * Start loads settings from PlayerPrefs and schedules timers; the first Update then reads the
 * starting number and box from the "game_data" preference, places it and, for a resumed game,
 * restores the saved board. Each new number comes from the server in generateRandom and passes
 * through setCurrentNumber, which asks checkLose whether the number still has a place and either
 * displays it or starts gameOver. refresh re-synchronises box scripts, highlights, score and
 * suggestions from numberArray and the stored settings, and is called from Start, Update,
 * restoreGame and initialAnimation. Most methods share currentNumber, numberArray, canGenerate,
 * generating and the loop counter i, and tutorial progress lives in the "tutorial" preference as
 * the strings "1" to "10".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Debug = UnityEngine.Debug;
using Array = UnityScript.Lang.Array;




[System.Serializable]
public class game_controller : MonoBehaviour {
	
	/// <summary>
	/// Prefab cloned by noInternet, gameOffline and quitGame to build a modal dialog; newDialog
	/// holds the latest clone.
	/// </summary>
	public GameObject dialog;
	/// <summary>
	/// Cleared as soon as a number is shown, and on game over, win or offline; set true only in
	/// Update after a new (non-resumed) game registers. While it is true, highlight returns before
	/// colouring boxes and refresh zooms onto lastBox.
	/// </summary>
	public bool canGenerate;
	public bool gameIsOver;
	/// <summary>
	/// True while a new number is being fetched; generationTimer counts the seconds it stays true
	/// and treats more than ten as a lost connection.
	/// </summary>
	public bool generating;
	public GameObject newDialog;
	public bool game_online;
	public bool refreshing;
	public bool step_4_unlocked;
	public GameObject start_halo;
	public GameObject winBlock;
	public GameObject fullVersionBlock;
	public GameObject game_scene;
	public GameObject AudioController;
	public GUIText numberDisplay;
	public GUIText valueDisplay;
	public GameObject tutorial;
	public GameObject scorecontainer;
	/// <summary>
	/// Number waiting to be placed, with 0 meaning none; setCurrentNumber ignores 0, and
	/// getHighlightBoundary compares board values against it.
	/// </summary>
	public int currentNumber = 0;
	/// <summary>
	/// Count of filled slots in numberArray, recomputed by updateScore; reaching 33 starts gameWin.
	/// </summary>
	public int score = 0;
	public object base_url;
	public GameObject bonus_tag;
	public GameObject new_number_button;
	/// <summary>
	/// Seconds counted by generationTimer; reset to 0 whenever nothing is generating or the
	/// new-number button is held.
	/// </summary>
	public int new_number_timer = 0;
	public GameObject AdController;
	public bool is_highlighted = false;
	/// <summary>
	/// Board values by box number. Empty slots hold null, filled ones an int or, after restoreGame,
	/// a numeric string, so reads go through Convert.ToInt32, which turns null into 0.
	/// </summary>
	public Array numberArray = new Array(34);
	/// <summary>
	/// Slot 0 is set to 1 and Start sets the others to 0; Update only looks for a 0 here to run its
	/// one-time registration.
	/// </summary>
	public Array boxRegistry = new Array(34);
	/// <summary>
	/// Box currently shown in the zoom view, set by centerZoom and stepped one box at a time by
	/// ChangeBigView.
	/// </summary>
	public int bigView;
	public  bool first_run;
	/// <summary>
	/// Last box a number was dropped into; sent to the server with every drop, and refresh zooms
	/// onto it unless it is 0 or 17.
	/// </summary>
	public int lastBox = 0;
	/// <summary>
	/// Starting number, read from the second ':'-separated field of the "game_data" preference.
	/// </summary>
	public int initialNumber;
	/// <summary>
	/// Box objects indexed by box number, so box[n] pairs with numberArray[n].
	/// </summary>
	public GameObject[] box;
	public bool initial = false;
	public bool initialPlaced = true;
	public GameObject centerTile;
	public GameObject SpinningTile;
	public GameObject smokeSmall;
	public GameObject smokeLarge;


	public GameObject step_1A;
	public GameObject step_1;
	public GameObject step_1_fun;
	public GameObject step_2;
	public GameObject step_3;
	public GameObject share_high_score;
	public GameObject step_4;
	public GameObject step_5;	
	public GameObject step_6;
	public GameObject step_7;
	public GameObject step_7_fun;
	public GameObject step_8;
	public GameObject step_9;
	public GameObject step_10;

	public GameObject boxRight;
	public GameObject boxLeft;    
	public GameObject boxTop;
	public GameObject boxBottom;

	public GameObject BoxBeforeText;
	public GameObject BoxAfterText;
	public GameObject TopBoxText;
	public GameObject BottomBoxText;
	public GameObject LeftBoxText;
	public GameObject RightBoxText;
	public GameObject GameOver;

	/// <summary>
	/// Boxes bracketing the losing position, written by checkLose and coloured by
	/// highlightLostTiles; both are 1 when the number fell below box 1, both 33 when it went above
	/// box 33.
	/// </summary>
	public int lostBoxBefore = 0;
	public int lostBoxAfter = 0;
	public Sprite bigPit;
	public Sprite bigPit_L;
	public Sprite bigPit_R;
	public Sprite bigTile; 
	public Sprite bigTile_L; 
	public Sprite bigTile_R;


	/// <summary>
	/// Set true only for the duration of a quitGame call.
	/// </summary>
	public bool exit_prompt;
	public bool can_exit = true;
	public bool suggestions_enabled;
	public bool highlighting_enabled;
    


    public AudioSource box_select_sound;
    public AudioSource box_deselect_sound;
    public AudioSource game_over_sound;
    public AudioSource bad_answer_sound;
    public AudioSource highlight_sound;

    public bool simplesuggestions_enabled;
	public bool sound_enabled;


    public Text jackpot;

	/// <summary>
	/// Gates setSuggestions: false until initialSuggestions finishes or tutorial step six turns
	/// suggestions on.
	/// </summary>
	public bool initialSDone = false;
    /// <summary>
    /// Value assumed for an empty box 33 when suggestions are interpolated; Start sets it to 1000
    /// again.
    /// </summary>
    public int maxval = 1000;



	public GameObject box1;
	public string game_type = "solo";

	public bool deselecting = false;
	public bool deselecting_all = false;
	bool first_drop = false;
	public GameObject settings_scene;
	/// <summary>
	/// Set once in Update so the starting placement happens a single time; refresh pushes
	/// numberArray into the box scripts only after it is set.
	/// </summary>
	public bool registered = false;
	public GameObject boxBefore;
	public GameObject boxAfter;
	/// <summary>
	/// While true, highlight returns at once; initialAnimation sets it and refresh clears it at the
	/// end of every run.
	/// </summary>
	public bool prefillInitial = true;
	public  bool firstSuggestion = true;
	/// <summary>
	/// True until the first number is shown; while it is set, refresh de-highlights instead of
	/// highlighting.
	/// </summary>
	public bool firstBox = true;


	/// <summary>
	/// Shared loop counter used by Start, IsInArray, refresh, restoreGame and getHighlightBoundary;
	/// a call made inside one of those loops that also loops on it moves the outer loop's position.
	/// </summary>
	public int i;



	
	/// <summary>
	/// Has no yield, so its body runs as soon as it is called and it returns null. The non-null
	/// second argument makes setCurrentNumber show "17" rather than "?" and skip the highlight;
	/// prefillInitial stays true through refresh so highlight does nothing, and refresh clears it
	/// on the way out.
	/// </summary>
	public IEnumerator initialAnimation (){
		
		generating = true;
		int newNumber = initialNumber;
		setCurrentNumber(newNumber, 1);
		
		prefillInitial = true;
		this.refresh();

		return null;	
	}	
	
	/// <summary>
	/// Asks the script on box1 to position itself; called once during Update's registration.
	/// </summary>
	public void startPosition(){
		box_script boxScript;

		boxScript = box1.GetComponent<box_script>();
		boxScript.positionBox();

	}


	/// <summary>
	/// Order matters: boxRegistry is zeroed before the first Update, which keys its one-time setup
	/// on finding a 0 there, and the tutorial decision comes before the final refresh, whose
	/// toggleSuggestions reads the "tutorial" key that step one writes.
	/// </summary>
	public void Start()
	{

		start_halo.SetActive(true);
		base_url = PlayerPrefs.GetString("server");
		first_run = true;
		boxRegistry[0] = 1;


		// Any stored value other than "False", including the empty string returned for a missing
		// key, leaves sound on.
		if(PlayerPrefs.GetString("sound")!="False")
		{
			AudioListener.volume=1;
		}else{
			AudioListener.volume=0;
		}
		// The online check starts now; checkInternet is then scheduled every 10 s, generationTimer
		// every second and cleanUp every 5 s, all starting immediately.
		StartCoroutine(isOnline());
		this.InvokeRepeating("checkInternet", 0f, 10f);
		InvokeRepeating("generationTimer",0f,1f);

		InvokeRepeating("cleanUp",0f,5f);

		Text jpot = (Text) jackpot.GetComponent(typeof(Text));
		// In play-to-win mode the jackpot text comes from the server; otherwise the label reads
		// "Playing for Fun" in a smaller font and is moved 2 units down.
		if(PlayerPrefs.GetString("play_to_win")=="true")
		{
			StartCoroutine(getBonusJackpotSettings());
		}else{ 
			jpot.text = "Playing for Fun";
			jpot.fontSize=14;
			
			float YPos = jackpot.transform.localPosition.y-2;
			Vector3 tempPos = jackpot.transform.localPosition;
			tempPos.y=YPos;
			jackpot.transform.localPosition=tempPos;

		}


		this.maxval=1000;




		suggestions_enabled = toBool( PlayerPrefs.GetString("suggestions_on") );
		highlighting_enabled = toBool( PlayerPrefs.GetString("highlighting_on") );
		simplesuggestions_enabled = toBool( PlayerPrefs.GetString("simplesuggestions_on") );
		sound_enabled = toBool( PlayerPrefs.GetString("sound") );

		game_type = PlayerPrefs.GetString("game_type");

		first_run = false;
		// Fills slots 1 to 34 with 0 so Update's IsInArray(0, ...) test succeeds on the first
		// frame.
		for (i = 1; i < 35; i++) {
			this.boxRegistry[i] = 0;
		}

		// Counts scene starts: 1 on the very first, then one more each time.
		if(!PlayerPrefs.HasKey("global_game_count"))
		{
			PlayerPrefs.SetInt("global_game_count",1);

		}else{
			PlayerPrefs.SetInt("global_game_count",(PlayerPrefs.GetInt("global_game_count")+1));
		}


        // The tutorial runs unless it has reached step "10" or a saved game is being resumed. The
        // key is deleted first because tutorialStepOne stops early when it already exists.
        if (PlayerPrefs.GetString("tutorial") != "10" && !PlayerPrefs.HasKey("resume"))
        {
            simplesuggestions_enabled = false;
            toBool( PlayerPrefs.GetString("simplesuggestions_on") );

            PlayerPrefs.DeleteKey("tutorial");

            this.tutorialStepOneA();

        }else{

			// Without the overlay, tutorialStepTwo and tutorialStepThree find tutorial null and
			// return at once.
			Destroy(tutorial);
		}

		refresh();
		
	}
	/// <summary>
	/// Shows a dialog whose only button is disabled, waits 3 seconds and loads the main menu; title
	/// and message go straight to the dialog.
	/// </summary>
	public IEnumerator noInternet(object title,object message){
		
		
		// go home...
		
		Destroy(GameObject.Find("welcome"));
		Destroy (GameObject.Find("Signed_in"));
		Destroy (GameObject.Find("Signed_Out"));
		
		newDialog = Instantiate( dialog ,new Vector2(0,0),Quaternion.identity);
		var dialogC = (dialog_controller) newDialog.GetComponent(typeof(dialog_controller));
		
		dialogC.setContext(title,message,"Please Wait...","Please Wait...");

        Button b1 = (Button)dialogC.button_1.GetComponent(typeof(Button));
        b1.onClick.AddListener(() => { });
        dialogC.disableButton("1");
        dialogC.singleButton();

        dialogC.activateDialog();



        yield return new WaitForSeconds(3);




        SceneManager.LoadScene("main_menu");
	}

	public virtual void setSettings(){

	}
	public void OnDisable(){

	}
    /// <summary>
    /// Fetches a fixed public page; a request that completes with zero bytes downloaded counts as
    /// no connection and ends in noInternet.
    /// </summary>
    public virtual IEnumerator checkInternet() {

        string url = "https://www.google.com";
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && www.bytesDownloaded == 0)
        {
            StartCoroutine(noInternet("Sorry", "There appears to be a problem with your connection."));
        }
    }
	/// <summary>
	/// Escape is read with GetKey, so it fires on every frame it is held: outside the in-game
	/// settings it asks to exit, inside them it closes the settings. closeSettings stamps
	/// "last_exit" so tryExit ignores the same held key for a short while afterwards.
	/// </summary>
	public void Update(){


		if(Input.GetKey(KeyCode.Escape) && !PlayerPrefs.HasKey("in_game_settings")){
			tryExit();

		}else if(Input.GetKey(KeyCode.Escape) && PlayerPrefs.HasKey("in_game_settings")){
			closeSettings();

		}


		// Runs once per scene: on the first frame where boxRegistry contains a 0 (true from Start
		// on), it places the starting number and sets registered so it never repeats.
		if(this.registered==false && IsInArray(0,this.boxRegistry))
		{

			this.registered = true;

			string[] fields = null;

			// game_data is ':'-separated, with the starting number in field 1 and its box in field
			// 2; for data ending in ":250:17", box 17 gets 250.
			fields = PlayerPrefs.GetString("game_data").Split(':');

			initialNumber = Convert.ToInt32(fields[1]);
			int initialBox = Convert.ToInt32(fields[2]);

			numberArray[initialBox] = initialNumber;

            // If that box object is missing, setup stops here for good, because registered is
            // already true.
            if (box[initialBox] == null)
            {
                return;
            }

            var box_script_object = (box_script)box[initialBox].GetComponent(typeof(box_script));

            // The starting box shows its own value as its suggestion and is marked selected before
            // the board is refreshed.
            box_script_object.setSuggestion("manual",initialNumber);

            box_script_object.isSelected=true;
			startPosition();
			this.refresh();

			// Runs after refresh, which has just re-read the suggestions setting that
			// initialSuggestions checks.
			initialSuggestions();

			// A resumed game keeps canGenerate false and hands the saved board to restoreGame; a
			// new game sets canGenerate, which lets refresh zoom onto lastBox and stops highlight
			// from colouring boxes.
			if(PlayerPrefs.GetString("resume")=="true")
			{
				initial = false;
				initialPlaced = true;
				canGenerate = false;

				json resumeData = json.fromString(PlayerPrefs.GetString("resume_game_data"));
				restoreGame(resumeData);
			}else{
				canGenerate = true;
			}

		}
		
	}
	/// <summary>
	/// Returns nothing; it only re-runs refresh.
	/// </summary>
	public void getNumberArray(){
		this.refresh();
	}
	
	/// <summary>
	/// Posts action=online to the server's global endpoint. A transport error stops the whoosh
	/// sound and goes to the main menu through noInternet. The body "true" marks the game online.
	/// Any other body is parsed as JSON whose title and message feed the offline dialog.
	/// </summary>
	public IEnumerator isOnline(){
		

	WWWForm form = new WWWForm();
        form.AddField( "action", "online" );
        string generator_url = base_url + "actions/global.php";
        WWW download = new WWW( generator_url, form );
        yield return download;
        if(!string.IsNullOrEmpty(download.error)) {
            
            audiocontroller AudioObjC = (audiocontroller) AudioController.GetComponent(typeof(audiocontroller));
            AudioObjC.stopWhoosh();

            StartCoroutine(noInternet("Sorry", "There appears to be a problem with your connection."));

        } else if ( download.text =="true") {
            
            game_online = true;
            
        }else{
            
            game_online = false;
            json response = json.fromString(download.text);
            string title = response.getString("title");
            string message = response.getString("message");

            StartCoroutine(gameOffline(title,message));

        }
	}
	/// <summary>
	/// Blocks further numbers and shows the server's message with one button that quits the
	/// application; it also quits after 6 seconds if the button is never pressed.
	/// </summary>
	public IEnumerator gameOffline(object title,object message){

        canGenerate = false;
        

        start_halo.SetActive(false);
        game_online = false;
        newDialog = Instantiate(dialog, new Vector2(0, 0), Quaternion.identity);
        var dialogC = (dialog_controller)newDialog.GetComponent(typeof(dialog_controller));
        dialogC.setContext(title, message, "OK", "OK");


        Button b1 = (Button)dialogC.button_1.GetComponent(typeof(Button));
        b1.onClick.AddListener(() => { Application.Quit(); });

        dialogC.singleButton();


        dialogC.activateDialog();
        yield return new WaitForSeconds(6);
        Application.Quit();

    }
	/// <summary>
	/// With no tutorial key, suggestions are off; during tutorial steps 1 to 5 both suggestion
	/// modes are off; otherwise both come from the stored settings. Every box then receives
	/// DisableSuggestions or EnableSuggestions, and enabling recomputes suggestions from box 1.
	/// </summary>
	public void toggleSuggestions(){

		if(!PlayerPrefs.HasKey("tutorial"))
		{
			suggestions_enabled = false;
		}else{
			string tutorialStep = PlayerPrefs.GetString("tutorial");

			if(tutorialStep=="1" || tutorialStep=="2" || tutorialStep=="3" || tutorialStep=="4" || tutorialStep=="5")
			{
				simplesuggestions_enabled = false;
				suggestions_enabled = false;
			}else{
				simplesuggestions_enabled = toBool( PlayerPrefs.GetString("simplesuggestions_on") );
				suggestions_enabled = toBool( PlayerPrefs.GetString("suggestions_on") );
			}
		}

		if(suggestions_enabled==false)
			GameObject.Find("Boxes").BroadcastMessage("DisableSuggestions");

		if(suggestions_enabled)
		{
			GameObject.Find("Boxes").BroadcastMessage("EnableSuggestions");
			setSuggestions(1, 0);
		}
	}
	/// <summary>
	/// Rate-limits itself with the stored "last_random" stamp, then fetches the next number. Only
	/// the "online" game type contacts the server. It first reports the board with a drop action
	/// and, unless the reply is "L" or "W", asks for a number with getnumber. For other game types
	/// newNumber stays 0, and setCurrentNumber ignores it.
	/// </summary>
	public IEnumerator generateRandom()
	{
		
		if(PlayerPrefs.HasKey("last_random"))
		{
			// Stamps are compared as yyyyMMddHHmmss integers, so the difference is in seconds only
			// within one minute: times ending 120058 and 120059 give 1 and stop here, while 120059
			// and 120100 give 41 and proceed.
			long sinceLastRandom = (System.Convert.ToInt64(System.DateTime.Now.ToString("yyyyMMddHHmmss")) - System.Convert.ToInt64(PlayerPrefs.GetString("last_random")));
			
			if(sinceLastRandom<2){
				
				yield break;
			}
		}
		
		PlayerPrefs.SetString("last_random",System.DateTime.Now.ToString("yyyyMMddHHmmss"));
		
		
		
		// Clears the pending number and hides the center tile before asking for a new one;
		// isOnline is re-checked alongside.
		currentNumber = 0;
		centerRelease(0);
		centerTile.SetActive(false);
		generating = true;		
		int newNumber = 0;
		
		StartCoroutine(isOnline());

         if(game_type == "online"){

                  WWWForm form = new WWWForm();
                  form.AddField("action", "drop");
                  form.AddField("box", lastBox);
                  form.AddField("user_key", PlayerPrefs.GetString("user_key"));
                  form.AddField( "game_id", PlayerPrefs.GetString("game_id") );
                  // drop_string is every slot of numberArray joined with commas in box order, so
                  // the server receives the whole board.
                  form.AddField( "drop_string", numberArray.join(",") );

                  string generator_url = base_url+"actions/game.php";


                  WWW download = new WWW( generator_url, form ); 
                  yield return download;  


                  if(!string.IsNullOrEmpty(download.error)) {
                      print( "Error getting random number: "+download.error );
                      SceneManager.LoadScene("main_menu");
                      yield break; 
                  }else{



                  if ( download.text =="L") { 
                   StartCoroutine( gameOver() );
                     
                   yield break; 
                  }else if ( download.text =="W") { 
                    generating = false;
                    StartCoroutine( gameWin() );

                   yield break; 

                  }else{




				      form = new WWWForm();
				      form.AddField( "action", "getnumber" );
				      form.AddField( "user_key", PlayerPrefs.GetString("user_key") );
				      form.AddField( "game_id", PlayerPrefs.GetString("game_id") );

				  generator_url = base_url+"actions/game.php";


				  download = new WWW( generator_url, form ); 
				       yield return download;  


				        if(!string.IsNullOrEmpty(download.error)) {
				          print( "Error getting random number: "+download.error );
				          SceneManager.LoadScene("main_menu");
				          yield break; 
				      }else{

					     if ( download.text =="L") { 
					    StartCoroutine( gameOver() );
					     
					     yield break; 
					    }else if ( download.text =="W") {
					      generating = false;
					      StartCoroutine( gameWin() );

					    yield break; 

					    }
					    
					  // "x" sends the player back to the main menu; any other reply is parsed as
					  // the new integer.
					  if(download.text=="x") { 
							SceneManager.LoadScene("main_menu");
						}else{
							newNumber = int.Parse(download.text);

						}
					}
				}

				}

		}

		// Also reached after the "x" branch, where newNumber is still 0 and setCurrentNumber
		// ignores it.
		generating = false;
		setCurrentNumber(newNumber, null);

		yield break;
		
		
	}
	
	/// <summary>
	/// Runs every second from Start and does nothing once the game is over. It counts while a
	/// number is being generated and the new-number button is not held; on the 11th consecutive
	/// second it resets and reports a connection problem.
	/// </summary>
	public void generationTimer(){
		
		if(gameIsOver==true)
		{
			return;
		}
		
		if(generating && ((new_number)new_number_button.GetComponent(typeof(new_number))).isPressed==false ){
			new_number_timer = new_number_timer + 1;
		}else{
			new_number_timer = 0;
			
		}
		
		if(new_number_timer>10){
			new_number_timer = 0;
			StartCoroutine(noInternet("Sorry","There appears to be a problem with your connection."));
		}
		
		
	}
	
	
	/// <summary>
	/// Null and 0 are ignored. Otherwise the number becomes currentNumber and goes through
	/// checkLose before anything is shown, and a losing number goes straight to gameOver. A null
	/// second argument marks a normal draw, showing "?" and starting the highlight; any other value
	/// marks the starting number, shown with "17".
	/// </summary>
	public void setCurrentNumber(object number, object initial){
		
			
			
		if(Equals(number, 0) || number==null)
		{
			return;
		}
		
		
		currentNumber = ((int)(number));
		
		canGenerate = false;
		
		
		// From here on, refresh highlights instead of de-highlighting.
		firstBox = false;
		
		if(checkLose( ((int)(number)) ) ){
			
			
			this.StartCoroutine(this.gameOver());
			
		}else{

			
		
			numberDisplay.text = number.ToString();
			((new_number)new_number_button.GetComponent(typeof(new_number))).disable();


			centerTile.transform.Find("value_outline").GetComponent<GUIText>().text = number.ToString();
			
			
			
			
			if(initial==null)
			{
				valueDisplay.text = "?";
				
				
				
				centerTile.transform.Find("number_outline").GetComponent<GUIText>().text = "?";

			}else{
				valueDisplay.text = "17";
				centerTile.transform.Find("number_outline").GetComponent<GUIText>().text = "17";

			}
			centerTile.SetActive(true);
			centerTile.transform.Find("big_tile").gameObject.SetActive(true);

			canGenerate = false;
			
		   start_halo.SetActive(false);
			 
		  if(initial==null)
		  {
		  	
		  	StartCoroutine(highlight());
		  }
		  


		  // The side zoom panels stay hidden while a new number waits.
		  boxRight.SetActive(false);
		  boxLeft.SetActive(false);
		  boxTop.SetActive(false);
		  boxBottom.SetActive(false);
			 
			



		}
		
		

	}
	/// <summary>
	/// Marks the game finished, stores the result and plays the ending. After 0.5 s the losing
	/// tiles turn orange, 1.5 s later the game-over panel appears, and 0.8 s after that its sound
	/// plays before the new-number component and the bonus tag are destroyed.
	/// </summary>
	public virtual IEnumerator gameOver(){
		
	
		
		
		gameIsOver = true;
		canGenerate = false;
		
		start_halo.SetActive(false);
		
		
		
		int games;
		
		
		// The "game" counter cycles from 1 to 9: a stored value above 8 restarts at 0 before the
		// increment.
		games = 0;
		if(PlayerPrefs.HasKey("game")){
			
			games = PlayerPrefs.GetInt("game");
			
			if(games>8){
				games = 0;
			}
			
		}
		
		PlayerPrefs.SetInt("game", games+1);

		if(tutorial!=null){

			Destroy(tutorial);
		}
		
		PlayerPrefs.SetInt("score",score);
		
		if(PlayerPrefs.HasKey("last_move")){
			PlayerPrefs.DeleteKey("last_move");
		}
		
		
		
		
		PlayerPrefs.SetString("level",SceneManager.GetActiveScene().name);
		
		
		
		
		numberDisplay.text = currentNumber.ToString();
		centerTile.transform.Find("value_outline").GetComponent<GUIText>().text = currentNumber.ToString();
		
		// The display keeps the losing number, with "x" as its marker and a blank box number.
		centerTile.transform.Find("number_outline").GetComponent<GUIText>().text = "";
		valueDisplay.text = "x";
		
		
		
		

		PlayerPrefs.Save();
		
		
		// This test holds whether or not the key exists, because GetInt returns 0 for a missing
		// key; a new high score is therefore checked after every loss.
		if(PlayerPrefs.HasKey("high_score")==true  || PlayerPrefs.GetInt("high_score")==0)
		{
			PlayerPrefs.DeleteKey("new_high_score");
			
			int high_score = PlayerPrefs.GetInt("high_score");
			
			if(score>high_score){
				
				PlayerPrefs.SetInt("high_score",PlayerPrefs.GetInt("score"));
				
				string date = System.DateTime.Now.ToString();
				string[] words  = date.Split(' ');
				// Keeps only the date part of the local date-time string (the text before the
				// first space) and swaps '/' for '.'; the result follows the device's date format.
				date = words[0].Replace("/",".");
				
				PlayerPrefs.SetString("high_score_date",date);
				PlayerPrefs.SetString("new_high_score","true");
				
				// The share caption uses the stored first name, or "I" when none is stored.
				string name= "I";
				if(PlayerPrefs.HasKey("FB_first_name")){
					name = PlayerPrefs.GetString("FB_first_name");
				}
				
				PlayerPrefs.SetString("FB_Title","Play 33 Numbers to Win Cash");
				PlayerPrefs.SetString("FB_Caption",name+" scored "+score.ToString()+". Get a score of 33 to win the cash jackpot! Play now!");
				PlayerPrefs.SetString("FB_Image","http://game-share.example/share.jpg");
				
			}
		}
		
		yield return new WaitForSeconds(.5f);
		

		StartCoroutine (highlightLostTiles ());

		
		yield return new WaitForSeconds(1.5f);


		GameOver.SetActive(true);


		yield return new WaitForSeconds(.8f);

		this.AudioController.GetComponent<audiocontroller>().playGameOverSound();

		
		Destroy((new_number)new_number_button.GetComponent(typeof(new_number)));
		
		
Destroy(bonus_tag);

}
	/// <summary>
	/// Called when the game-over cover lands on its block: shows the game-over screen once.
	/// </summary>
	public virtual void failureMechanism(){
		game_over_sequence sequence = GameOver.transform.Find("game_over").GetComponent<game_over_sequence>();
		if(sequence.hasFallen)
			return;
		sequence.hasFallen = true;
		sequence.cvs.enabled = true;
		sequence.showButtons();
	}
/// <summary>
/// Hides the board, ads and end-of-game buttons and shows the full-version panel. The objects are
/// looked up by name with GameObject.Find, so they must be active when this runs.
/// </summary>
public  virtual void fullVersionPromo(){
		
		centerTile.SetActive(false);
		GameObject.Find("AdController").SetActive(false);
		
		GameObject.Find("share").SetActive(false);
		GameObject.Find("play_again").SetActive(false);
		GameObject.Find("Boxes").SetActive(false);
		
		fullVersionBlock.SetActive(true);
		
	}
	/// <summary>
	/// Reports the final board with a drop action. Only the reply "W" shows the win panel, after a
	/// screenshot request and after hiding the board, center tile, ads and game-over buttons. Any
	/// other reply leaves the screen unchanged, and a transport error returns to the main menu.
	/// </summary>
	public IEnumerator gameWin(){
		
		canGenerate = false;
		((new_number)new_number_button.GetComponent(typeof(new_number))).disable();

		GameObject.Find("AdController").SendMessage("DestroyBanners");
		
		WWWForm form = new WWWForm();
		string dropString = numberArray.join(",");
		form.AddField("action","drop");
		form.AddField( "box", lastBox );
		form.AddField( "user_key", PlayerPrefs.GetString("user_key") );
		form.AddField( "game_id", PlayerPrefs.GetString("game_id") );
		form.AddField( "drop_string", dropString );
		
		string generator_url = base_url+"actions/game.php";
		
		
		WWW download = new WWW( generator_url, form );
		yield return download;
		
		
		
		if(!string.IsNullOrEmpty(download.error)) {
			print( "Error getting random number: "+download.error );
			SceneManager.LoadScene("main_menu");
			yield break;
		}else{
			
			
			
			if(download.text=="W"){
				GameObject.Find("unishare").SendMessage("TakeScreenshot2");
				
				centerTile.SetActive(false);
				GameObject.Find("AdController").SetActive(false);
				
				GameOver.transform.Find("game_over/share").gameObject.SetActive(false);
				GameOver.transform.Find("game_over/play_again").gameObject.SetActive(false);
				GameObject.Find("Boxes").SetActive(false);
				
				winBlock.SetActive(true);
				
			}
			
			
		}
	}
	/// <summary>
	/// Colours the two boxes around the losing position orange and plays the bad-answer sound after
	/// 0.1 s. Unless the loss was past either end, lostBoxBefore is recomputed as the box just
	/// before lostBoxAfter: with lostBoxAfter 6, boxes 5 and 6 are coloured.
	/// </summary>
	public IEnumerator highlightLostTiles ()
	{

		// Green highlights are cleared first; deHighlight finishes this inside the call because it
		// has no yield.
		StartCoroutine (deHighlight ());
				
		GameObject hbox = null;
		box_script hBoxScript = null;

		if ( lostBoxBefore != 33 && lostBoxAfter != 1) {
			lostBoxBefore = lostBoxAfter - 1;

		}
		hbox = box [lostBoxBefore];

		if(hbox != null)
			hBoxScript = (box_script)hbox.GetComponent (typeof(box_script));
	
			
		 hBoxScript.highlight_red.color = new Color32(255, 255, 255, 255);
		hBoxScript.highlight_red.color = new Color32(255, 255, 255, 255);



		    ((SpriteRenderer)hBoxScript.boxtile.GetComponent (typeof(SpriteRenderer))).color = new Color32(253, 78, 0, 255);
   

		hbox.transform.Find ("number_outline").gameObject.SetActive (false);	
		 


		hbox = box [lostBoxAfter];
		hBoxScript = (box_script)hbox.GetComponent (typeof(box_script));
		
		hbox.transform.Find ("number_outline").gameObject.SetActive (false);	

		 hBoxScript.highlight_red.color = new Color32(255, 255, 255, 255);
		 ((SpriteRenderer)hBoxScript.boxtile.GetComponent (typeof(SpriteRenderer))).color = new Color32(253, 78, 0, 255);

		 ((SpriteRenderer)hBoxScript.boxtile.GetComponent (typeof(SpriteRenderer))).color = new Color32(253, 78, 0, 255);
	
		yield return new WaitForSeconds (.1f);

		this.AudioController.GetComponent<audiocontroller>().playBadAnswer();

		yield break;
	}
	public void setHelpers(object type){
		
		if(Equals(type, "initial"))
		{
			GameObject setObject = null;
			string suggestionField = null;
			
			
			for (int ii=1; ii<34; ii++)
			{	
				suggestionField = "box_"+ii;
				
				setObject = box[ii];
				
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Returns true when nextNumber is judged to have no place. For each filled slot it tests
	/// whether the number lies between that slot and a filled neighbour on either side, that is,
	/// between two adjacent filled boxes. It also loses below a filled box 1 or above a filled box
	/// 33. Bounds are inclusive, so equal values lose too. Example: box 5 = 100, box 6 = 120, next
	/// 110 gives check2 true at i = 5, and lostBoxAfter becomes 6.
	/// </summary>
	public virtual bool checkLose(int nextNumber){


    	 for (int i = 0; i < 33; i++) {


		 int nxt = Convert.ToInt32( this.numberArray[i+1] );
		 int prv = Convert.ToInt32( this.numberArray[i] );
		 int before = 0;
		 if(i==0){
		 before =0;
		 }else{
		 before = Convert.ToInt32( this.numberArray[i-1] );
		 }

		 // Empty slots are skipped; their filled neighbours are examined when the loop reaches
		 // them.
		 if(prv == 0){continue;}

		 bool check = this.inBetween(before, nextNumber, prv);
		 bool check2 = this.inBetween(prv, nextNumber, nxt);

		 // A zero neighbour is an empty box, so it cannot bound the number.
		 if(before==0)
		 	check = false;

		 if(nxt==0)
		 	check2 = false;
		
		 // The end-of-board test sits inside the loop, so it runs only once a filled slot is
		 // found, and before that slot's neighbour tests.
		 if(nextNumber < Convert.ToInt32(this.numberArray[1]) && Convert.ToInt32(this.numberArray[1])!=0 && Convert.ToInt32( this.numberArray[1])!=null  || nextNumber > Convert.ToInt32(this.numberArray[33]) && Convert.ToInt32(this.numberArray[33])!=0){

		 	if(nextNumber < Convert.ToInt32(this.numberArray[1]) && Convert.ToInt32(this.numberArray[1])!=0 && Convert.ToInt32( this.numberArray[1])!=null){
		 		lostBoxBefore = 1;
		 		lostBoxAfter = 1;
		 	}
		 	if(nextNumber > Convert.ToInt32(this.numberArray[33]) && Convert.ToInt32(this.numberArray[33])!=0 && Convert.ToInt32( this.numberArray[33])!=null){
		 		lostBoxBefore = 33;
		 		lostBoxAfter = 33;
		 	}

		 		return true;
		 }

		 
    	  if (check || check2) {


    	  	
    	  	// IndexOf gives the first slot holding each value; highlightLostTiles then derives the
    	  	// before box from lostBoxAfter.
    	  	this.lostBoxBefore = System.Array.IndexOf(this.arrayToInt(this.numberArray), before);
    	  	this.lostBoxAfter = System.Array.IndexOf(this.arrayToInt(this.numberArray), nxt);

    	  	return true;
    		
    	 }else{

    	 	continue;

    	 }


    	}



    	return false;
}
/// <summary>
/// Converts numberArray's 34 slots to ints, with empty ones becoming 0, so System.Array.IndexOf can
/// search them by value.
/// </summary>
public virtual int[] arrayToInt(Array arr){
	
	int[] intArray = new int[34];
	
	int ii;
	for(ii=0; ii<34; ii++){
		
		intArray[ii] = Convert.ToInt32(this.numberArray[ii]);
		
		
	}
	
	return intArray;
}
/// <summary>
/// Fills in suggestions by straight-line interpolation, one gap at a time, recursing from each
/// filled box to the next. After startBox it counts empty slots in blank until a filled slot, box
/// 33 or initialPlaced false gives the stopper. Boxes startBox to stopper-1 get startNum + k ×
/// (endNum − startNum) / blank, rounded. Example: box 5 = 100, boxes 6 and 7 empty, box 8 = 160:
/// blank is 3 and the step is 20, so boxes 5, 6, 7 get 100, 120, 140, then the pass repeats from
/// box 8.
/// </summary>
public void setSuggestions(int startBox, int type){

	// No suggestions are computed while full suggestions are off, simple suggestions are on, or
	// initialSuggestions has not yet run.
	if(this.suggestions_enabled==false || this.initialSDone == false || this.simplesuggestions_enabled==true){
		return;
	}
		

	float difference;
	float total = 0;
	int blank = 1;
	int stopper;

	for (int o=startBox+1; o<34; o++) {

		if(this.numberArray[o]!=null || o == 33 || this.initialPlaced==false)
		{

			stopper = o;


			if(stopper - startBox == 0)
				return;

			int startNum = Convert.ToInt32( this.numberArray[startBox] );
			int endNum = Convert.ToInt32( this.numberArray[ stopper ] );
			
			// An empty box 1 counts as 1 and an empty box 33 as maxval, so the ends interpolate
			// toward those values.
			if(startBox == 1 && startNum == 0)
				startNum = 1;

					if(stopper == 33 && endNum == 0)
				endNum = maxval;


			float startNumF = startNum;
			float endNumF = endNum;
			int intDifference = endNum-startNum;

			// Equal end values leave nothing to spread and stop the whole pass, later gaps
			// included.
			if (intDifference == 0)
				return;


			difference = (endNumF-startNumF) / blank;

			
			total = startNumF;

			box_script boxScript = null;


			for(int i=startBox; i<stopper; i++){


			

				// Boxes 1 and 33 are pinned to 1 and maxval whatever the interpolation gives; the
				// start box keeps startNum and every later box adds one step.
				if(i==33)
					total = maxval;
				else if(i==1)
					total=1;
				else if (i!=startBox)
					total = total + difference;

				if(this.box[i]!=null)
				{
					boxScript =  (box_script) this.box[i].GetComponent(typeof(box_script));
					boxScript.setSuggestion("manual",(int)Mathf.Round(total));
				}
				
			}


			
			// Recursion continues from the stopper until box 33 is reached.
			if(stopper != 33)
				this.setSuggestions(stopper , 2 );


			break;
		}
		else
		{
			blank++;
		}

	}
	
}


/// <summary>
/// Seeds suggestions on both sides of box 17, which holds the starting number. Boxes 2 to 16 step
/// up from 1 by value17 / 16 as a float, rounded. Boxes 18 to 32 step up from value17 by (maxval −
/// value17) / 16 in integer division. Example with box 17 = 480 and maxval 1000: boxes 2 and 3 get
/// 31 and 61, box 18 gets 512 and box 32 gets 960. The outer loop runs once, and initialSDone is
/// set so setSuggestions may run afterwards.
/// </summary>
public void initialSuggestions(){

	if(this.suggestions_enabled==false){
		return;
	}

	float difference;
	float total = 0;
	int blank = 1;
	int stopper;

	int after = 17;
	int before=1;
	int startNum;
	int endNum;
	for (int o=before; o<17; o++) {

		stopper = 17;
		startNum = Convert.ToInt32(this.numberArray[17]);

		
		difference = (float)startNum/(stopper-1);


		box_script boxScript =null;

		string suggestionVariable = null;


		
		

		total = 1;


		for(int i=before+1; i<after; i++){
			
			suggestionVariable="box_"+i.ToString();

			

			// Boxes are found here by their "box_" names, not through the box array; a missing
			// object is skipped without advancing total.
			if(GameObject.Find(suggestionVariable) != null)
			{
				var boxObject = GameObject.Find(suggestionVariable);
				boxScript =  (box_script) boxObject.GetComponent(typeof(box_script));
				

					total = total + difference			;
					
					boxScript.setSuggestion("manual",(int)Mathf.Round(total));
					
				
			}
			
		}


		before = 17;
		after = 33;



		
		
		 startNum = Convert.ToInt32(this.numberArray[before]);
		endNum = Convert.ToInt32(this.numberArray[after]);
		
		difference = Mathf.Round( (maxval-startNum)/16 );
		total = startNum+difference;
		
		
		for(int i=before+1; i<after; i++){
			
			suggestionVariable="box_"+i.ToString();
			
			
			if(GameObject.Find(suggestionVariable) != null)
			{
				var boxObject = GameObject.Find(suggestionVariable);
				boxScript =  (box_script)  boxObject.GetComponent(typeof(box_script));
				
				
					boxScript.setSuggestion("manual",(int)total);
					
					
					
					total = total + difference			;
					
					
			
			}
			
		}



		
		if(after!=33)
			this.setSuggestions(after,2);

		break;

	}



	this.initialSDone = true;
	
}

/// <summary>
/// Ignores Escape for a short time after closeSettings stamped "last_exit". The stamps compare as
/// yyyyMMddHHmmss numbers, so within one minute a difference under 3 blocks, as with 120010 after
/// 120008. With no stamp, the default of 4 lets it through. Otherwise it plays a click and hands
/// over to the object named "exit".
/// </summary>
public void tryExit(){
	
	int sinceLastExit=4;
	if(PlayerPrefs.HasKey("last_exit")){
		
		 sinceLastExit = (int)(System.Convert.ToInt64(System.DateTime.Now.ToString("yyyyMMddHHmmss")) - System.Convert.ToInt64(PlayerPrefs.GetString("last_exit")));
			
		
	}
	
	
	if(sinceLastExit<3){

        return;
	}
    AudioController.GetComponent<audiocontroller>().playButtonClick();

    exit_button exit = (exit_button)GameObject.Find("exit").GetComponent(typeof(exit_button));
    exit.exit();
	
}


/// <summary>
/// Stamps "last_exit" first so that the held Escape that caused this call does not reach tryExit on
/// the next frames once in_game_settings is gone. It then switches back to the game scene and
/// destroys each object tagged "dialog" whose dialog_controller reports active.
/// </summary>
public void closeSettings(){


	    AudioController.GetComponent<audiocontroller>().playButtonClick();
	    
		PlayerPrefs.SetString("last_exit",System.DateTime.Now.ToString("yyyyMMddHHmmss"));
		
		
			game_scene.SetActive(true);
			settings_scene.SetActive(false);
			PlayerPrefs.DeleteKey("in_game_settings");
		
		GameObject[] dialogs;
		dialogs = GameObject.FindGameObjectsWithTag("dialog");
		
		int ii;
		for(ii=0; ii<dialogs.Length; ii++){
			
			if(((dialog_controller) dialogs[ii].GetComponent(typeof(dialog_controller)))==null){
				continue;
			}
			
			if( ((dialog_controller) dialogs[ii].GetComponent(typeof(dialog_controller))).active)
				Destroy(dialogs[ii]);

		}
	
}
/// <summary>
/// Inclusive at both ends: inBetween(100, 100, 120) is true.
/// </summary>
public bool inBetween(int x, int y, int z){
    
    if( y >= x && y <= z )
        return true;
    
    return false;
}
/// <summary>
/// Moves the zoom one box left or right by selecting that box, and stops at box 1 and box 33. Any
/// other direction leaves newBox at 0 and selects box[0].
/// </summary>
public void ChangeBigView(object direction){
    
    int newBox = 0;
    
    GameObject thisBox = null;
    box_script thisBoxScript = null;
    
    
    if(bigView<=1 && Equals(direction, "left"))
    {
        
        return;
    }
    
    if(bigView>=33 && Equals(direction, "right"))
    {
        
        
        return;
    }
    
    
    
    
    
    
    if(Equals(direction, "left"))
        newBox = bigView-1;
    if(Equals(direction, "right"))
        newBox = bigView+1;


   
    
    thisBox = box[ newBox ];
    
    thisBoxScript = (box_script) thisBox.GetComponent(typeof(box_script));
    
    
   
    
    thisBoxScript.select();
    
}

/// <summary>
/// Counts every non-null slot of numberArray, slot 0 included, passes the count to the score
/// display when there is one, and starts gameWin when it reaches 33.
/// </summary>
public void updateScore(){
	
	
	
	int x;
	object t;
	int real_score;
	
	real_score = 0;
	
	
	for(x = 0; x<34; x++)
	{
		t = numberArray[x];
		
		if(t!=null)
		real_score = real_score + 1;
		
	}
	
	score = real_score;
	
	
	if(scorecontainer!=null){
		var scorecontainer_script = (score_controller) scorecontainer.GetComponent(typeof(score_controller));
		
		scorecontainer_script.updateScore(score.ToString());
		
		
	}
	
	if(score == 33)
	{
		StartCoroutine(gameWin());
	}
	
}
/// <summary>
/// Shows the zoomed box with its two neighbours in the side panels. Which panels hold the previous
/// and next box depends on the box number, and the pairs change at boxes 3, 14, 20 and 31; box 10,
/// for instance, puts its predecessor in the bottom panel and its successor in the top one. An
/// empty neighbour shows its suggestion in blue, hidden while suggestions are off; a filled one
/// shows its value with outlines and is raised by tileText.
/// </summary>
public void centerZoom(int theBox){

	bigView = theBox;

	centerTile.transform.Find("big_pit").GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
    
    if( theBox<3){
        boxBefore = boxRight;
        boxAfter = boxLeft;
        
        BoxBeforeText = RightBoxText;
        BoxAfterText = LeftBoxText;
    }
    if( theBox==3) {
        boxBefore = boxRight;
        boxAfter = boxTop;
        
        BoxBeforeText = RightBoxText;
        BoxAfterText = TopBoxText;
    }
    if( theBox>3 && theBox<14) {
        boxBefore = boxBottom;
        boxAfter = boxTop;
        
        BoxBeforeText = BottomBoxText;
        BoxAfterText = TopBoxText;
    }
    if( theBox==14) {
        boxBefore = boxBottom;
        boxAfter = boxRight;
        
        BoxBeforeText = BottomBoxText;
        BoxAfterText = RightBoxText;
    }
    if(theBox>14 && theBox<20){
        boxBefore = boxLeft;
        boxAfter = boxRight;
        
        BoxBeforeText = LeftBoxText;
        BoxAfterText = RightBoxText;
    }
    if(theBox==20){
        boxBefore = boxLeft;
        boxAfter = boxBottom;
        
        BoxBeforeText = LeftBoxText;
        BoxAfterText = BottomBoxText;
    }
    if(theBox>20 && theBox<31){
        boxBefore = boxTop;
        boxAfter = boxBottom;
        
        BoxBeforeText = TopBoxText;
        BoxAfterText = BottomBoxText;
    }
    if(theBox==31){
        boxBefore = boxTop;
        boxAfter = boxLeft;
        
        BoxBeforeText = TopBoxText;
        BoxAfterText = LeftBoxText;
    }
    
    
    
    if(theBox>31){
        boxBefore = boxRight;
        boxAfter = boxLeft;
        
        BoxBeforeText = RightBoxText;
        BoxAfterText = LeftBoxText;
    }

    SpriteRenderer bigTileRender = null;

		GameObject boxBeforeValue = null;
		GameObject boxAfterValue = null;
		GameObject boxBeforeNumber = null;
		GameObject boxAfterNumber = null;

		// Neighbour slot numbers; box 1 skips the before panel and box 33 skips the after panel.
		int nbox = theBox-1;
		int nbox2 = theBox+1;


		// Null converts to 0, so this branch means the neighbour box is empty.
		if( Convert.ToInt32(this.numberArray[nbox]) == null || Convert.ToInt32(this.numberArray[nbox]) == 0){


			if(theBox!=1)
			{
				boxBeforeValue = BoxBeforeText.transform.Find("value").gameObject;


				boxBeforeValue.GetComponent<Text>().color = new Color32(50, 104, 174, 255);
				boxBeforeValue.GetComponent<Text>().color = new Color32(50, 104, 174, 255);


				boxBeforeValue.GetComponent<Text>().text = ((box_script)box[nbox].GetComponent(typeof(box_script))).boxSuggestion.ToString();

				boxBeforeNumber = BoxBeforeText.transform.Find("number").gameObject;
				boxBeforeNumber.GetComponent<Text>().color = new Color32(50, 104, 174, 255);
				boxBeforeNumber.GetComponent<Text>().text = nbox.ToString();
				
				if(suggestions_enabled == false)
					boxBeforeValue.SetActive(false);
				else
					boxBeforeValue.SetActive(true);

			}
			
		}else{

			if(theBox!=1)
			{				
				bigTileRender = (SpriteRenderer)boxBefore.transform.Find("big_tile").gameObject.GetComponent(typeof(SpriteRenderer));

				if(boxBefore.name == "LeftNumberContainer")
					bigTileRender.color = new Color32(255, 255, 255, 255);
				else if (boxBefore.name == "RightNumberContainer")
					bigTileRender.color = new Color32(255, 255, 255, 255);
				else
					bigTileRender.color = new Color32(255, 255, 255, 255);


				boxBeforeValue = BoxBeforeText.transform.Find("value").gameObject;

				boxBeforeValue.GetComponent<Text>().text = this.numberArray[nbox].ToString();			
				BoxBeforeText.transform.Find("value_outline").gameObject.GetComponent<Text>().text = this.numberArray[nbox].ToString();

				
				boxBeforeValue.GetComponent<Text>().color = new Color32(255, 255, 255, 255);

								
				BoxBeforeText.transform.Find("value_outline").gameObject.GetComponent<Text>().color = new Color32(165, 49, 0, 255);
				BoxBeforeText.transform.Find("number_outline").gameObject.GetComponent<Text>().color = new Color32(254, 223, 0, 255);

				
				
				boxBeforeNumber = BoxBeforeText.transform.Find("number").gameObject;
				boxBeforeNumber.GetComponent<Text>().color = new Color32(164, 49, 0, 255);
				boxBeforeNumber.GetComponent<Text>().text = nbox.ToString();
				BoxBeforeText.transform.Find("number_outline").gameObject.GetComponent<Text>().text = nbox.ToString();


				
				tileText(BoxBeforeText);
			}			


		}
		
		if(theBox!=33)
			if(Convert.ToInt32(this.numberArray[nbox2]) == null || (theBox!=33 && Convert.ToInt32(this.numberArray[nbox2]) == 0)){






				boxAfterValue = BoxAfterText.transform.Find("value").gameObject;
				boxAfterNumber = BoxAfterText.transform.Find("number").gameObject;


				boxAfterValue.GetComponent<Text>().color = new Color32(50, 104, 174, 255);
				boxAfterNumber.GetComponent<Text>().color = new Color32(50, 104, 174, 255);


				
				if(suggestions_enabled == false)
					boxAfterValue.SetActive(false);
				else
					boxAfterValue.SetActive(true);
				
				boxAfterValue.GetComponent<Text>().text = ((box_script) box[nbox2].GetComponent(typeof(box_script))).boxSuggestion.ToString();				
				boxAfterNumber.GetComponent<Text>().text = nbox2.ToString();
			
				
			}else{

				
				if(theBox!=33)
				{				
					bigTileRender = (SpriteRenderer)boxAfter.transform.Find("big_tile").gameObject.GetComponent(typeof(SpriteRenderer));
					if(boxAfter.name == "LeftNumberContainer")
						bigTileRender.color = new Color32(255, 255, 255, 255);
					else if (boxAfter.name == "RightNumberContainer")
						bigTileRender.color = new Color32(255, 255, 255, 255);
					else
						bigTileRender.color = new Color32(255, 255, 255, 255);					
					
					boxAfterValue = BoxAfterText.transform.Find("value").gameObject;
					
					boxAfterValue.GetComponent<Text>().text = this.numberArray[nbox2].ToString();
					BoxAfterText.transform.Find("value_outline").gameObject.GetComponent<Text>().text = this.numberArray[nbox2].ToString();
					
								
					boxAfterValue.GetComponent<Text>().color = new Color32(255, 255, 255, 255);

					
					boxAfterValue.SetActive( true );
					
					
					boxAfterNumber = BoxAfterText.transform.Find("number").gameObject;
					
					boxAfterNumber.GetComponent<Text>().color = new Color32(164, 49, 0, 255);									
					boxAfterNumber.GetComponent<Text>().text = nbox2.ToString();
					
					BoxAfterText.transform.Find("number_outline").gameObject.GetComponent<Text>().text = nbox2.ToString();
					
 					BoxAfterText.transform.Find("value_outline").gameObject.GetComponent<Text>().color = new Color32(165, 49, 0, 255);
					BoxAfterText.transform.Find("number_outline").gameObject.GetComponent<Text>().color = new Color32(254, 223, 0, 255);
					
					tileText(BoxAfterText);
				}	
			}
			
			
			// The panels are switched on last, and only on a side where a neighbour exists.
			if(theBox>1)
				boxBefore.SetActive(true);
			if(theBox<33)
				boxAfter.SetActive(true);
			
			
			
		}
		


		
		/// <summary>
		/// Hides all four zoom panels and every object tagged "centersquare", fades their text
		/// through resetZoomText and makes the big pit transparent.
		/// </summary>
		public void centerRelease(object boxRelease){
			


			resetZoomText();
			
			boxBottom.SetActive(false);
			boxTop.SetActive(false);
			boxLeft.SetActive(false);
			boxRight.SetActive(false);
			
			centerTile.transform.Find("big_pit").GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);

			
			GameObject[] objects;
			objects = GameObject.FindGameObjectsWithTag("centersquare");
			
			
			foreach(GameObject element in objects)
			{
				element.SetActive(false);
			}
			
		}
		
		/// <summary>
		/// Compares with Equals on boxed values, so an int 0 matches only an int 0, not a string
		/// "0" or null. It counts with the shared field i.
		/// </summary>
		public bool IsInArray(int element, Array arr){
			
			
			for ( i=0; i < arr.length; i++ ) 
			{
				if( element.Equals(arr[ i ]) ) 
					return true;		
			}	
			
			return false;
		}
		
		/// <summary>
		/// Raises the panel by 0.2 units; resetZoomText later puts it back at a fixed height.
		/// </summary>
		public void tileText(GameObject box){
			
			float yposition = box.transform.localPosition.y + .2f;
			Vector3 tempPos = box.transform.localPosition;
			tempPos.y = yposition;
			box.transform.localPosition = tempPos				;
			
			
			
		}
		
		/// <summary>
		/// Fades the four text panels and the four side tiles to alpha 0 and moves the text panels
		/// back to fixed heights: top 0.88, bottom −2.01, left and right −0.63. The panels are
		/// found by name with GameObject.Find, so they must be active.
		/// </summary>
		public void resetZoomText(){
			
			Array objArray = new Array();
			
			objArray[0] = "TopBoxText";
			objArray[1] = "BottomBoxText";
			objArray[2] = "LeftBoxText";
			objArray[3] = "RightBoxText";
			
			
			foreach(string panelName in objArray) 
			{
				GameObject theBox;
				theBox = GameObject.Find(panelName);
				
				theBox.transform.Find("value").gameObject.GetComponent<Text>().color = new Color32(50,104,174,0);
				theBox.transform.Find("number").gameObject.GetComponent<Text>().color = new Color32(50,104,174,0);
				
				theBox.transform.Find("value_outline").gameObject.GetComponent<Text>().color = new Color32(165, 49, 0, 0);
				theBox.transform.Find("number_outline").gameObject.GetComponent<Text>().color = new Color32(254, 223, 0, 0);
			}
			
			
			boxLeft.transform.Find("big_tile").gameObject.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
			boxRight.transform.Find("big_tile").gameObject.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
			boxTop.transform.Find("big_tile").gameObject.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
			boxBottom.transform.Find("big_tile").gameObject.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 0);
			
			
			
			
			Vector3 tempPos;

			float originalYval = .88f;
			float yposition = originalYval;
			tempPos = GameObject.Find("TopBoxText").transform.localPosition;
			tempPos.y = yposition;
			GameObject.Find("TopBoxText").transform.localPosition = tempPos				;
			
			originalYval = -2.11f+.1f;
			yposition = originalYval;
			tempPos = GameObject.Find("BottomBoxText").transform.localPosition;
			tempPos.y = yposition;
			GameObject.Find("BottomBoxText").transform.localPosition = tempPos				;
			
			originalYval = -.53f+-.1f;
			yposition = originalYval;
			tempPos = GameObject.Find("LeftBoxText").transform.localPosition;
			tempPos.y = yposition;
			GameObject.Find("LeftBoxText").transform.localPosition = tempPos				;

			yposition = originalYval;
			tempPos = GameObject.Find("RightBoxText").transform.localPosition;
			tempPos.y = yposition;
			GameObject.Find("RightBoxText").transform.localPosition = tempPos				;
			
		}
		
		/// <summary>
		/// Sends the current board to the server as a drop. A transport error goes to the main menu
		/// and the reply "L" ends the game; any other reply changes nothing.
		/// </summary>
		public virtual IEnumerator updateOnlineGameState (){
			
			
			WWWForm form = new WWWForm();
			string dropString = numberArray.join(",");
			form.AddField("action","drop");
			form.AddField( "box", lastBox );
			form.AddField( "user_key", PlayerPrefs.GetString("user_key") );
			form.AddField( "game_id", PlayerPrefs.GetString("game_id") );
			form.AddField( "drop_string", dropString );
			string generator_url = base_url+"actions/game.php";
			
			
			
			WWW download = new WWW( generator_url, form );
			yield return download;
			
			
			if(!string.IsNullOrEmpty(download.error)) {
				print( "Error getting random number: "+download.error );
				SceneManager.LoadScene("main_menu");
				yield break;
			}else if(download.text=="L"){
				
				StartCoroutine(gameOver());
				yield break;
				
			}
			
			
			
		}

		/// <summary>
		/// Case-insensitive: "True" and "TRUE" give true, while an empty string or any other text
		/// gives false.
		/// </summary>
		public virtual bool toBool(string val){

			if(val.ToLower()=="true")
				return true;

			return false;
		}
		
		/// <summary>
		/// Opens a confirmation dialog: the first button closes it and the second loads the main
		/// menu. exit_prompt is cleared before this method returns, because the buttons act later
		/// through their listeners.
		/// </summary>
		public void quitGame(){
			
            exit_prompt = true;
            
            
            object question = null;
            string cancelLabel = null;
            
            question = "Are you sure you want to end this game?";
            cancelLabel = "Cancel";
            
            
            newDialog = Instantiate( dialog ,new Vector2(0,0),Quaternion.identity);
            var dialogC = (dialog_controller) newDialog.GetComponent(typeof(dialog_controller));
            dialogC.setContext("Return to Main Menu",question,cancelLabel,"Okay");
            
            
            
            Button b1 = (Button)dialogC.button_1.GetComponent(typeof(Button));
            b1.onClick.AddListener(() => { StartCoroutine(dialogC.closeDialog()); });
            
            Button b2 = (Button)dialogC.button_2.GetComponent(typeof(Button));
            b2.onClick.AddListener(() => SceneManager.LoadScene("main_menu"));
            
            dialogC.activateDialog();
            
            
            exit_prompt = false;
			
		}

		/// <summary>
		/// Expects "numbers" as a JSON string of 34 entries and "at_random" as the number that was
		/// waiting. Non-empty entries are copied as strings. The waiting number goes through
		/// setCurrentNumber, where 0 means none and a losing number ends the game. The resume keys
		/// are deleted last, so the next Start begins a new game.
		/// </summary>
		public virtual void restoreGame(json gameData){
			
			
		json numbers = json.fromString(gameData.getString("numbers"));
	  
	    	 for ( i = 0; i<34; i++) {
	    	 
	    	 	if(numbers.getString(i)!=string.Empty)
	    	 	numberArray[i] = numbers.getString(i);
				
	    	 }
			this.setCurrentNumber( System.Convert.ToInt32(gameData.getString("at_random")), null );
	    	if(Convert.ToInt32(gameData.getString("at_random")) != 0 || Convert.ToInt32(gameData.getString("at_random")) != null){
		
				StartCoroutine(highlight());
		

	    	}
			refresh();


	    	PlayerPrefs.DeleteKey("resume");
            PlayerPrefs.DeleteKey("resume_game_data");
            PlayerPrefs.DeleteKey("resume_game_id");
		
		}


		/// <summary>
		/// Re-syncs everything from the stored settings and numberArray. It releases the zoom,
		/// highlights or de-highlights, zooms onto lastBox while canGenerate is set (except boxes 0
		/// and 17), copies each positive value into its box script, updates the score and
		/// re-applies the suggestion setting. refreshing stays true throughout, which lets
		/// highlight skip its one-second wait.
		/// </summary>
		public virtual void refresh(){
			

			refreshing = true;
			
			suggestions_enabled = toBool( PlayerPrefs.GetString("suggestions_on") );
			highlighting_enabled = toBool( PlayerPrefs.GetString("highlighting_on") );
			simplesuggestions_enabled = toBool( PlayerPrefs.GetString("simplesuggestions_on") );
			sound_enabled = toBool ( PlayerPrefs.GetString("sound") );
			
			centerRelease(0);
			
			
			if(highlighting_enabled == false || firstBox){
				
				StartCoroutine (deHighlight ());
				
			}else{
				
				StartCoroutine (highlight ());
				
				
				
			}
			
			if(canGenerate && lastBox!=0 && lastBox!=17){
				
				centerZoom(lastBox);
			}
			
			if(registered){
				
				box_script boxScripty = null;
                
                
				for( i=0; i<34; i++) {

					// Only positive values are pushed. Each such box is selected unless the
					// in-game settings are open and no number is waiting; in that case the
					// highlight is redrawn instead.
					if( !Equals(numberArray[i], string.Empty) && Convert.ToInt32(numberArray[i]) > 0) {
						
						
						boxScripty = (box_script) this.box[i].GetComponent(typeof(box_script));
						boxScripty.boxVal = Convert.ToInt32(numberArray[i]);
						boxScripty.updateBoxValues();
						
                        if ( !PlayerPrefs.HasKey("in_game_settings") || currentNumber != 0)
                           boxScripty.select();
                        else
                            StartCoroutine(highlight());

                  }
					
				}
			}
			
			
			updateScore  ();
			
			
			toggleSuggestions();
			prefillInitial = false;	
			refreshing = false;
			
		}
		/// <summary>
		/// Marks in green the empty boxes where currentNumber could go. It skips if already
		/// highlighted or during the initial prefill, waits while the new-number button is held
		/// and, outside refresh, one more second. It then plays the highlight sound and advances
		/// tutorial step 2 to 3, unless a deselect is in progress, which it clears instead. No
		/// boxes are coloured while highlighting is off, before registration, or while canGenerate
		/// is set.
		/// </summary>
		public virtual IEnumerator highlight (){
			

			
			if(this.is_highlighted){
				yield break;
			}
			
			
			if(this.prefillInitial){
				
				yield break;
			}
			

            if(new_number_button!=null){
                while(((new_number)new_number_button.GetComponent(typeof(new_number))).isPressed==true)
                {
                    yield return null;
                }
            }
			
			
			
			if(refreshing==false)
				yield return new WaitForSeconds(1);
						
						
						
						
						if(deselecting != true)
						{
							if(this.is_highlighted==false ){
								
								audiocontroller AudioObjC = (audiocontroller) AudioController.GetComponent(typeof(audiocontroller));
								
								AudioObjC.playHighlightSound();
								
                                

								if(PlayerPrefs.GetString("tutorial")=="2" ){
									
								StartCoroutine(this.tutorialStepThree());
									
								}
							}
						}else{
							
							deselecting = false;
						}

						if(highlighting_enabled==false || registered==false || canGenerate){
							
							yield break;
						}
						
						
						int highest = this.getHighlightBoundary("high");
						int lowest = this.getHighlightBoundary("low");
						
						
						
						GameObject cbox = null;
						box_script cBoxScript = null;
						
						
						for(int i = 1;i<34;i++)
						{
							cbox = box[i]; cBoxScript = (box_script) cbox.GetComponent(typeof(box_script));
							int cboxVal = Convert.ToInt32(this.numberArray[i]);
							
							// Green goes on empty boxes from lowest to highest inclusive. Empty
							// boxes outside that range lose their green, and filled boxes lose
							// both green and red.
							if(cboxVal==0 && i > lowest-1 && i < highest+1)
							{
								cBoxScript.highlight_red.color = new Color32(255, 255, 255, 0);
								
								
								cBoxScript.highlight_green.color = new Color32(255, 255, 255, 255);
							}else{
								
								if(cboxVal == 0)
									if(i<=lowest-1 || i>=highest+1)
								{
									cBoxScript.highlight_green.color = new Color32(255, 255, 255, 0);
									continue;
								}
								
								cBoxScript.highlight_green.color = new Color32(255, 255, 255, 0);
								
								cBoxScript.highlight_red.color = new Color32(255, 255, 255, 0);
								
								
							}
						}
						
						
						// Stays set until deHighlight runs, so later calls return at once.
						this.is_highlighted = true;

							yield break;
						}

						/// <summary>
						/// Has no yield, so its work happens when it is called, before
						/// StartCoroutine receives the empty enumerator. It clears green on every
						/// existing box and resets is_highlighted so the next highlight draws
						/// again; red highlights are left as they are.
						/// </summary>
						public virtual IEnumerator deHighlight (){
							this.is_highlighted = false;
							
							
							
							GameObject dhBox = null;
							box_script dhBoxScript = null;
							
							
							
							

				    for (int i=1; i<34; i++) {
						
						dhBox = this.box[i];
						
						if(dhBox != null)
							dhBoxScript = (box_script)dhBox.GetComponent(typeof(box_script));
						else
							continue;
						
					
						
						      
				    	dhBoxScript.highlight_green.color = new Color32(255, 255, 255, 0);


		             
				    }
					
							return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
							
							
						}
						
						/// <summary>
						/// Returns the edges of the range where currentNumber fits. "high" scans
						/// downward and keeps the last match, giving one below the lowest box whose
						/// value exceeds currentNumber. "low" scans upward, giving one above the
						/// highest box whose value is below it. With currentNumber 300 and boxes 10
						/// = 250, 20 = 400, 25 = 600, high gives 19 and low gives 11. The defaults
						/// are 33 and 1, and any other type returns 0.
						/// </summary>
						public virtual int getHighlightBoundary(object type){
							
							int highestBox = 33;
							int lowestBox = 1;
							
							
							if(Equals(type, "high"))
								
							{	
								
								for ( i=33; i>0; i--) {	
									
									if( (!Equals(numberArray[i], string.Empty)) && (numberArray[i]!=null) && Convert.ToInt32(numberArray[i]) > currentNumber && (!Equals(numberArray[i-1], string.Empty)) == true) { 
										
										highestBox = i-1;
										
									}
									
								}
								
								
								return highestBox;
								
							}else if(Equals(type, "low")) 	
							{
								
								for ( i=0; i<34; i++) {	
									
									
									
									if( (!Equals(numberArray[i], string.Empty)) && (numberArray[i]!=null) && Convert.ToInt32(numberArray[i]) < currentNumber && (!Equals(numberArray[i-1], string.Empty)) == true) { 
										
										lowestBox = i+1;
									}
								}
								
								return lowestBox;
							}
							
							return 0;
						}
						
						
						
						/// <summary>
						/// Entry point used by Start; it only forwards to tutorialStepOne.
						/// </summary>
						public virtual void tutorialStepOneA(){

							
							tutorialStepOne();
							
							
						}
						/// <summary>
						/// Turns suggestions off, then starts the tutorial at step "1" with the
						/// first hint (the fun variant when "play_for_fun" is stored) and the start
						/// halo. If the key already exists it stops after the suggestion change,
						/// which is why Start deletes the key first.
						/// </summary>
						public virtual void tutorialStepOne(){
							
							suggestions_enabled = false;
							toggleSuggestions();
							
							if(PlayerPrefs.HasKey("tutorial"))
								return;
								
							PlayerPrefs.SetString("tutorial","1");
							
							if(!PlayerPrefs.HasKey("play_for_fun"))
                                step_1.SetActive(true);
							else
                                step_1_fun.SetActive(true);

							this.start_halo.SetActive(true);
						}
						/// <summary>
						/// Moves from "1" to "2": hides the first hints, waits 2.5 s and shows step
						/// 2. It stops if the tutorial is at another step or its overlay is gone.
						/// </summary>
						public virtual IEnumerator tutorialStepTwo  (){

							if(PlayerPrefs.GetString("tutorial")!="1")
								yield break;

							if(tutorial==null) 
								yield break;

							step_1A.SetActive(false);

							step_1.SetActive(false);
                            step_1_fun.SetActive(false);

                            yield return new WaitForSeconds (2.5f);

							PlayerPrefs.SetString("tutorial","2");

							step_2.SetActive(true);
							
						}
						/// <summary>
						/// Accepts steps "1", "2" or "4" and moves to "3"; highlight calls it at
						/// step 2, and tutorialStepFour calls it after its five seconds. It waits
						/// for the new-number button to be released, and pauses half a second
						/// unless coming from step 4.
						/// </summary>
						public virtual IEnumerator tutorialStepThree  (){
							
							
							if(tutorial == null){
								yield break;
							}
							
							if(PlayerPrefs.GetString("tutorial")!="1" && PlayerPrefs.GetString("tutorial")!="2" && PlayerPrefs.GetString("tutorial")!="4")
								yield break;
							
							
							step_1.SetActive(false);
							step_1A.SetActive(false);
                            step_1_fun.SetActive(false);

                            while(((new_number)new_number_button.GetComponent(typeof(new_number))).isPressed==true)
                            {
                                yield return null;
                            }
							
							step_2.SetActive(false);
							step_4.SetActive(false);

							
							if(PlayerPrefs.GetString("tutorial")!="4")
							yield return new WaitForSeconds(.5f);
							
							PlayerPrefs.SetString("tutorial","3");
							
							step_3.SetActive(true);
							
							
						}
						
						
						/// <summary>
						/// From "3", shows step 4 for five seconds, then starts tutorialStepThree
						/// and hides step 4.
						/// </summary>
						public virtual IEnumerator tutorialStepFour  (){
							
							if(PlayerPrefs.GetString("tutorial")!="3")
								yield break;
							
							step_3.SetActive(false);
							
							PlayerPrefs.SetString("tutorial","4");
							
							step_4.SetActive(true);
							
							yield return new WaitForSeconds(5);
							
							
							
							StartCoroutine(tutorialStepThree());
							
							step_4.SetActive(false);
							yield break;
							
							
							
						}
					
					/// <summary>
					/// Has no step check: it always sets "5", hides the earlier hints, redraws the
					/// highlight and shows step 5 half a second later.
					/// </summary>
					public virtual IEnumerator tutorialStepFive  (){
						
						
						step_3.SetActive(false);
						step_4.SetActive(false);
						step_2.SetActive(false);
						step_1.SetActive(false);
                        step_1_fun.SetActive(false);

						PlayerPrefs.SetString("tutorial","5");
						
						
						StartCoroutine(highlight());
						
						
						
						yield return new WaitForSeconds(.5f);
						step_5.SetActive(true);
						
					}
					
					/// <summary>
					/// From "5", after 2 s and only if the game is still running, shows step 6 and
					/// switches full suggestions on. It writes the setting to PlayerPrefs and sets
					/// initialSDone so setSuggestions can run. toggleSuggestions then applies the
					/// setting, since "6" is past the steps where it forces suggestions off.
					/// </summary>
					public virtual IEnumerator tutorialStepSix  (){
						if(PlayerPrefs.GetString("tutorial")!="5")
							yield break;
						
						
						PlayerPrefs.SetString("tutorial","6");
						
						
						step_3.SetActive(false);
						step_4.SetActive(false);
						step_2.SetActive(false);
						step_1.SetActive(false);
                        step_1_fun.SetActive(false);

                        step_5.SetActive(false);
						
						yield return new WaitForSeconds(2);

						if(!gameIsOver){

							step_6.SetActive(true);
							
							initialSDone = true;
							
							PlayerPrefs.SetString("suggestions_on","true");

							PlayerPrefs.SetString("simplesuggestions_on","false");


							simplesuggestions_enabled = false;
							
							suggestions_enabled = true;

							toggleSuggestions();
							
							
						}
						
					}
					
					/// <summary>
					/// From "6" to "7": hides the earlier hints and half a second later shows the
					/// regular or fun variant of step 7.
					/// </summary>
					public virtual IEnumerator tutorialStepSeven  (){
						
						if(PlayerPrefs.GetString("tutorial")!="6")
							yield break;
						
						PlayerPrefs.SetString("tutorial","7");
						
						step_3.SetActive(false);
						step_4.SetActive(false);
						step_2.SetActive(false);
						step_1.SetActive(false);
						step_5.SetActive(false);
						step_6.SetActive(false);
						
						
						
						yield return new WaitForSeconds(.5f);
						
						
						if(!PlayerPrefs.HasKey("play_for_fun"))
							step_7.SetActive(true);
						else
							step_7_fun.SetActive(true);
						
					}
					
					/// <summary>
					/// From "7" to "8". In fun mode, step 8's panel is skipped and tutorialStepNine
					/// starts directly; its check passes because the key has just become "8".
					/// </summary>
					public virtual IEnumerator tutorialStepEight  (){
						
						if(PlayerPrefs.GetString("tutorial")!="7")
							yield break;
						
						PlayerPrefs.SetString("tutorial","8");
						
						step_3.SetActive(false);
						step_4.SetActive(false);
						step_2.SetActive(false);
						step_1.SetActive(false);
						step_5.SetActive(false);
						step_6.SetActive(false);
                        step_7.SetActive(false);
                        step_1_fun.SetActive(false);
                        step_7_fun.SetActive(false);
                        yield return new WaitForSeconds(.5f);

						if(!PlayerPrefs.HasKey("play_for_fun"))
							step_8.SetActive(true);
						else
							StartCoroutine(tutorialStepNine());
					}
					
					/// <summary>
					/// From "8" to "9": clears every earlier panel and shows step 9 after half a
					/// second.
					/// </summary>
					public virtual IEnumerator tutorialStepNine  (){
						
						if(PlayerPrefs.GetString("tutorial")!="8")
							yield break;
						
						PlayerPrefs.SetString("tutorial","9");
						
						step_3.SetActive(false);
						step_4.SetActive(false);
						step_2.SetActive(false);
						step_1.SetActive(false);
						step_5.SetActive(false);
						step_6.SetActive(false);
                        step_7.SetActive(false);
                        step_8.SetActive(false);
                        step_1_fun.SetActive(false);
                        step_7_fun.SetActive(false);
                        yield return new WaitForSeconds(.5f);
						
						
						step_9.SetActive(true);		
						
					}
					
					
					
					/// <summary>
					/// Final step, from "9" to "10", the value Start treats as a finished tutorial.
					/// </summary>
					public virtual IEnumerator tutorialStepTen  (){
						
						
						if(PlayerPrefs.GetString("tutorial")!="9")
							yield break;
					
					PlayerPrefs.SetString("tutorial","10");
					
					step_3.SetActive(false);
					step_4.SetActive(false);
					step_2.SetActive(false);
					step_1.SetActive(false);
					step_5.SetActive(false);
					step_6.SetActive(false);
                    step_7.SetActive(false);
                    step_8.SetActive(false);
                    step_9.SetActive(false);
                    step_1_fun.SetActive(false);
                    step_7_fun.SetActive(false);
                    yield return new WaitForSeconds(.5f);
					
					
					
					step_10.SetActive(true);
					
				}
				
                /// <summary>
                /// Runs every 5 s from Start, unloading unreferenced assets and forcing a garbage
                /// collection.
                /// </summary>
                public virtual void cleanUp(){
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
				}



				/// <summary>
				/// Fetches this user's bonus settings and sets the jackpot label. Old bonus keys
				/// are cleared first, so a failed request leaves bonus mode off and the label
				/// unchanged. An empty reply shows the cached jackpot, and "x" wipes all
				/// preferences and returns to the main menu. Any other reply is stored and parsed
				/// as JSON: a "multiplier" other than "0" shows the bonus jackpot and tag,
				/// otherwise "original_jackpot" is shown and cached.
				/// </summary>
				public virtual IEnumerator getBonusJackpotSettings(){
					
					Text jpot = (Text) jackpot.GetComponent(typeof(Text));
					
					PlayerPrefs.DeleteKey("bonus_jackpot_settings");
					PlayerPrefs.DeleteKey("bonus_enabled");
					
					// This local base_url, read fresh from the "server" preference, hides the
					// field of the same name.
					string base_url = PlayerPrefs.GetString("server");
					WWWForm form = new WWWForm();
					form.AddField( "action", "bonus" );
                    form.AddField("userkey", PlayerPrefs.GetString("user_key"));
                    Debug.Log("X");
					string generator_url = base_url+"actions/user.php";		
					WWW download = new WWW( generator_url, form );
					yield return download;
                    if (!string.IsNullOrEmpty(download.error)){
                        yield break;
                    }
                    
                    if (download.text == "")
                    {
                        jpot.text = PlayerPrefs.GetString("jackpot");

                    }else if(download.text=="x"){
                        
                        PlayerPrefs.DeleteAll();
                        SceneManager.LoadScene("main_menu");
                    }else{
                        
                        

						PlayerPrefs.SetString("bonus_jackpot_settings",download.text);
						
						json bonus_info = null;
						bonus_info = json.fromString(PlayerPrefs.GetString("bonus_jackpot_settings"));
						
						
						if(bonus_info.getString("multiplier") != "0"){

							PlayerPrefs.SetString("jackpot",bonus_info.getString("jackpot"));
							PlayerPrefs.SetString("bonus_enabled","true");
							jpot.text = PlayerPrefs.GetString("jackpot");
							bonus_tag.SetActive(true);
							
						}else{
							
							Debug.Log("ORIGINAL JACKPOT LISTED AS "+bonus_info.getString("original_jackpot"));
							jpot.text = bonus_info.getString("original_jackpot");
							PlayerPrefs.SetString("jackpot",bonus_info.getString("original_jackpot"));

						}
					}
					yield break;
				}
				
				
				
				
				
				/// <summary>
				/// Loads the plain jackpot amount into the label and caches it in "jackpot"; a
				/// request error shows "Unavailable." instead.
				/// </summary>
				public virtual IEnumerator retrieveJackpot(){
					
					
					Text jpot = (Text) jackpot.GetComponent(typeof(Text));
					
					// A fun-only build (a play_for_fun marker in the scene) fetches no jackpot.
					if(FindObjectsOfType(typeof(play_for_fun)).Length>0){
						
						yield break;
					}


					// Only an explicit "false" for play_to_win skips the request here; a missing
					// key reads as "" and lets it run.
					if(PlayerPrefs.GetString("play_to_win")=="false"){
						
						yield break;
					}
					string base_url = PlayerPrefs.GetString("server");
					WWWForm form = new WWWForm();
					form.AddField( "action", "jackpot" );
					string generator_url = base_url+"actions/global.php";		
					WWW download = new WWW( generator_url, form );
					yield return download;
					
					if(!string.IsNullOrEmpty(download.error)){
						jpot.text = "Unavailable.";
						yield break;
					}
					
					Debug.LogWarning("JACKPOT RETURNED AS "+download.text);
					
					PlayerPrefs.SetString("jackpot",download.text);
					jpot.text = download.text;
					
					yield break;
				}
				
			}
