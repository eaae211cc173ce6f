/*
 * Represents one contact in a toggle list. setContact fills it from a string array and shortens
 * the shown name. toggleCheck and changeTag keep the object's tag, "contact-selected" or
 * "contact", in step with the toggle. While the "deselect-all" object's selectAll reports
 * toggling, toggleCheck does nothing.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityEngine.UI;

[Serializable]
public class contact_row_script : MonoBehaviour
{ // contact row object
    public string contact_name;
    public string contact_phone;
    public string contact_email;
    public string contact_index;
    public GameObject label;
    public Toggle toggle;
    public GameObject selectA;
    public selectAll select_all;

    // Use this for initialization
    public virtual void Start() {
        toggle = (Toggle) gameObject.GetComponent("Toggle");
        selectA = GameObject.Find("deselect-all");
        select_all = (selectAll) selectA.GetComponent("selectAll");
    }

    /// <summary>
    /// Expects contact[0] as index, [1] as name, [2] as phone and [3] as email. Names longer than
    /// 22 characters show their first 22 plus "..."; a 30-character name has difference 8, giving
    /// Substring(0, 22).
    /// </summary>
    public virtual void setContact(string[] contact) {
        label = transform.Find("label").gameObject;
        Text text = (Text) label.GetComponent(typeof(Text));
        if(contact[1].Length > 22) {
            int difference; difference = contact[1].Length - 22;
            text.text = contact[1].Substring(0, contact[1].Length - difference) + "...";
        }
        else
            text.text = contact[1];
        contact_name = contact[1];
        contact_phone = contact[2];
        contact_email = contact[3];
        contact_index = contact[0];
    }

    public virtual void toggleCheck() {
        if(!select_all.toggling) {
            Debug.LogWarning("Play Sound");
            GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
            changeTag(null);
        }
    }

    /// <summary>
    /// Null syncs the tag to the toggle's current state, while "select" and "deselect" force both
    /// the toggle and the tag.
    /// </summary>
    public virtual void changeTag(string action) {
        if(action == null)
            if(toggle.isOn)
                gameObject.tag = "contact-selected";
            else
                gameObject.tag = "contact";
        if(action == "select") {
            toggle.isOn = true;
            gameObject.tag = "contact-selected";
        }
        else if(action == "deselect") {
            toggle.isOn = false;
            gameObject.tag = "contact";
        }
    }

    public virtual void Main() {
    }
}
