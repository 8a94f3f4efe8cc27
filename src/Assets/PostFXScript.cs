using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes the effect run outside Play mode too.
/// </summary>
[ExecuteInEditMode]
public class PostFXScript : MonoBehaviour {
	public Material mat;

    public float GlitchInterval = 0.1f;
    private float timer;
    bool switcher = true;

    public float GlitchIntensity = 3.0f;
    public float GlitchOffset = 1.0f;
    public float SquareSize = 1.0f;

    public float ChromaticAbberation = 0.003f;

    void Start()
	{
        timer = GlitchInterval;
    }

	void Update() {
        // Each expiry flips switcher, so jitter and still periods alternate. At 0.1 s they take
        // 0.1 s each.
        timer -= 1.0f * Time.deltaTime;
        if (timer <= 0)
        {

            mat.SetFloat("_SquareSize", SquareSize);

            //screen jittering
            if (switcher)
            {
                mat.SetFloat("_IntensityX", Random.Range(-GlitchIntensity, GlitchIntensity));
                // The vertical range is two thirds of the horizontal one; an intensity of 3 gives
                // ±2.
                mat.SetFloat("_IntensityY", Random.Range((-GlitchIntensity * 2f / 3), GlitchIntensity * 2f / 3));
                mat.SetFloat("_TexOffsetX", Random.Range(-GlitchOffset, GlitchOffset));
                mat.SetFloat("_TexOffsetY", Random.Range(-GlitchOffset, GlitchOffset));
            }
            else
            {
                // Only the intensities are zeroed, and the texture offsets keep their last random
                // values.
                mat.SetFloat("_IntensityX", 0f);
                mat.SetFloat("_IntensityY", 0f);
            }

            timer = GlitchInterval;
            switcher = !switcher;
        }
    }

	void OnRenderImage(RenderTexture src, RenderTexture dest) {
		// Every rendered frame passes through mat.
		Graphics.Blit(src, dest, mat);
	}

    public void MoreCA()
    {
        mat.SetFloat("_RedX", 0.015f);
        mat.SetFloat("_BlueX", -0.015f);
    }

    public void LessCA()
    {
        mat.SetFloat("_RedX", 0.003f);
        mat.SetFloat("_BlueX", -0.003f);
    }
    public void GetWorse()
    {
        // Each call worsens all three values. One call from the defaults gives an interval of
        // 0.082, an intensity of 12.4 and a square size of 1.8.
        GlitchInterval -= 0.018000001f;
        GlitchIntensity += 9.4f;
        SquareSize += 0.8f;
    }
    public void Reset()
    {
        // Restores the field defaults. GlitchOffset and ChromaticAbberation are not changed.
        GlitchInterval = 0.1f;
        GlitchIntensity = 3f;
        SquareSize = 1f;
    }
}
