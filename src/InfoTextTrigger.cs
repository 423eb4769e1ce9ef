/*
 * When the player first enters this trigger, it opens an animated text box and types its text one
 * character at a time with a blinking cursor, then closes the box. Two static slots make all
 * instances take turns. Only one coroutine types at a time. A trigger entered while another is
 * showing waits in a single pending slot, and the running coroutine starts that trigger when it
 * finishes. A later entry overwrites an earlier pending one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class InfoTextTrigger : MonoBehaviour
{
    [SerializeField, TextArea(1, 7)]
    private string infoText;
    [SerializeField]
    private float charDelay;
    [SerializeField]
    private int underscoreRepeats;

    [SerializeField]
    private TextMeshProUGUI textBox;
    private Animator anim;
    /// <summary>
    /// Set on the first player entry and never cleared, so each trigger starts at most once,
    /// whether it shows at once or is queued.
    /// </summary>
    private bool activated = false;

    /// <summary>
    /// The instance whose coroutine currently owns the text box; null means the box is free and the
    /// next trigger may start at once.
    /// </summary>
    private static InfoTextTrigger currentInfo = null;
    private static InfoTextTrigger nextInfo;

    void Start()
    {
       
        anim = textBox.GetComponentInParent<Animator>();
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("PlayerTag") && !activated)
        {
            activated = true;
            if (currentInfo == null)
            {
                currentInfo = this;
                StartCoroutine(FillTextBox());
            }
            else
            {
                nextInfo = this;
            }
        }
    }

    /// <summary>
    /// The last character of currentText is always the cursor slot. Each step drops it, appends the
    /// next character, and then adds a space or an underscore in pairs (i%4 of 0 or 1 gives a
    /// space, 2 or 3 gives an underscore), which makes the cursor blink. For "Hi!": "_" becomes "H
    /// ", then "Hi ", then "Hi!_".
    /// </summary>
    protected IEnumerator FillTextBox()
    {
            anim.SetTrigger("openBox");
            WaitForSeconds delay = new WaitForSeconds(charDelay);

            yield return new WaitForSeconds(1f);
            for (int i = 0; i < underscoreRepeats; i++)
            {
                textBox.text = string.Empty;
                yield return delay;
                yield return delay;
                textBox.text ="_";
                yield return delay;
                yield return delay;
            }

            string currentText = "_";
            for (int i = 0; i < infoText.Length; i++)
            {
                currentText = currentText.Substring(0, currentText.Length - 1);
                currentText += infoText[i];
                if (i % 4 < 2)
                {
                    currentText += " ";
                }
                else
                {
                    currentText += "_";
                }
                textBox.text = currentText;
                yield return delay; 
            }

            // After the text is complete, the cursor keeps blinking in place for
            // underscoreRepeats*6 delay steps before the box closes.
            for (int i = 0; i < underscoreRepeats * 6; i++)
            {
                currentText = currentText.Substring(0, currentText.Length - 1);
                if (i % 4 < 2)
                {
                    currentText += " ";
                }
                else
                {
                    currentText += "_";
                }
                textBox.text = currentText;
                yield return delay;
            }

            textBox.text = "_";
            anim.SetTrigger("closeBox");


        yield return new WaitForSeconds(1f);

            // Hands the box to the pending trigger and starts the coroutine on that instance, so
            // it runs under its own object rather than this one.
            if (nextInfo == null)
            {
                currentInfo = null;
            }
            else
            {
                currentInfo = nextInfo;
                nextInfo = null;
                currentInfo.StartCoroutine(currentInfo.FillTextBox());
            }
    }

}
