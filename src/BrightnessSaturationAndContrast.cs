using UnityEngine;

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
