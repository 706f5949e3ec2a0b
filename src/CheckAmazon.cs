using UnityEngine;

public class CheckAmazon : MonoBehaviour
{
	public static CheckAmazon I;

	/// <summary>
	/// A setting of the build: the store stays off on that platform.
	/// </summary>
	public bool amazon = false;

	void Awake()
	{
		I = this;
	}

	public bool IsAmazon()
	{
		return amazon;
	}
}
