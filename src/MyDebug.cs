/*
 * A static logging helper that writes every message to the Unity console with a fixed prefix.
 */
using AssemblyCSharp.ToTheFuture.Scripts.Utility;
public class MyDebug
{
	public MyDebug ()
	{
	}

	public static void print(string str)
	{
		UnityEngine.Debug.Log("System.out Unity :"+str);
	}
}
