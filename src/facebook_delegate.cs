/*
 * Drives a Facebook-based sign-in against the server address saved under the "server" pref,
 * posting to actions/user.php. Start sends the stored Facebook token and uid. A "signup" reply
 * reveals the username input, while a "login" reply goes through facebookLogin to getUserInfo.
 * facebookSignup posts the chosen username, and on a login reply it also ends in getUserInfo,
 * which saves user_key and username in PlayerPrefs and returns to main_menu. Network errors in
 * Start or facebookSignup wait three seconds, then go back to main_menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class facebook_delegate : MonoBehaviour
{
	public GameObject connect_button;
	public GameObject desired_username;

	public IEnumerator Start ()
	{
		// Hidden until the server's reply is known; only a "signup" result shows it again.
		desired_username.SetActive(false);

		//find the server
		string base_url = PlayerPrefs.GetString("server");
	
		//set up form
		WWWForm form = new WWWForm();
		form.AddField("action","fblogin");
		form.AddField("facebook_token",PlayerPrefs.GetString("facebook_token"));
		form.AddField("facebook_uid",PlayerPrefs.GetString("facebook_uid"));
		string url = base_url + "actions/user.php";

		//post our WWW request
		WWW download = new WWW(url, form);
		yield return download;
		if (!string.IsNullOrEmpty(download.error)) {
			print( "Error downloading: " + download.error );
			yield return new WaitForSeconds(3);
			SceneManager.LoadScene ("main_menu");
			yield break;
		} 	//end if
		json result = json.fromString(download.text);
		// A reply other than "signup" or "login" changes neither object, so the connect button
		// stays as it was.
		if(result.getString("result") == "signup"){
			connect_button.SetActive(false);
			desired_username.SetActive(true);
		}
		if(result.getString("result") == "login"){
			connect_button.SetActive(false);
			desired_username.SetActive(false);
			facebookLogin(result.getString("user_key"));
		}

	} //end Start

	public GameObject usernameText;
	private string username;
	public IEnumerator facebookSignup() {

		//get the username
		username = usernameText.GetComponent<Text>().text;
		
		string base_url = PlayerPrefs.GetString("server");
		
		WWWForm form = new WWWForm();
		form.AddField("action","fbsignup");
		form.AddField("facebook_token",PlayerPrefs.GetString("facebook_token"));
		form.AddField("facebook_uid",PlayerPrefs.GetString("facebook_uid"));
		form.AddField("username",username);
		string newgame_url = base_url + "actions/user.php";
		
		WWW download = new WWW(newgame_url, form);
		yield return download;
		if (!string.IsNullOrEmpty(download.error)) {
			print( "Error downloading: " + download.error );
			yield return new WaitForSeconds(3);
			SceneManager.LoadScene ("main_menu");
			yield break;
		} 	//end if
		
		// The Facebook credentials are removed from PlayerPrefs before the reply is parsed, so any
		// reply other than "fail" uses them up even when it is not a login.
		if(download.text != "fail"){
			PlayerPrefs.DeleteKey("facebook_token");
			PlayerPrefs.DeleteKey("facebook_uid");
			json result = json.fromString(download.text);
			if(result.getString("result") == "login")
				StartCoroutine(getUserInfo(result.getString("user_key")));
		}
		
	} //end facebookSignup


	public IEnumerator getUserInfo(string userKey) {

		//find the server
		string base_url = PlayerPrefs.GetString("server");
		
		
		//create a login url
		string login_url = base_url + "actions/user.php";
		
		//set up form
		WWWForm form = new WWWForm();
		form.AddField("action","userinfo");
		form.AddField ("userkey",userKey);
		
		//make our request
		WWW download = new WWW( login_url, form);
		yield return download;
		
		//if error print the error
		if (!string.IsNullOrEmpty(download.error)) {
			print( "Error downloading: " + download.error );
			yield break;
		} //end if
		
		//if we have a result, load the username
		string username = download.text;
		
		// This marker means the server does not know the key; every saved pref, including the
		// server address, is erased.
		if(username == "--NO--USER--"){
			PlayerPrefs.DeleteAll();
			SceneManager.LoadScene ("main_menu");

			yield break;
		}
		
		//save them in play prefs
		PlayerPrefs.SetString("user_key",userKey);
		PlayerPrefs.SetString("username",username);
		
		SceneManager.LoadScene ("main_menu");
	} //end getUserInfo


	public void facebookLogin (string userKey)
	{
		StartCoroutine(getUserInfo(userKey));
	}

} //end class
