using UnityEngine;

/// <summary>
/// Holds values set in the Inspector. The component runs no logic of its own.
/// </summary>
public class MunerisBuildConfig : MonoBehaviour
{
	public string publisher;
	public string appname;
    public BuildConfig[] config;

	// Use this for initialization
	void Start ()
	{

	}
}
