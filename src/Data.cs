/*
 * Static helpers that write objects with BinaryFormatter to <name>.dat files under
 * Application.persistentDataPath and read them back. Level data, the player profile and any other
 * object each get a save and load pair built on the same file naming.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.IO.Compression;

//serialize and save data
//and helper classes

public class Data
{
    public static void SaveLevelData(string level, LD lvlData)
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any existing file with this name, so each save replaces the
        // previous one for that level.
        FileStream file = File.Create(Application.persistentDataPath + "/" + level + ".dat");
        bf.Serialize(file, lvlData);
        file.Close();
    }

    public static LD LoadLevelData(string level)
    {
        LD lvlData = null;
        // A missing file returns null, which the level setup code checks for to create default
        // data.
        if (File.Exists(Application.persistentDataPath + "/" + level + ".dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/" + level + ".dat", FileMode.Open);
            lvlData = (LD)bf.Deserialize(file);
            file.Close();
        }
        if (lvlData == null)
        {
            return null;
        }
        else
        {
            return lvlData;
        }
    }


    public static void SaveProgress(PlayerProfile profile)
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/PlayerProfile.dat");
        bf.Serialize(file, profile);
        file.Close();
    }

    public static void SaveObject(object obj, string fileName)
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/" + fileName + ".dat");
        bf.Serialize(file, obj);
        file.Close();
    }

    public static T LoadObject<T>(string fileName)
    {
        // When the file is missing, default(T) is returned: null for reference types and zeroed
        // values for structs.
        T obj = default(T);
        if (File.Exists(Application.persistentDataPath + "/" + fileName + ".dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/" + fileName + ".dat", FileMode.Open);
            obj = (T)bf.Deserialize(file);
            file.Close();
        }
        if (obj == null)
        {
            return default(T);
        }
        else
        {
            return obj;
        }
    }

    /// <summary>
    /// Returns null when no profile file exists yet, leaving creation of a fresh PlayerProfile to
    /// the caller.
    /// </summary>
    public static PlayerProfile LoadProgress()
    {
        PlayerProfile profile = null;
        if (File.Exists(Application.persistentDataPath + "/PlayerProfile.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/PlayerProfile.dat", FileMode.Open);
            profile = (PlayerProfile)bf.Deserialize(file);
            file.Close();
        }
        return profile;
    }


    public static void DeleteAllFiles()
    {
        // Deletes every file directly in the persistent data folder, including all level files and
        // the profile; files inside subfolders are not touched.
        DirectoryInfo info = new DirectoryInfo(Application.persistentDataPath);
        foreach (FileInfo file in info.GetFiles())
        {
            file.Delete();
        }
    }

}
