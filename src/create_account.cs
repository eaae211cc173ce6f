/*
 * Drives the sign-up screen. A click on the object named create_account reads the four input
 * fields, checks minimum lengths, and posts a signup form to the server URL stored in PlayerPrefs
 * under server. A reply of exactly 32 characters is taken as the user key. The key is saved and
 * then exchanged through a second userinfo request for the username before the main menu loads.
 * Every failure, local or remote, goes through signupError, which spawns a dialog prefab with Help
 * and OK buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class create_account : MonoBehaviour
{
	public GameObject signupfields;
	public GameObject usernameText;
	public GameObject emailText;
	public GameObject passwordText;
	public GameObject passwordConfirmText;
	public GameObject successMessage;
	public GameObject no_internet;
	public GameObject invalid_credentials;
	private string username;
	private string password;
	private string passwordConfirm;
	private string email;
	public GameObject dialog;
	public GameObject newDialog;

	public virtual void Start ()
	{
	}

	public virtual void OnMouseDown ()
	{
		// The same component sits on several buttons, and the object's name picks the action.
		if (gameObject.transform.name == "create_account")signup();
		if (gameObject.transform.name == "back_to_main") SceneManager.LoadScene("main_menu");
		
	}

	public virtual void signupError (object err)
	{
		newDialog = Instantiate(dialog, new Vector2(0,0), Quaternion.identity);
		dialog_controller dialogController = ((dialog_controller)newDialog.GetComponent(typeof(dialog_controller)));
		dialogController.setContext("Error", err, "Help", "OK");
		Button button2Script = ((Button)dialogController.button_2.GetComponent(typeof(Button)));
		 // OK plays the click and destroys the dialog. Help on button_1 opens the help page, and
		 // the dialog's own Start also wires button_1 to close the dialog.
		 button2Script.onClick.AddListener(() => {
			GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
			Destroy(newDialog);
 		});
		
	    Button button1Script = ((Button)dialogController.button_1.GetComponent(typeof(Button)));
	    button1Script.onClick.AddListener(() => Application.OpenURL("http://game-help.example/help"));
	    dialogController.activateDialog();
	}

	public virtual void signup ()
	{
		GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
		// As shown, CheckForInternetConnection returns true, so this branch always goes on to
		// validation.
		if ((CheckForInternetConnection() == true))
		{
			username = ((InputField)usernameText.GetComponent(typeof(InputField))).text;
			password = ((InputField)passwordText.GetComponent(typeof(InputField))).text;
			passwordConfirm = ((InputField)passwordConfirmText.GetComponent(typeof(InputField))).text;
			email = ((InputField)emailText.GetComponent(typeof(InputField))).text;
			// Checks run in order and only the first failure is shown. For example, a 2-character
			// username reports the username error even when the password is also short. Both
			// passwords are sent to the server as entered.
			if ((username.Length < 3))
			{
				signupError("Please enter a valid username with a minimum of 3 characters.");
			}
			else if ((email.Length < 7))
			{
				signupError("Please enter a valid E-mail Address");
			}
			else if ((password.Length < 8))
			{
				signupError("Please enter a valid password with at least 8 characters.");
			}
			else if ((passwordConfirm.Length < 8))
			{
				signupError("Please enter a valid password with at least 8 characters.");
			}
			else
			{
				StartCoroutine(getLoginKeySignup(username, password, passwordConfirm, email));
			}
		}
		else
		{
			signupError("Could not connect to the server.\nPlease check your internet connection.");
		}
	}

	public virtual IEnumerator getLoginKeySignup (string username, string password, string password_confirm, string email_address)
	{
		string base_url = PlayerPrefs.GetString("server");
		string login_url = (base_url + "actions/user.php");
		WWWForm form = new WWWForm();
		form.AddField("action", "signup");
		form.AddField("username", username);
		form.AddField("email_address", email_address);
		form.AddField("password", password);
		form.AddField("password_confirm", password_confirm);
		WWW download = new WWW(login_url, form);
		yield return download;
		// Three replies end in an error dialog: a transport error, the literal Invalid Credentials
		// reply, and any reply that is not exactly 32 characters long. The dialog shows either the
		// server's text or a connection message.
		if ((!string.IsNullOrEmpty(download.error)))
		{
			print(("Error downloading: " + download.error));
			signupError("Could not connect to the server.\nPlease check your internet connection.");
		}
		else if ((download.text == "Invalid Credentials"))
		{
			signupError(download.text);
		}
		else if ((download.text.Length != 32))
		{
			signupError(download.text);
		}
		else
		{
			// The 32-character reply is the user key. It is stored and the form is hidden while
			// getUserInfo fetches the username.
			string userKey = download.text;
			StartCoroutine(getUserInfo(userKey));
			PlayerPrefs.SetString("user_key", userKey);
			signupfields.SetActive(false);
		}
		yield break;
	}

	public virtual IEnumerator getUserInfo (string userKey)
	{
		string base_url = PlayerPrefs.GetString("server");
		string login_url = (base_url + "actions/user.php");
		WWWForm form = new WWWForm();
		form.AddField("action", "userinfo");
		form.AddField("userkey", userKey);
		WWW download = new WWW(login_url, form);
		yield return download;
		if ((!string.IsNullOrEmpty(download.error)))
		{
			print(("Error downloading: " + download.error));
			yield break;
		}
		// The reply body is the username itself. The --NO--USER-- marker instead wipes all
		// PlayerPrefs before returning to the menu.
		string username = download.text;
		if ((username == "--NO--USER--"))
		{
			PlayerPrefs.DeleteAll();
			SceneManager.LoadScene("main_menu");
			yield break;
		}
		PlayerPrefs.SetString("user_key", userKey);
		PlayerPrefs.SetString("username", username);
		SceneManager.LoadScene("main_menu");
		yield return new WaitForSeconds(3f);
		SceneManager.LoadScene("main_menu");
		yield break;
	}

	public virtual bool CheckForInternetConnection ()
	{
		return true;
	}

	public virtual void Main ()
	{
	}
}
