/*
 * Cross-fades numbered textures on two overlapping GUITextures. Start loads images 1 and 2, shows
 * the first canvas and schedules StartFading. Update then fades one canvas out and the other in
 * over fadeDuration, loads the next image into the canvas just faded out, and schedules the next
 * fade after fadeInterval. counter decides which canvas fades which way.
 */
using UnityEngine;

public class CrossFading : MonoBehaviour
{

    public bool doFading = false;
    public string imagePathPrefix = string.Empty;
    public string imageNamePrefix = string.Empty;
    /// <summary>
    /// Images are numbered 1 through totalImage; names are imagePathPrefix + imageNamePrefix +
    /// number.
    /// </summary>
    public int totalImage = 5;

    public GUITexture imageCanvus1;
    public GUITexture imageCanvus2;

    public float fadeDuration = 1f;
    public float fadeInterval = 1f;
    private float fadeDelay = 1f;
    private float timeLeft;
    private int counter = 0;
    private int lastImageIndex = 0;
    private Color baseColor;
    private float alpha;

    void Start()
    {
        imageCanvus1.texture = LoadTexture(1);
        imageCanvus2.texture = LoadTexture(2);

        baseColor = imageCanvus1.color;
        imageCanvus1.color = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);

        // baseColor ends as the second canvas's colour, and UpdateFading uses its RGB for both
        // canvases.
        baseColor = imageCanvus2.color;
        imageCanvus2.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);

        lastImageIndex = 2;
        Invoke("StartFading", fadeInterval);
    }

    private void Update()
    {
        if (doFading)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft >= 0)
            {
                // An even counter fades canvas 1 out and canvas 2 in; an odd counter does the
                // reverse.
                if (counter % 2 == 0)
                {
                    UpdateFading(imageCanvus1, FadeDirection.FadeOut);
                    UpdateFading(imageCanvus2, FadeDirection.FadeIn);
                }
                else
                {
                    UpdateFading(imageCanvus1, FadeDirection.FadeIn);
                    UpdateFading(imageCanvus2, FadeDirection.FadeOut);
                }
            }
            else
            {
                // After the first fade, counter is 1 and lastImageIndex is 3. Image 3 goes into
                // canvas 1, which has just faded out.
                counter++;
                doFading = false;
                lastImageIndex++;
                // Wraps past the last image: with 5 images, 6 becomes 1.
                lastImageIndex = (lastImageIndex > totalImage) ? 1 : lastImageIndex;
                if (counter % 2 == 0)
                {
                    imageCanvus2.texture = LoadTexture(lastImageIndex);
                }
                else
                {
                    imageCanvus1.texture = LoadTexture(lastImageIndex);
                }
                Invoke("StartFading", fadeInterval);
            }
        }
    }

    /// <summary>
    /// Alpha is the remaining fade fraction. With fadeDuration 1 and timeLeft 0.25, the fading-out
    /// canvas gets 0.125 (half of 0.25) and the fading-in canvas gets 0.75.
    /// </summary>
    private void UpdateFading(GUITexture canvus, FadeDirection fadeDir)
    {
        if (fadeDir == FadeDirection.FadeOut)
        {
            alpha = timeLeft / fadeDuration;
            alpha = Mathf.Clamp01(alpha);
            canvus.color = new Color(baseColor.r, baseColor.g, baseColor.b, alpha / 2f);
        }
        else
        {
            alpha = timeLeft / fadeDuration;
            alpha = Mathf.Clamp01(alpha);
            canvus.color = new Color(baseColor.r, baseColor.g, baseColor.b, 1 - alpha);
        }
    }

    private Texture LoadTexture(int imageIndex)
    {
        string imagePath = imagePathPrefix + imageNamePrefix + imageIndex;
        return (Texture)Resources.Load(imagePath, typeof(Texture));
    }

    /// <summary>
    /// Called by Invoke; it restarts the countdown that Update reads.
    /// </summary>
    private void StartFading()
    {
        doFading = true;
        timeLeft = fadeDuration;
    }
}
