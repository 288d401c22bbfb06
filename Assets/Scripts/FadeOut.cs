/*
 * Fades a UIButton from half opacity down to transparent over fadeDuration seconds, after
 * stretching the object horizontally by GameUtil.GetDeltaRatio(). Start sets full opacity and
 * sends StartFading to reset the timer, then Update lowers opacity each frame until the timer
 * passes zero.
 */
using UnityEngine;

public class FadeOut : MonoBehaviour
{
    public float fadeDuration = 1.0f;
    public bool doFading = true;

    UIButton canvus;
    float timeLeft;
    Color baseColor;
    float alpha;

    void Awake()
    {
        float deltaRatio = GameUtil.GetDeltaRatio();
        gameObject.transform.localScale = new Vector3(deltaRatio, 1f, 1f);
        canvus = gameObject.GetComponent<UIButton>();
    }

    // Use this for initialization
    void Start()
    {
        baseColor = canvus.color;
        canvus.SetColor(new Color(baseColor.r, baseColor.g, baseColor.b, 1f));
        SendMessage("StartFading");
    }

    void StartFading()
    {
        baseColor = canvus.color;
        doFading = true;
        timeLeft = fadeDuration;
    }

    void Update()
    {
        if (doFading)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft >= 0.0f)
            {
                alpha = timeLeft / fadeDuration;
                alpha = Mathf.Clamp01(alpha);
                // Halving caps opacity at 0.5, so duration 1 with 0.5 s left draws 0.25.
                canvus.SetColor(new Color(baseColor.r, baseColor.g, baseColor.b, alpha / 2f));
            }
            else
            {
                doFading = false;
            }
        }
    }
}
