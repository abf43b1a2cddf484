/*
 * Cycles the UI text's colour through random hues forever. Each fade keeps saturation and
 * brightness and lasts a random time between changeTime.x and changeTime.y.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextColourRotate : MonoBehaviour
{
    private Text text;
    public Vector2 changeTime = new Vector2(0.1f, 1f);

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
        StartCoroutine(ChangeColour());
    }

    private IEnumerator ChangeColour()
    {
        Color start = text.color;
        Color.RGBToHSV(start, out float h, out float s, out float v);
        h = UnityEngine.Random.Range(0.0f, 1.0f);
        Color end = Color.HSVToRGB(h, s, v);
        float time = 0;
        float maxTime = UnityEngine.Random.Range(changeTime.x, changeTime.y);
        while (time < maxTime)
        {
            // Steps once per physics update, so the fade's length follows fixed time rather than
            // the frame rate.
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            text.color = Color.Lerp(start, end, time / maxTime);
        }
        text.color = end;
        // The text first snaps to the target colour, and then the next fade starts from it.
        StartCoroutine(ChangeColour());
    }
}
