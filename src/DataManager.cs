/*
 * Loads the read-only catalogue JSON from Resources, maps category codes to prop lists, and
 * restores the user, unlock and template-library data from AES-encrypted files under
 * persistentDataPath, using fresh objects when a file is missing. All of this happens in Awake, so
 * other scripts may read Instance and its data only after this Awake has run.
 * SaveObjectToCipherText writes the file layout that LoadCipherText reads back.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Loads the catalogue from Resources/Data and keeps the player's data (user, unlocks, template
/// library) as encrypted JSON under persistentDataPath.
/// </summary>
public class DataManager : MonoBehaviour
{
    public static DataManager Instance;

    /// <summary>
    /// A new template library has one slot for each of this menu's thumbnails.
    /// </summary>
    public CollectionMenu CollectionMenu;

    public JsonPropData jsonPropData;
    public Items DataItem;
    public Lumps DataLumps;
    public Props DataProps;
    public User DataUser;
    public Unlocked DataUnlocked;
    public TemplateLibrary DataTemplateLibrary;
    public Dictionary<string, List<UnitModel>> Category_ListDic;

    public string UserDataPath;
    public string UnlockedDataPath;
    public string TemplateLibraryPath;

    /// <summary>
    /// SHA-256 yields 32 bytes, so every file uses AES-256 with this one fixed key; only the IV
    /// differs from save to save.
    /// </summary>
    static readonly byte[] cipherKey = SHA256.HashData(Encoding.UTF8.GetBytes("CuteGirl.UserData"));

    void Awake()
    {
        Instance = this;

        jsonPropData = JsonMapper.ToObject<JsonPropData>(Resources.Load<TextAsset>("Data/Prop_data").text);
        DataItem = JsonMapper.ToObject<Items>(Resources.Load<TextAsset>("Data/Items").text);
        DataLumps = JsonMapper.ToObject<Lumps>(Resources.Load<TextAsset>("Data/Lumps").text);
        DataProps = JsonMapper.ToObject<Props>(Resources.Load<TextAsset>("Data/Props").text);

        // Only these thirteen codes are keys; codes such as 00 or 02 are absent, so an indexer
        // lookup for them throws.
        Category_ListDic = new Dictionary<string, List<UnitModel>>
        {
            { "01", DataProps.BrowList },
            { "03", DataProps.MouthList },
            { "04", DataProps.FDecorationList },
            { "05", DataProps.CheekList },
            { "06", DataProps.GlassesList },
            { "25", DataProps.SocksList },
            { "26", DataProps.ShoesList },
            { "30", DataProps.EarList },
            { "31", DataProps.HeadList },
            { "32", DataProps.NeckList },
            { "33", DataProps.HandList },
            { "34", DataProps.MonsterList },
            { "35", DataProps.TailList },
        };

        Directory.CreateDirectory(Application.persistentDataPath + "/TemplatePics");
        UserDataPath = Application.persistentDataPath + "/User.dat";
        UnlockedDataPath = Application.persistentDataPath + "/Unlocked.dat";
        TemplateLibraryPath = Application.persistentDataPath + "/TemplateLibrary.dat";

        DataUser = LoadCipherText<User>(UserDataPath) ?? new User();
        DataUnlocked = LoadCipherText<Unlocked>(UnlockedDataPath) ?? new Unlocked();
        // CollectionMenu must already be assigned at this point, because a missing library file
        // makes NewTemplateLibrary read its thumbnail count.
        DataTemplateLibrary = LoadCipherText<TemplateLibrary>(TemplateLibraryPath) ?? NewTemplateLibrary();
    }

    TemplateLibrary NewTemplateLibrary()
    {
        TemplateLibrary library = new TemplateLibrary();
        for (int i = 0; i < CollectionMenu.TemplateImag.Length; i++)
        {
            // The text is parsed once per slot, so each slot gets its own Template object and
            // editing one leaves the others unchanged.
            library.TemplateList.Add(JsonMapper.ToObject<Template>(Resources.Load<TextAsset>("Data/InitialTemplate").text));
        }
        return library;
    }

    public void SaveObjectToCipherText(object obj, string path)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = cipherKey;
            byte[] plain = Encoding.UTF8.GetBytes(JsonMapper.ToJson(obj));
            // Aes.Create picks a random IV, so the same data encrypts differently on each save;
            // CBC with PKCS7 padding rounds a 20-byte JSON up to 32 bytes.
            byte[] cipher = aes.EncryptCbc(plain, aes.IV);
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                // The file holds the 16-byte IV followed by the ciphertext, e.g. 16 + 32 = 48
                // bytes; FileMode.Create replaces any older file.
                stream.Write(aes.IV, 0, aes.IV.Length);
                stream.Write(cipher, 0, cipher.Length);
            }
        }
    }

    T LoadCipherText<T>(string path) where T : class
    {
        if (!File.Exists(path))
            return null;
        byte[] data = File.ReadAllBytes(path);
        using (Aes aes = Aes.Create())
        {
            aes.Key = cipherKey;
            // Splits that layout back into IV and ciphertext; a damaged file makes decryption
            // throw, so only a missing file yields null.
            byte[] plain = aes.DecryptCbc(data[16..], data[..16]);
            return JsonMapper.ToObject<T>(Encoding.UTF8.GetString(plain));
        }
    }

    public void SaveTemplateLibrary()
    {
        SaveObjectToCipherText(DataTemplateLibrary, TemplateLibraryPath);
    }

    public void UnlockItem(string name, UnityAction callback)
    {
        DataUnlocked.UnlockedVideoItemList.Add(name);
        SaveObjectToCipherText(DataUnlocked, UnlockedDataPath);
        // The callback runs only after the unlock has been written to disk.
        callback();
    }
}
