/*
 * Scrolls a high-score text banner leftward each frame and snaps it back to a recorded start once
 * it leaves view.
 */
using UnityEngine;

public class LocalHighScore : MonoBehaviour
{
    private Vector3 initalPosition;
    /// <summary>
    /// Static, so all instances share it; the last to wake owns the text ScrollText reads and
    /// writes.
    /// </summary>
    private static exSpriteFont scrollText;
    private Transform trans;
    public int scrollSpeed = 250;
    public float DELTA_MULTIPLIER = 1.0f;

    public bool scroll = true;

    private void Awake()
    {
        trans = transform;
        Time.timeScale = 1f;
        initalPosition = trans.position;
        scrollText = (exSpriteFont)GetComponent(typeof(exSpriteFont));
        UpdateHighScore();
    }

    public void UpdateHighScore()
    {
        scrollText.text = string.Format("HIGH SCORE: {0}", DTUtility.CommafyInt(DTUtility.HighScore)) ;
    }

    void OnBecameInvisible()
    {
        if (!scroll) return;
        trans.position = initalPosition;
    }
	
	private void Update ()
	{
        if (!scroll) return;
        var v3 = trans.position;
        // With scrollSpeed 250, a 0.02 s frame and multiplier 1, it moves 5 units left.
        v3.x -= scrollSpeed*Time.deltaTime * DELTA_MULTIPLIER;
        trans.position = v3;
    }

    public void StartScrolling()
    {
        scroll = true;
        // Current position becomes OnBecameInvisible's reset point.
        initalPosition = trans.position;
    }

    public static string ScrollText
    {
        set { scrollText.text = value; }
        get { return scrollText.text; }
    }
}
