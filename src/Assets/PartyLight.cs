/*
 * Fades the light without end between random hues. Each cycle keeps saturation and value, picks a
 * new hue and blends toward it over a random time within changeTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Light))]
public class PartyLight : MonoBehaviour
{
    private Light light;
    public Vector2 changeTime = new Vector2(0.1f, 1f);

    // Start is called before the first frame update
    void Start()
    {
        light = GetComponent<Light>();
        StartCoroutine(ChangeLight());
    }

    private IEnumerator ChangeLight()
    {
        Color start = light.color;
        Color.RGBToHSV(start, out float h, out float s, out float v);
        h = UnityEngine.Random.Range(0.0f, 1.0f);
        Color end = Color.HSVToRGB(h, s, v);
        float time = 0;
        float maxTime = UnityEngine.Random.Range(changeTime.x, changeTime.y);
        while (time < maxTime)
        {
            yield return new WaitForFixedUpdate();
            // Time grows by one fixed step per physics update, so t reaches 1 at maxTime.
            time += Time.fixedDeltaTime;
            light.color = Color.Lerp(start, end, time / maxTime);
        }
        light.color = end;
        StartCoroutine(ChangeLight());
    }
}
