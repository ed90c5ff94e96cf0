/*
 * Each frame fills four labels with the player's real key for each action it already knows and a
 * random key name for the rest, so unlearned bindings keep flickering; arrow key names are then
 * shortened. notifyKeysChanged, which PlayerController calls on every rebinding, fires the wiggle
 * trigger on every animator in this object and its children.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UIControlDisplay : MonoBehaviour
{
	public PlayerController player;

	public Text left;
	public Text right;
	public Text jump;
	public Text hit;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void Update()
    {
        // Unknown actions get an int from 1 to 88, since the integer Random.Range excludes its
        // upper bound, cast to KeyCode and printed.
        if (player.knowsLeft)
        	left.text = player.left.ToString();
        else
        	left.text = ((KeyCode)UnityEngine.Random.Range(1, 89)).ToString();
        if (player.knowsRight)
        	right.text = player.right.ToString();
        else
        	right.text = ((KeyCode)UnityEngine.Random.Range(1, 89)).ToString();
        if (player.knowsJump)
        	jump.text = player.jump.ToString();
        else
        	jump.text = ((KeyCode)UnityEngine.Random.Range(1, 89)).ToString();
        if (player.knowsHit)
        	hit.text = player.hit.ToString();
        else
        	hit.text = ((KeyCode)UnityEngine.Random.Range(1, 89)).ToString();

        // The shortening runs after either the real or random key is chosen, so it applies to
        // both; a known LeftArrow shows as Left.
        if (left.text == KeyCode.LeftArrow.ToString())
            left.text = "Left";
        else if (left.text == KeyCode.RightArrow.ToString())
            left.text = "Right";
        else if (left.text == KeyCode.UpArrow.ToString())
            left.text = "Up";
        else if (left.text == KeyCode.DownArrow.ToString())
            left.text = "Down";
        if (right.text == KeyCode.LeftArrow.ToString())
            right.text = "Left";
        else if (right.text == KeyCode.RightArrow.ToString())
            right.text = "Right";
        else if (right.text == KeyCode.UpArrow.ToString())
            right.text = "Up";
        else if (right.text == KeyCode.DownArrow.ToString())
            right.text = "Down";
        if (jump.text == KeyCode.LeftArrow.ToString())
            jump.text = "Left";
        else if (jump.text == KeyCode.RightArrow.ToString())
            jump.text = "Right";
        else if (jump.text == KeyCode.UpArrow.ToString())
            jump.text = "Up";
        else if (jump.text == KeyCode.DownArrow.ToString())
            jump.text = "Down";
        if (hit.text == KeyCode.LeftArrow.ToString())
            hit.text = "Left";
        else if (hit.text == KeyCode.RightArrow.ToString())
            hit.text = "Right";
        else if (hit.text == KeyCode.UpArrow.ToString())
            hit.text = "Up";
        else if (hit.text == KeyCode.DownArrow.ToString())
            hit.text = "Down";
    }

    public void notifyKeysChanged()
    {
    	// GetComponentsInChildren also searches this object itself, so an animator here wiggles
    	// too.
    	Animator[] animators = GetComponentsInChildren<Animator>();
    	foreach (Animator a in animators)
    	{
    		a.SetTrigger("TriggerWIggle");
    	}
    }
}
