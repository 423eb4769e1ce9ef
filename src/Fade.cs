using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
    [SerializeField]
    private bool fadeOut = true;
    [SerializeField]
    private float fadeTime;

    private Image fadedImage;
    private Color currentColor;
    private Color transColor;

    // Start is called before the first frame update
    void Start()
    {
        fadedImage = GetComponent<Image>();
        currentColor = fadedImage.color;
        // Fades always run between full opacity and fully transparent in the image's own colour.
        currentColor.a = 1f;
        transColor = currentColor;
        transColor.a = 0f;

        if(!fadeOut)
        {
            StartFadeIn();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void StartFadeIn()
    {
        StartCoroutine(FadeIn());
    }

    public void StartFadeOut()
    {
        Debug.Log("Fadeout started");
        StartCoroutine(FadeOut());
    }

    /// <summary>
    /// Fades the image in to opaque over fadeTime; the final frame may stop just short of alpha 1.
    /// </summary>
    private IEnumerator FadeOut()
    {
        Debug.Log("Fadeout coroutine started");
        float startTime = Time.time;
        while(Time.time < startTime + fadeTime)
        {
            fadedImage.color = Color.Lerp(transColor, currentColor, (Time.time - startTime) / fadeTime);
            yield return null;
        }
       
    }

    /// <summary>
    /// Fades the image out to transparent over fadeTime; the final frame may stop just short of
    /// alpha 0.
    /// </summary>
    private IEnumerator FadeIn()
    {
        float startTime = Time.time;
        while(Time.time < startTime + fadeTime)
        {
            fadedImage.color = Color.Lerp(currentColor, transColor, (Time.time - startTime) / fadeTime);
            yield return null;
        }
    }

}
