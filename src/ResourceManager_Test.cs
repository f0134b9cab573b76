/*
 * Keeps one persistent manager object across scene loads and reads files from the app's persistent
 * data folder into byte arrays.
 */
using System;
using UnityEngine;


public class ResourceManager_Test : MonoBehaviour
{
	private static ResourceManager_Test _instance;

	/// <summary>
	/// A newer instance destroys the previous one's object, so the latest one survives scene
	/// changes.
	/// </summary>
	void Awake()
	{
		if (_instance != null && _instance.gameObject != null)
		{
			GameObject.Destroy(_instance.gameObject);
		}
		_instance = this;

		GameObject.DontDestroyOnLoad(this);
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	


	static string GetSaveDirectory()
	{
		string saveDir = string.Empty;
		
		saveDir = Application.persistentDataPath;
		return saveDir;
	}
	

	
	public static bool LoadFile(string dir, out byte[] buff)
    {
		string path = GetSaveDirectory();
		path = path + "/" + dir;
		if (!System.IO.File.Exists(path))
		{
			buff = null;
			return false;
		}

		try
		{
			using (System.IO.FileStream inFile = new System.IO.FileStream(path, System.IO.FileMode.Open))
			{
				// Four extra bytes lead the buffer and the file contents follow them;
				// ResourceLoader reads past those bytes. A missing file or a read error gives null
				// and false.
				buff = new byte[inFile.Length + 4];
				inFile.Read(buff, 4, buff.Length - 4);
				
				inFile.Close();
			}
		}
		catch (Exception)
		{
			buff = null;
			return false;
		}

		return true;
    }
	
	

}
