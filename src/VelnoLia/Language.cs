/*
 * An empty MonoBehaviour with only a parameterless constructor, adding no behaviour to its object.
 */
using UnityEngine;
using LitJson;
using AssemblyCSharp.ToTheFuture.Scripts;
using UnityEngine.UI;

namespace VelnoLia
{
	public class Language : MonoBehaviour
	{
		public Language ()
		{
		}
	}
}
