using UnityEngine;
using AssemblyCSharp.ToTheFuture.Scripts;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
[RequireComponent (typeof (Camera))]
public class PostEffectBase : MonoBehaviour
{
	public Shader shader;
	private Material _material;
	
	/// <summary>
	/// Created lazily on first access. Stays null while the shader is missing or unsupported, so
	/// each later access tries again.
	/// </summary>
	public Material _Material
	{
		get
		{
			if (_material == null)
			{
				_material = GenerateMaterial(shader);
			}
			return _material;
		}
	}
	
	protected Material GenerateMaterial(Shader shader)
	{
		if (shader == null)
		{
			return null;
		}
		if (shader.isSupported == false)
		{
			return null;
		}
		Material newMaterial = new Material(shader);
		// DontSave keeps the generated material out of the saved scene and out of unused-asset
		// unloading, so OnDestroy releases it.
		newMaterial.hideFlags = HideFlags.DontSave;
		if (newMaterial)
		{
			return newMaterial;
		}
		return null;
	}

	void OnDestroy()
	{
		if (_material)
		{
			DestroyImmediate(_material);
		}
	}
}
