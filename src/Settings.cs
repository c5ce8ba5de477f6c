/*
 * Stores the sound and music flags as XML attributes in a file under the persistent data path. The
 * static constructor loads the default file, so an instance exists before any accessor runs. The
 * setters change only the values in memory, and Save writes them to disk.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class Settings
{
	private const string DEFAULT_SETTINGS_FILE_NAME = "settings.xml";

	private static Settings instance;

	// APPLICATION PREFERENCES
	[XmlAttribute("sound")]
	public bool soundEnabled = true;

	[XmlAttribute("music")]
	public bool musicEnabled = true;

	// PREFERENCES LOGIC

	static Settings()
	{
		Load(DEFAULT_SETTINGS_FILE_NAME);
	}

	// ACCESSORS

	public static bool SoundEnabled
	{
		get { return instance.soundEnabled; }
		set { instance.soundEnabled = value; }
	}

	public static bool MusicEnabled
	{
		get { return instance.musicEnabled; }
		set { instance.musicEnabled = value; }
	}


	// METHODS

	public static void Load(string fileName = DEFAULT_SETTINGS_FILE_NAME)
	{
		// A missing file, or one that cannot be read as settings, falls back to the defaults (sound
		// and music on).
		if (File.Exists(Application.persistentDataPath + "/" + fileName))
		{
			XmlSerializer xs = new XmlSerializer(typeof(Settings));

			Stream s = new FileStream(Application.persistentDataPath + "/" + fileName, FileMode.Open);

			try
			{
				// XmlSerializer reports malformed content as InvalidOperationException, which the
				// catch below turns into defaults.
				instance = xs.Deserialize(s) as Settings;
			}
			catch (System.InvalidOperationException)
			{
				instance = new Settings();
			}

			s.Close();
		}
		else
		{
			instance = new Settings();
		}
	}
    	
	public static void Save(string fileName = DEFAULT_SETTINGS_FILE_NAME)
	{
        Debug.Log(Application.persistentDataPath);
		XmlSerializer xs = new XmlSerializer(typeof(Settings));

		// FileMode.Create replaces any existing file.
		Stream s = new FileStream(Application.persistentDataPath + "/" + fileName, FileMode.Create);
		
		xs.Serialize(s, instance);

		s.Close();
	}
}
