using UnityEngine;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;
using System.Collections.Generic;

//Class for managing the way our game data gets encrypted, serialized, deserialized and decrypted.

public class SaveDataManager : MonoBehaviour {

    //Instance
    public static SaveDataManager Instance;

    //Test Variables
    public bool ClearSaveData;

    //Game Data
    public AnalyticsStore PlayerAnalytics = new AnalyticsStore();
    public SettingsStore PlayerSettings = new SettingsStore(IsUIAlwaysOn: true, UseProperFading: true, SelectedControlMethod: GameManager.ControlMethods.Joystick);

    //Security
    string EncryptionKey = "SAVE_KEY_PLACEHOLDER";
    /// <summary>
    /// Both the key and this limit feed the XOR in EncryptData and DecryptString. Changing either
    /// means previously saved strings no longer round-trip.
    /// </summary>
    int IterationLimit = 500; //Limits the cycles it takes to encrypt/decrypt a string

    //Tracks encrypted tokens
    Dictionary<string, string> EncryptedTokenData = new Dictionary<string, string>();

    //Enums
    public enum SaveDataTypes
    {
        /// <summary>
        /// The enum names double as PlayerPrefs keys via ToString, so renaming a value orphans its
        /// stored data.
        /// </summary>
        SavedData_Levels,
        SavedData_Settings,
        SavedData_Analytics
    }

    /////INITIATION/////

    void Awake()
    {
        // The first instance to wake keeps the static reference, and later ones never replace it.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    //Load save data on start
    public void Start()
    {
        LoadData();
    }

    /////SAVING/////

    //Clear all data (for debugging)
    public void DeleteSaveData()
    {
        Debug.Log("Clearing all saved data!");
        // Once every key is deleted, LoadData finds empty strings and falls back to defaults, and
        // SaveData then writes those defaults back.
        PlayerPrefs.DeleteAll();
        LoadData();
        SaveData();
    }

    //Encrypts and saves a string to a specified key name within PlayerPrefs
    public void SaveEncryptedString(SaveDataTypes KeyName, string Data)
    {
        string KeyNameStr = KeyName.ToString();
        PlayerPrefs.SetString(key: KeyNameStr, value: Data);

        //Save a local copy within the game session
        if (!EncryptedTokenData.ContainsKey(KeyNameStr))
        {
            EncryptedTokenData.Add(key: KeyNameStr, value: Data);
        }
        else
        {
            EncryptedTokenData[KeyNameStr] = Data;
        }
    }

    //Save a specific key
    public void SaveSingle(SaveDataTypes SelectedSave)
    {
        string SerializedData = string.Empty;

        switch (SelectedSave)
        {
            case SaveDataTypes.SavedData_Settings:
                SerializedData = EncryptData(SessionData: PlayerSettings);
                break;
            case SaveDataTypes.SavedData_Analytics:
                SerializedData = EncryptData(SessionData: PlayerAnalytics);
                break;
        }

        // Only Settings and Analytics serialize anything. SavedData_Levels leaves the string
        // empty, so nothing is written for it.
        if (!string.IsNullOrEmpty(SerializedData)) { SaveEncryptedString(KeyName: SelectedSave, Data: SerializedData); }
    }

    //Save the game data to the phone
    public void SaveData()
    {
        //Settings - OG
        try
        {
            SaveEncryptedString(KeyName: SaveDataTypes.SavedData_Settings, Data: EncryptData(SessionData: PlayerSettings));
        }
        catch (PlayerPrefsException e)
        {
            Debug.Log("Failed to save PlayerPrefs! Reason: " + e.Message);
            // Rethrowing after logging stops SaveData here, so Analytics is not written when
            // Settings fails.
            throw;
        }

        //Analytics
        try
        {
            SaveEncryptedString(KeyName: SaveDataTypes.SavedData_Analytics, Data: EncryptData(SessionData: PlayerAnalytics));
        }
        catch (PlayerPrefsException e)
        {
            Debug.Log("Failed to save PlayerPrefs! Reason: " + e.Message);
            throw;
        }
    }

    /////LOADING/////

    //Loading the game data
    public void LoadData()
    {
        //Settings - OG
        try
        {
            PlayerSettings = (SettingsStore)DecryptString(LoadedRawData: PlayerPrefs.GetString(SaveDataTypes.SavedData_Settings.ToString(), string.Empty), DefaultReturnVal: new SettingsStore(IsUIAlwaysOn: true, UseProperFading: true, SelectedControlMethod: GameManager.ControlMethods.Joystick));

        }
        catch (PlayerPrefsException e)
        {
            Debug.Log("Failed to load PlayerPrefs! Reason: " + e.Message);
            throw;
        }

        //Analytics
        try
        {
            PlayerAnalytics = (AnalyticsStore)DecryptString(LoadedRawData: PlayerPrefs.GetString(SaveDataTypes.SavedData_Analytics.ToString(), string.Empty), DefaultReturnVal: new AnalyticsStore());

        }
        catch (PlayerPrefsException e)
        {
            Debug.Log("Failed to load PlayerPrefs! Reason: " + e.Message);
            throw;
        }
    }

    /////SUPPORTING/////

    public string EncryptData(object SessionData)
    {
        //Setup
        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream memStr = new MemoryStream();

        //Serialize
        try
        {
            formatter.Serialize(serializationStream: memStr, graph: SessionData);

            //Convert
            string RawEnc = string.Empty;
            try
            {
                RawEnc = Convert.ToBase64String(memStr.GetBuffer());
            }
            catch (FormatException e)
            {
                Debug.Log("Current inventory is corrupted! It was not possible to convert the inventory to Base64 format! " + e.Message);
            }

            if (!string.IsNullOrEmpty(RawEnc))
            {
                //Encryption
                //Figure out if we need to iterate
                int StepAmount = RawEnc.Length < IterationLimit ? 1 : Mathf.FloorToInt(RawEnc.Length / IterationLimit);
                int LoopAmount = Mathf.CeilToInt(RawEnc.Length / StepAmount);

                //The reason why this process is a bit complex is due to it being easy to "dissect" string encryption when we modify the same amount every time.
                StringBuilder SBD = new StringBuilder(RawEnc); //Take the string into an editable builder

                for (int i = 0; i < LoopAmount; i++)
                {
                    // XOR with the same key character is its own inverse, so DecryptString reruns
                    // this loop to restore the text. The key index wraps with modulo so any data
                    // length works.
                    SBD[i * StepAmount] = (char)(RawEnc[i * StepAmount] ^ this.EncryptionKey[i * StepAmount % EncryptionKey.Length]);
                }

                string Encrypted = SBD.ToString();

                //Sanitize the data so it doesn't get corrupted by WWW change - URI reserved chars are % ; / ? : @ & = + $ ,, ',
                return WWW.EscapeURL(Encrypted);
            }
        }
        catch (SerializationException e)
        {
            // An empty string is returned on failure. SaveSingle skips writing it, while SaveData
            // stores it and a later load falls back to the default.
            Debug.Log("Save data serialization failed! Reason: " + e.Message);
        }

        return string.Empty;
    }

    public object DecryptString(string LoadedRawData, object DefaultReturnVal)
    {
        // Unescaping must come first so the length below equals the length the encryption loop
        // saw. Otherwise the step differs and the wrong characters are XORed.
        LoadedRawData = WWW.UnEscapeURL(LoadedRawData); //Undo sanitization

        //Decrypt
        int StepAmount = LoadedRawData.Length < IterationLimit ? 1 : Mathf.FloorToInt(LoadedRawData.Length / IterationLimit);
        int LoopAmount = Mathf.CeilToInt(LoadedRawData.Length / StepAmount);

        //Same as encryption - turn the raw data into a string builder
        StringBuilder SBD = new StringBuilder(LoadedRawData);

        //XOR back the encryption
        for (int i = 0; i < LoopAmount; i++)
        {
            SBD[i * StepAmount] = (char)(LoadedRawData[i * StepAmount] ^ this.EncryptionKey[i * StepAmount % EncryptionKey.Length]);
        }

        if (!string.IsNullOrEmpty(SBD.ToString()))
        {
            //Deserialize
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                MemoryStream memStr = null;

                try
                {
                    memStr = new System.IO.MemoryStream(Convert.FromBase64String(SBD.ToString()));
                }
                catch (FormatException e)
                {
                    Debug.Log("Load data serialization failed! Reason: " + e.Message);
                    // Stored data that is not valid Base64 after decryption loads as the default
                    // instead of throwing.
                    return DefaultReturnVal;
                }

                return (formatter.Deserialize(serializationStream: memStr));
            }
            catch (SerializationException e)
            {
                Debug.Log("Load data serialization failed! Reason: " + e.Message);
                return DefaultReturnVal;
            }
        }
        else
        {
            return DefaultReturnVal;
        }
    }
}
