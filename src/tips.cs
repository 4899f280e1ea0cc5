/*
 * Shows Head plus a random entry of Tips in this object's Text at start, then swaps in another
 * random pick every SwitchingDuration seconds or whenever Set is called.
 */
using UnityEngine;
using UnityEngine.UI;
public class tips : MonoBehaviour
{
    public int SwitchingDuration = 6;
    public string Head = "Tips:";

    private float time;
    private int inx;
    public Text text;

    public string[] Tips;
    void Start()
    {
        text = GetComponent<Text>();
        // The integer Random.Range excludes its upper bound, so inx is always a valid index when
        // Tips is non-empty.
        inx = Random.Range(0, Tips.Length);
        text.text = Head + Tips[inx];
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        // Zero turns automatic switching off.
        if (SwitchingDuration != 0)
            if (time >= SwitchingDuration)
            {
                inx = Random.Range(0, Tips.Length);
                text.text = Head + Tips[inx];

                time = 0;
            }
    }


    public void Set()
    {
        inx = Random.Range(0, Tips.Length);
        text.text = Head + Tips[inx];
    }
}
