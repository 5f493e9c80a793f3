using System;
using System.Xml;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

public class SaveFunctions : MonoBehaviour
{
    //turn a string into utf8 bytes array (for writing to file)
    public static byte[] StringToUTF8ByteArray(string pXmlString)
    {
        // Throws on a null string.
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] byteArray = encoding.GetBytes(pXmlString);
        return byteArray;
    }

    //convert from utf8 bytes to a string (for reading from file)
    public static String UTF8ByteArrayToString(Byte[] characters)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        String constructedString = encoding.GetString(characters);
        return (constructedString);
    }

    // DESERIALIZING
    // deserialize XML String passed in into an object of the specified type 
    public static object DeserializeObject<T>(string pXmlizedString)
    {
        XmlSerializer xs = new XmlSerializer(typeof(T));
        MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
        return xs.Deserialize(memoryStream);

    }

    //SERIALIZING
    //takes an object as a parameter and serializes it into an XML string
    public static string SerializeObject<T>(object pObject)
    {
        String XmlizedString = null;
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer xs = new XmlSerializer(typeof(T));
        // Encoding.UTF8 writes a byte-order mark, so the returned string starts with U+FEFF. The
        // XML reader in DeserializeObject accepts it.
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

        xs.Serialize(xmlTextWriter, pObject);
        // BaseStream is the same MemoryStream that was passed to the writer.
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
        XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
        return XmlizedString;

    }

    //loads file from path
    public static string LoadFile(string _FileLocation, string _FileName)
    {
        //load file data	
        string data;
        // Returns null when the file does not exist, rather than throwing.
        if (!File.Exists(_FileLocation + "/" + _FileName)) return null;
        using (StreamReader reader = new StreamReader((_FileLocation + "/" + _FileName)))
        {
            Debug.Log("Loading... " + _FileLocation + "/" + _FileName);

            data = reader.ReadToEnd();
        }
        return data;
    }


    //creates file from string (to path + default file name)
    public static void CreateFile(string data, string _FileLocation, string _FileName)
    {
        StreamWriter sw;
        FileInfo t = new FileInfo((_FileLocation + "/" + _FileName));
        if (!t.Exists)
        {
            sw = t.CreateText();
        }
        else
        {
            // Any existing file is replaced, not appended to.
            t.Delete();
            sw = t.CreateText();
        }
        sw.Write(data);
        sw.Close();
    }


    //stores the save string in the player preferences
    public static void CreateSave(string data)
    {
        // Every save uses the same key, so it overwrites the previous one. Save writes the prefs
        // to disk immediately.
        PlayerPrefs.SetString("save", data);
        PlayerPrefs.Save();

    }





}
