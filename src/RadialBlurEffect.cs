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
