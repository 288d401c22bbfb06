/*
 * Fades a UIButton from transparent to its colour's full opacity over fadeDuration seconds, after
 * stretching the object horizontally by GameUtil.GetDeltaRatio(). Start hides it and sends
 * StartFading to reset the timer, then Update raises opacity each frame until the timer passes
 * zero.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour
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
        canvus.SetColor(new Color(baseColor.r, baseColor.g, baseColor.b, 0f));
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
                // This is the fraction of time remaining, so duration 1 with 0.25 s elapsed gives
                // 0.75, drawn as opacity 0.25.
                alpha = timeLeft / fadeDuration;
                alpha = Mathf.Clamp01(alpha);
                canvus.SetColor(new Color(baseColor.r, baseColor.g, baseColor.b, 1f-alpha));
            }
            else
            {
                doFading = false;
            }
        }
    }
}
