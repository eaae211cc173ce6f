/*
 * Implements one numbered tile of a 33-box board that holds ascending numbers. Once Main has wired
 * the scene references, Start sets draw order and text, positions the labels and registers the box
 * with game_controller. OnMouseDown places the controller's currentNumber here, but only if it
 * keeps every filled box in ascending order. It also moves the number here if another box already
 * holds it, and takes it back out if the player taps the last-filled box again. Values live both
 * in boxVal and in the shared numArray slot at index boxNum. clearBox, select and deSelect keep
 * the tile colour, the visible texts and the suggestion in step with that value.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class box_script : MonoBehaviour
{ // set instantiation vars
    public UnityEngine.GameObject boxContainer;
    public int boxNum;
    public int boxVal;
    public int boxSuggestion;
    public UnityEngine.GameObject suggestion_child;
    public UnityEngine.GameObject value_child;
    public UnityEngine.GameObject number_child;
    public UnityEngine.GameObject value_child_outline;
    public UnityEngine.GameObject number_child_outline;
    public SpriteRenderer highlight_green;
    public SpriteRenderer highlight_red;
    public UnityEngine.GUIText value_child_text;
    public UnityEngine.GUIText number_child_text;
    public UnityEngine.GUIText value_child_outline_text;
    public UnityEngine.GUIText number_child_outline_text;
    public UnityEngine.GUIText suggestion_child_text;
    public UnityEngine.Camera cam;
    public UnityEngine.GameObject scorebutton;
    /// <summary>
    /// Indexed by boxNum (1 to 33) and scanned over 34 slots. An empty slot (null or 0) counts as a
    /// pit that the ordering checks skip.
    /// </summary>
    public UnityScript.Lang.Array numArray;
    public SpriteRenderer sr;
    public Sprite tile;
    public Sprite pit;
    public UnityEngine.GUIText valueDisplay;

    public Boolean suggestions_enabled;
    /// <summary>
    /// Cap used as box 33's suggestion whenever it is auto-set or cleared.
    /// </summary>
    private int maxval;
    public UnityEngine.GameObject boxtile;
    public Boolean isSelected;
    public GameObject randomNumberContainer;
    public Transform randomNumberContainerOutline;
    public UnityEngine.GameObject AudioController;
    public box_script() {
        this.numArray = new UnityScript.Lang.Array();
        this.maxval = 1000;
    }

    // main methods
    // Use this for initialization
    public virtual void Start() {
        number_child_text.color = new Color32(255, 255, 255, 255);
        Collider2D boxCollider = (Collider2D) GetComponent(typeof(Collider2D));
        boxCollider.isTrigger = false;
        // find renderers and rendering properties
        boxtile = transform.Find("tile").gameObject;
        SpriteRenderer tileRenderer = (SpriteRenderer) boxtile.GetComponent(typeof(SpriteRenderer));
        // Provisional order; the branches below overwrite it for every box number.
        sr.sortingOrder = boxNum + 100;
        // set the sorting order for the highlights, the tile and the box itself
        if(boxNum < 15) {
            int order;
            order = default(int);
            var num = boxNum;
            // Boxes 1 to 14 draw in reverse: order is 15 - boxNum. For box 3, order 12 gives
            // sprite 112, highlights 113 and tile 114, so lower-numbered boxes in this run sit
            // underneath higher ones.
            if(num == 1) order = 14;
            else if(num == 2) order = 13;
            else if(num == 3) order = 12;
            else if(num == 4) order = 11;
            else if(num == 5) order = 10;
            else if(num == 6) order = 9;
            else if(num == 7) order = 8;
            else if(num == 8) order = 7;
            else if(num == 9) order = 6;
            else if(num == 10) order = 5;
            else if(num == 11) order = 4;
            else if(num == 12) order = 3;
            else if(num == 13) order = 2;
            else if(num == 14) order = 1;
            sr.sortingOrder = order + 100;
            highlight_green.sortingOrder = order + 101;
            highlight_red.sortingOrder = order + 101;
            tileRenderer.sortingOrder = order + 102;
        }
        else {
            // From box 15 on, layering follows boxNum directly, with the same +100, +101 and +102
            // stacking of sprite, highlights and tile.
            sr.sortingOrder = boxNum + 100;
            highlight_green.sortingOrder = boxNum + 101;
            highlight_red.sortingOrder = boxNum + 101;
            tileRenderer.sortingOrder = boxNum + 102;
        }
        // find child objects by name
        value_child_text = (UnityEngine.GUIText) value_child.GetComponent(typeof(UnityEngine.GUIText));
        value_child_text.text = string.Empty;
        value_child_text.fontSize = 70;
        number_child_text = (UnityEngine.GUIText) number_child.GetComponent(typeof(UnityEngine.GUIText));
        number_child_text.fontSize = 35;
        number_child_text.text = boxNum.ToString();
        value_child_outline_text = (UnityEngine.GUIText) value_child_outline.GetComponent(typeof(UnityEngine.GUIText));
        number_child_outline_text = (UnityEngine.GUIText) number_child_outline.GetComponent(typeof(UnityEngine.GUIText));
        number_child_outline_text.text = boxNum.ToString();
        suggestion_child_text = (UnityEngine.GUIText) suggestion_child.GetComponent(typeof(UnityEngine.GUIText));
        suggestion_child_text.text = string.Empty;
        suggestion_child_text.fontSize = 60;
        // set positions then name and set the initial suggestion
        positionBoxValues();
        gameObject.name = "box_" + boxNum.ToString();
        // Passing 0 makes the suggestion come from boxNum alone; see setSuggestion.
        setSuggestion("auto", 0);
        ((game_controller) cam.GetComponent(typeof(game_controller))).boxRegistry[boxNum] = 1;
        ((game_controller) cam.GetComponent(typeof(game_controller))).boxRegistry[0] = 1;
    }

    public virtual void OnMouseDown() { // handle selections
        // Quits the application rather than accepting input while the controller reports the game
        // offline.
        if(!((game_controller) cam.GetComponent(typeof(game_controller))).game_online) {
            Application.Quit();
        }
        else {
            // No number is placed while the controller's current number still equals its initial
            // number.
            if(((game_controller) cam.GetComponent(typeof(game_controller))).currentNumber == ((game_controller) cam.GetComponent(typeof(game_controller))).initialNumber) return;
            int newVal;
            newVal = ((game_controller) cam.GetComponent(typeof(game_controller))).currentNumber;
            // Tapping the box that was just filled, while it still shows the current number,
            // undoes the placement. The centre display resets to "?" and the box is cleared.
            if(((game_controller) cam.GetComponent(typeof(game_controller))).lastBox == boxNum && boxVal == newVal) {
                valueDisplay.text = "?";
                randomNumberContainerOutline.GetComponent<UnityEngine.GUIText>().text = "?";
                AudioController.GetComponent<audiocontroller>().playBoxDeselectSound();
                ((new_number) scorebutton.GetComponent(typeof(new_number))).disable();
                clearBox();
                ((game_controller) cam.GetComponent(typeof(game_controller))).lastBox = 0;
                ((game_controller) cam.GetComponent(typeof(game_controller))).canGenerate = false;
            }
            else {
                // A box holding a different value cannot be overwritten; tapping it does nothing.
                if(newVal != 0 && boxVal > 0 && newVal != boxVal) return;
                if(newVal != 0) {
                    int i;
                    // Every nonzero value above this box must be at least newVal. For example,
                    // placing 500 in box 10 is refused if box 12 holds 450. Cleared slots hold
                    // null, which Convert.ToInt32 turns into 0, so they are skipped like pits.
                    for(i = boxNum + 1; i < 34; i++) {
                        int nextVal;
                        nextVal = Convert.ToInt32(numArray[i]);
                        if(nextVal == 0) { // pit
                            continue;
                        } // next
                        if(newVal > nextVal) return; // not allowed over values
                    }
                    // Mirror check: every nonzero value below this box must not exceed newVal.
                    for(i = boxNum - 1; i >= 0; i--) {
                        int prevVal;
                        prevVal = Convert.ToInt32(numArray[i]);
                        if(prevVal == 0) {
                            continue; // pit value
                        }
                        if(newVal < prevVal) return; // not allowed under values
                    }
                    int index;
                    // Each number may sit in only one box. If newVal is already placed, that box
                    // is cleared first, which moves the number here.
                    index = getIndex(numArray, newVal);
                    if(index > -1) {
                        GameObject otherBox;
                        otherBox = ((game_controller) cam.GetComponent(typeof(game_controller))).box[index];
                        box_script otherScript;
                        otherScript = (box_script) otherBox.GetComponent(typeof(box_script));
                        otherScript.clearBox();
                    }
                    boxVal = newVal;
                    updateBoxValues();
                    StartCoroutine(((new_number) ((game_controller) cam.GetComponent(typeof(game_controller))).new_number_button.GetComponent(typeof(new_number))).enableSpin());
                    // Written to the shared array only after the checks, so the scans above never
                    // see the value they are testing.
                    numArray[boxNum] = boxVal;
                    updateSuggestion(boxVal);
                    // enable this to allow immediate selection based on touch
                    select();
                }
            }
        }
    }

    public virtual void updateBoxValues() {
        // Leaves the texts untouched while canGenerate is set, the score is 0 and initialPlaced is
        // true. select returns under the same condition.
        if(((game_controller) cam.GetComponent(typeof(game_controller))).canGenerate && ((game_controller) cam.GetComponent(typeof(game_controller))).score == 0 && ((game_controller) cam.GetComponent(typeof(game_controller))).initialPlaced) return;
        number_child = transform.Find("number").gameObject;
        value_child = transform.Find("value").gameObject;
        value_child_text = (UnityEngine.GUIText) value_child.GetComponent(typeof(UnityEngine.GUIText));
        value_child_text.text = boxVal.ToString();
        number_child_text = (UnityEngine.GUIText) number_child.GetComponent(typeof(UnityEngine.GUIText));
        number_child_text.text = boxNum.ToString();
    }

    /// <summary>
    /// GUIText positions are in viewport space (0 to 1), so the box's world position is converted
    /// first. An empty box centres its value with the suggestion 0.005 above and the number 0.0155
    /// below. A filled box lifts the value 0.016 and drops the number 0.007, with each outline
    /// 0.001 lower than its text.
    /// </summary>
    public virtual void positionBoxValues() { // positions the box values when selected
        Vector3 viewportPos;
        viewportPos = cam.WorldToViewportPoint(transform.position);
        if(boxVal == 0) {
            value_child_text.transform.position = new Vector3(viewportPos.x, viewportPos.y, viewportPos.z);
            suggestion_child_text.transform.position = new Vector3(viewportPos.x, viewportPos.y + 0.005f, viewportPos.z);
            number_child_text.transform.position = new Vector3(viewportPos.x - 0, viewportPos.y - 0.0155f, viewportPos.z);
        } else {
            value_child_text.transform.position = new Vector3(viewportPos.x, viewportPos.y + 0.016f, viewportPos.z);
            number_child_text.transform.position = new Vector3(viewportPos.x, viewportPos.y - 0.007f, viewportPos.z);
            value_child_outline_text.transform.position = new Vector3(viewportPos.x, viewportPos.y + 0.015f, 9);
            number_child_outline_text.transform.position = new Vector3(viewportPos.x, viewportPos.y - 0.008f, 9);
        }
    }

    /// <summary>
    /// Only "auto" and "manual" do anything; any other type leaves the suggestion unchanged. With
    /// "auto", box 1 is pinned to 1 and box 33 to maxval. Otherwise a nonzero val is used, or else
    /// ceil((boxNum - 1) * 30.30303); for box 17 that is ceil(484.848), which gives 485.
    /// </summary>
    public virtual void setSuggestion(string type, int val) {
        if(type == "auto") {
            if(boxNum == 1) boxSuggestion = 1;
            else if(boxNum == 33) boxSuggestion = maxval;
            else if(val != 0) boxSuggestion = val;
            else boxSuggestion = (int) Mathf.Ceil((boxNum - 1) * 30.30303f);
            suggestion_child_text = (UnityEngine.GUIText) suggestion_child.GetComponent(typeof(UnityEngine.GUIText));
            suggestion_child_text.text = boxSuggestion.ToString();
        }
        if(type == "manual") {
            boxSuggestion = val;
            suggestion_child_text = (UnityEngine.GUIText) suggestion_child.GetComponent(typeof(UnityEngine.GUIText));
            suggestion_child_text.text = val.ToString();
        }
    }

    /// <summary>
    /// Unlike setSuggestion, takes the value as given with no box-specific rules.
    /// </summary>
    public virtual void updateSuggestion(int suggestion) {
        boxSuggestion = suggestion;
        suggestion_child_text = (UnityEngine.GUIText) suggestion_child.GetComponent(typeof(UnityEngine.GUIText));
        suggestion_child_text.text = suggestion.ToString();
    }

    public virtual void select() {
        // Unlike OnMouseDown, an offline game is tolerated while the controller is refreshing.
        if(!((game_controller) cam.GetComponent(typeof(game_controller))).game_online && !((game_controller) cam.GetComponent(typeof(game_controller))).refreshing) {
            Application.Quit();
        }
        else {
            if(((game_controller) cam.GetComponent(typeof(game_controller))).canGenerate && ((game_controller) cam.GetComponent(typeof(game_controller))).score == 0 && ((game_controller) cam.GetComponent(typeof(game_controller))).initialPlaced) return;
            // Box 17 neither clears other selections nor plays the select sound. StartCoroutine
            // runs deSelectAll up to its first yield immediately, so the deSelect broadcast
            // happens before the styling below is applied.
            if(boxNum != 17) StartCoroutine(((boxContainerScript) boxContainer.GetComponent(typeof(boxContainerScript))).deSelectAll());
            if(!((game_controller) cam.GetComponent(typeof(game_controller))).refreshing && boxNum != 17) AudioController.GetComponent<audiocontroller>().playBoxSelectSound();
            SpriteRenderer tileRenderer;
            tileRenderer = (SpriteRenderer) boxtile.GetComponent(typeof(SpriteRenderer));
            tileRenderer.color = new Color32(255, 255, 255, 255);
            // A selected box hides its suggestion and shows its value, laid out by
            // positionBoxValues for the current boxVal.
            suggestion_child.GetComponent<UnityEngine.GUIText>().enabled = false;
            value_child_text.color = new Color32(255, 255, 255, 255);
            number_child_text.color = new Color32(255, 255, 255, 255);
            number_child_text.color = new Color32(164, 49, 0, 255);
            value_child.GetComponent<UnityEngine.GUIText>().enabled = true;
            positionBoxValues();
            outlineText();
            isSelected = true;
            // Skipped when a "resume" key exists in PlayerPrefs or the controller is prefilling.
            // Score, lastBox and the centre display then change only for live placements.
            if(!PlayerPrefs.HasKey("resume") && !((game_controller) cam.GetComponent(typeof(game_controller))).prefillInitial) {
                ((game_controller) cam.GetComponent(typeof(game_controller))).updateScore();
                ((game_controller) cam.GetComponent(typeof(game_controller))).lastBox = boxNum;
                // For box 17, the remaining steps (centre display, tutorial, setSuggestions and
                // centerZoom) are skipped after initialPlaced is set.
                if(boxNum == 17) {
                    ((game_controller) cam.GetComponent(typeof(game_controller))).initialPlaced = true;
                    return;
                }
                valueDisplay.text = boxNum.ToString();
                randomNumberContainerOutline.GetComponent<UnityEngine.GUIText>().text = boxNum.ToString();
                // Tutorial stored as "3" or "4" advances through the controller's tutorialStepFive
                // coroutine.
                if(PlayerPrefs.GetString("tutorial") == "4" || PlayerPrefs.GetString("tutorial") == "3") StartCoroutine(((game_controller) cam.GetComponent(typeof(game_controller))).tutorialStepFive());
            }
            ((game_controller) cam.GetComponent(typeof(game_controller))).setSuggestions(1, 0);
            ((game_controller) cam.GetComponent(typeof(game_controller))).initialPlaced = true;
            if(!((game_controller) cam.GetComponent(typeof(game_controller))).refreshing && boxNum != 17) ((game_controller) cam.GetComponent(typeof(game_controller))).centerZoom(boxNum);
        }
    }

    /// <summary>
    /// A filled box gets opaque orange and yellow outline copies, drawn larger than the main text.
    /// An empty box keeps its outline texts but sets their alpha to 0, which hides them.
    /// </summary>
    public virtual void outlineText() {
        if(boxVal != 0) {
            value_child_outline_text.text = boxVal.ToString();
            value_child_outline_text.color = new Color32(213, 81, 0, 255);
            number_child_outline_text.color = new Color32(254, 223, 0, 255);
            value_child_outline_text.fontSize = 75;
            number_child_outline_text.fontSize = 40;
        } else {
            value_child_outline_text.color = new Color32(213, 81, 0, 0);
            number_child_outline_text.color = new Color32(254, 223, 0, 0);
        }
    }

    public virtual void clearBox() {
        // While deSelectAll is running, the controller's deselecting flag is left alone.
        if(!((game_controller) cam.GetComponent(typeof(game_controller))).deselecting_all) ((game_controller) cam.GetComponent(typeof(game_controller))).deselecting = true;
        int prev;
        prev = default(int);
        int next;
        next = default(int);
        // The end boxes have only one neighbour, so the missing side reads as 0.
        if(boxNum == 1) prev = 0;
        else prev = ((box_script) ((game_controller) cam.GetComponent(typeof(game_controller))).box[boxNum - 1].GetComponent(typeof(box_script))).boxSuggestion;
        if(boxNum == 33) next = 0;
        else next = ((box_script) ((game_controller) cam.GetComponent(typeof(game_controller))).box[boxNum + 1].GetComponent(typeof(box_script))).boxSuggestion;
        ((game_controller) cam.GetComponent(typeof(game_controller))).centerRelease(boxNum);
        int newVal;
        // The new suggestion is the integer mean of the neighbours' suggestions; for example, 250
        // and 301 give 275. Box 1 and box 33 are reset to 1 and maxval instead.
        if(boxNum == 33) newVal = maxval;
        else if(boxNum == 1) newVal = 1;
        else newVal = (prev + next) / 2;
        updateSuggestion(newVal);
        suggestion_child.GetComponent<UnityEngine.GUIText>().enabled = true;
        value_child.GetComponent<UnityEngine.GUIText>().enabled = false;
        // Null rather than 0, so getIndex no longer finds this box and the ordering scans treat it
        // as a pit.
        numArray[boxNum] = null;
        boxVal = 0;
        value_child_text.color = new Color32(50, 104, 174, 255);
        number_child_text.color = new Color32(255, 255, 255, 255);
        SpriteRenderer tileRenderer;
        tileRenderer = (SpriteRenderer) boxtile.GetComponent(typeof(SpriteRenderer));
        tileRenderer.color = new Color32(255, 255, 255, 0);
        ((game_controller) cam.GetComponent(typeof(game_controller))).updateScore();
        // Controller-wide suggestions are recomputed only when simple suggestions are off.
        if(!((game_controller) cam.GetComponent(typeof(game_controller))).simplesuggestions_enabled) ((game_controller) cam.GetComponent(typeof(game_controller))).setSuggestions(1, 0);
        // Runs after boxVal is zeroed so the outlines are hidden and the labels return to the
        // empty layout.
        outlineText();
        positionBoxValues();
        ((game_controller) cam.GetComponent(typeof(game_controller))).canGenerate = false;
        ((game_controller) cam.GetComponent(typeof(game_controller))).start_halo.SetActive(false);
        StartCoroutine(((game_controller) cam.GetComponent(typeof(game_controller))).highlight());
    }

    /// <summary>
    /// Boxes holding a value keep their tile visible; only empty ones fade it. Every box re-lays
    /// out its labels.
    /// </summary>
    public virtual void deSelect() {
        if(boxVal != 0) { // in use - can't be deselected
        } else {
            SpriteRenderer tileRenderer;
            tileRenderer = (SpriteRenderer) boxtile.GetComponent(typeof(SpriteRenderer));
            tileRenderer.color = new Color32(255, 255, 255, 0);
        }
        positionBoxValues();
    }

    // helper functions
    public virtual int getIndex(UnityScript.Lang.Array theArray, int val) { // get the array index for a value
        int pos; pos = -1;
        int i;
        i = default(int);
        // First match wins; returns -1 when no slot equals val. A null slot never matches, so
        // cleared boxes are ignored. The array must have at least 34 entries.
        for(i = 0; i < 34; i++) if(RuntimeServices.EqualityOperator(theArray[i], val)) {
            pos = i;
            break;
        }
        return pos;
    }

    /// <summary>
    /// Lays out the board by recursion. Each box places itself relative to box boxNum - 1, then
    /// calls positionBox on the next box, so calling it on box 1 positions all 33. Box 1 matches no
    /// branch and stays where it is, which is why prevBox can be null there. The controller's box
    /// array must already be filled up to index 33.
    /// </summary>
    public virtual void positionBox() { // positions the boxes on the isometric skew grid
        GameObject prevBox = null; if(boxNum > 1) prevBox = ((game_controller) cam.GetComponent(typeof(game_controller))).box[boxNum - 1];
        float xspacer; xspacer = -0.783f;
        float yspacer; yspacer = -0.744f;
        Vector3 pos;
        // Boxes 2 to 3 step 0.783 left of the previous box.
        if(boxNum < 4 && boxNum != 1) {
            pos = transform.position;
            pos.x = prevBox.transform.position.x + xspacer;
            transform.position = pos;
        }
        // Boxes 4 to 14 step 0.744 up; subtracting the negative yspacer raises y.
        if(boxNum > 3 && boxNum < 15) {
            pos = transform.position;
            pos.y = prevBox.transform.position.y - yspacer;
            transform.position = pos;
            pos = transform.position;
            pos.x = prevBox.transform.position.x;
            transform.position = pos;
        }
        // Boxes 15 to 20 step 0.783 right.
        if(boxNum > 14 && boxNum < 21) {
            pos = transform.position;
            pos.x = prevBox.transform.position.x - xspacer;
            transform.position = pos;
            pos = transform.position;
            pos.y = prevBox.transform.position.y;
            transform.position = pos;
        }
        // Boxes 21 to 31 step 0.744 down.
        if(boxNum > 20 && boxNum < 32) {
            pos = transform.position;
            pos.y = prevBox.transform.position.y + yspacer;
            transform.position = pos;
            pos = transform.position;
            pos.x = prevBox.transform.position.x;
            transform.position = pos;
        }
        // Boxes 32 and 33 step left again.
        if(boxNum > 31) {
            pos = transform.position;
            pos.x = prevBox.transform.position.x + xspacer;
            transform.position = pos;
            pos = transform.position;
            pos.y = prevBox.transform.position.y;
            transform.position = pos;
        }
        positionBoxValues();
        nextBoxPosition();
    }

    public virtual void nextBoxPosition() { // helper function to reposition on the isometric grid
        // Box 33 ends the recursion.
        if(boxNum < 33) {
            UnityEngine.GameObject nextBox;
            nextBox = ((game_controller) cam.GetComponent(typeof(game_controller))).box[boxNum + 1];
            ((box_script) nextBox.GetComponent(typeof(box_script))).positionBox();
        }
    }

    public virtual bool isReady() {
        return true;
    }

    public virtual void DisableSuggestions() {
        suggestion_child.SetActive(false);
    }

    public virtual void EnableSuggestions() {
        suggestion_child.SetActive(true);
    }

    /// <summary>
    /// Binds the scene objects by name. numArray takes the controller's numberArray object, so
    /// writes through it change the array the controller holds.
    /// </summary>
    public virtual void Main() {
        sr = (SpriteRenderer) gameObject.GetComponent(typeof(SpriteRenderer));
        boxContainer = GameObject.Find("Boxes");
        scorebutton = GameObject.Find("new_number_up");
        suggestion_child = transform.Find("suggestion").gameObject;
        value_child = transform.Find("value").gameObject;
        number_child = transform.Find("number").gameObject;
        AudioController = GameObject.Find("AudioController");
        value_child_outline = transform.Find("value_outline").gameObject;
        number_child_outline = transform.Find("number_outline").gameObject;
        cam = GameObject.Find("Game Camera").GetComponent<Camera>();
        numArray = ((game_controller) cam.GetComponent(typeof(game_controller))).numberArray;
        randomNumberContainer = ((game_controller) cam.GetComponent(typeof(game_controller))).centerTile;
        randomNumberContainerOutline = randomNumberContainer.transform.Find("number_outline");
        highlight_green = (SpriteRenderer) transform.Find("highlight_green").gameObject.GetComponent(typeof(SpriteRenderer));
        highlight_red = (SpriteRenderer) transform.Find("highlight_red").gameObject.GetComponent(typeof(SpriteRenderer));
        valueDisplay = randomNumberContainer.transform.Find("number").GetComponent<GUIText>();
    }
}
