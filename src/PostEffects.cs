using UnityEngine;

/// <summary>
/// Blurs the frame outward from its centre; a blurFactor of 0 leaves it sharp.
/// </summary>
public class RadialBlurEffect : PostEffectBase
{
	public float blurFactor = 0f;

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (_Material == null)
		{
			Graphics.Blit(source, destination);
			return;
		}
		_Material.SetFloat("_BlurFactor", blurFactor);
		Graphics.Blit(source, destination, _Material);
	}
}

/// <summary>
/// Scales the frame's brightness, saturation and contrast; 1 leaves each unchanged.
/// </summary>
public class BrightnessSaturationAndContrast : PostEffectBase
{
	public float brightness = 1f;
	public float saturation = 1f;
	public float contrast = 1f;

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (_Material == null)
		{
			Graphics.Blit(source, destination);
			return;
		}
		_Material.SetFloat("_Brightness", brightness);
		_Material.SetFloat("_Saturation", saturation);
		_Material.SetFloat("_Contrast", contrast);
		Graphics.Blit(source, destination, _Material);
	}
}
