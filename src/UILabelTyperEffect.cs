/*
 * Reveals a UILabel's text in pieces over time. The original text is split on splitChar, and
 * Update shows the first piece, then appends one more per interval, spreading the pieces over
 * totalTime seconds. Reset must run before Update, because it caches the label and the pieces.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UILabelTyperEffect : MonoBehaviour
{
    public char splitChar = '|';
    public int totalTime = 4;
    private bool doUpdate = true;
    private UILabel mLabel;
    private float mNextPart;
    private int partIndex;
    private string mText;
    private string[] splitStrings;

    /// <summary>
    /// Caches the label and its split text only on the first call, so later calls replay the same
    /// pieces even if the label text has changed. Encoding and symbols are turned off so partial
    /// text shows exactly as written.
    /// </summary>
    public void Reset()
    {
        if (this.mLabel == null)
        {
            this.mLabel = base.GetComponent<UILabel>();
            this.mLabel.supportEncoding = false;
            this.mLabel.symbolStyle = UIFont.SymbolStyle.None;
            this.mText = this.mLabel.text;
            this.splitStrings = this.mText.Split(new char[] { this.splitChar });
        }
        this.doUpdate = true;
        this.partIndex = 0;
        this.mLabel.text = string.Empty;
    }

    private void Update()
    {
        if (!this.doUpdate)
        {
            return;
        }
        if (this.mNextPart <= Time.time)
        {
            float delay = 0f;
            // The interval is totalTime divided by the gaps between pieces; 4 seconds and 5 pieces
            // give 1 second each. A single piece has no gap, so the interval is 0.
            if (this.splitStrings.Length > 1)
            {
                delay = (this.totalTime * 1f) / (this.splitStrings.Length - 1f);
            }
            this.mNextPart = Time.time + delay;
            // Part 0 replaces the text and every later part is appended to it.
            this.mLabel.text = (this.partIndex == 0) ? this.splitStrings[this.partIndex] : (this.mLabel.text + this.splitStrings[this.partIndex]);
            this.partIndex++;
        }
        // Stops updating once every piece has been shown.
        if (this.partIndex >= this.splitStrings.Length)
        {
            this.doUpdate = false;
        }
    }
}
