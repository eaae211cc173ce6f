/*
 * Shows terms text fetched from the server in a native dialog. Start shows a progress dialog and
 * runs getTerms, which posts to the server address stored in PlayerPrefs and hides the progress
 * dialog when the request ends. It then shows either a network-error box or the terms; agreeing
 * opens account creation, and any other choice returns to the main menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;

[System.Serializable]
public class termsandconditions : MonoBehaviour
{

    public bool cancellable;

    public virtual void  Start()
{
    NativeDialogs.Instance.ShowProgressDialog("Please Wait", String.Empty, cancellable, true);
    StartCoroutine(getTerms());
    // Stored before the download finishes, so Escape during loading also returns to the scene
    // before this one, which Global (absent here) recorded as current_scene.
    PlayerPrefs.SetString("prev_scene", PlayerPrefs.GetString("current_scene"));
}

    public virtual void  Update()
{
    if (Input.GetKey(KeyCode.Escape))
    {
        GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
        
        if (PlayerPrefs.HasKey("prev_scene"))
            SceneManager.LoadScene(PlayerPrefs.GetString("prev_scene"));
        else
            SceneManager.LoadScene("main_menu");
    }
}

    public virtual IEnumerator getTerms()
{
    
    string base_url = PlayerPrefs.GetString("server");
    // The stored server value must end with a path separator, because the path is appended to it
    // directly.
    string login_url = base_url + "actions/terms.php";
    WWWForm form = new WWWForm();
    form.AddField("action", "getterms");

    WWW download = new WWW(login_url, form);
    // Yielding the WWW object suspends the coroutine until the request completes, whether it
    // succeeds or fails.
    yield    return download;
    //stop downloading circle
    NativeDialogs.Instance.HideProgressDialog();

    //check if there is an error
    if (!string.IsNullOrEmpty(download.error))
    {
        print("Error downloading: " + download.error);
        NativeDialogs.Instance.ShowMessageBox("Network Unavailable", "There was a problem connecting to the server", new string[]{"Ok"}, cancellable, delegate(string buttonLabel) {
            SceneManager.LoadScene("main_menu");
        });

        yield break;
    }
    string terms = download.text;
    // Any button other than "I Agree", including "Back", returns to the main menu.
    NativeDialogs.Instance.ShowMessageBox("33 Numbers Terms & Conditions", terms, new string[]{"I Agree", "Back"}, cancellable, delegate(string button) {
        if (button == "I Agree")
            SceneManager.LoadScene("create_account");
        else
            SceneManager.LoadScene("main_menu");
    });

    
}

    public virtual bool CheckForInternetConnection()
{
    System.Net.WebClient client = null;
    System.IO.Stream stream = null;
    // Returns true only if a read stream to the fixed address opens; any exception gives false.
    // The finally block disposes whatever was created.
    try
    {
        client = new System.Net.WebClient();
        stream = client.OpenRead("http://www.google.com");
        return true;
    }
    catch (Exception)
    {
        return false;
    }
    finally
    {
        if (client != null)
            client.Dispose();
        if (stream != null)
            stream.Dispose();
    }
}

    public virtual void  Main()
{
}
}
