using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads and writes the single save file under Application.persistentDataPath. Load and
/// CheckPalette both overwrite Mother's state through PlugIn.
/// </summary>
public class PPSerialization {

    /// <summary>
    /// The binder is set here so every Deserialize call in this class goes through the type check
    /// below.
    /// </summary>
    public static BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new SaveDataBinder() };

    //Limits the types read back from the save file to the game's own
    //types and plain values and collections of them.
    private sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// Only types whose assembly is the game's own or the core library get resolved; anything
        /// else, or a name that fails to resolve, throws and aborts the load.
        /// </summary>
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            string simpleName = new System.Reflection.AssemblyName(assemblyName).Name;
            System.Type type = null;
            if (simpleName == typeof(SaveData).Assembly.GetName().Name ||
                simpleName == typeof(object).Assembly.GetName().Name)
            {
                // The second argument false makes GetType return null instead of throwing, so the
                // exception below is the single failure path.
                type = System.Type.GetType(typeName + ", " + assemblyName, false);
            }
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Unexpected type in save data: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Arrays and generic collections are checked by their element and argument types, so a
        /// List&lt;GameEvent&gt; passes while a list of an outside type does not.
        /// </summary>
        private static bool IsAllowed(System.Type type)
        {
            if (type.IsArray) { return IsAllowed(type.GetElementType()); }
            if (type.Assembly == typeof(SaveData).Assembly) { return true; }
            if (type.Assembly != typeof(object).Assembly) { return false; }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
                type == typeof(System.DateTime) || type == typeof(System.TimeSpan))
            {
                return true;
            }
            // Only generic types from System.Collections.Generic pass, and only when every type
            // argument passes too.
            if (type.IsGenericType && type.Namespace == "System.Collections.Generic")
            {
                foreach (System.Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument)) { return false; }
                }
                return true;
            }
            return false;
        }
    }
    public static StringBuilder stringBuilder = new StringBuilder();
    /// <summary>
    /// Save, Load, CheckPalette, ClearSaveData and the start menu all build the path from this
    /// name, so changing it orphans existing saves.
    /// </summary>
    public static string FILE_NAME = "spsd.valmetix";

    /// <summary>
    /// File.Create truncates any existing save, so a failure inside Serialize leaves a partial file
    /// behind.
    /// </summary>
    public static void Save(SaveData saveData)
    {
        //Now we create a new instance of FileStream.
        FileStream file = File.Create(Path.Combine(Application.persistentDataPath, FILE_NAME));
        //with the help of the binaryformatter 
        //we serialize our save data and save it to our created file.
        binaryFormatter.Serialize(file, saveData);

        //Close the opened file.
        file.Close();

        Debug.Log("Save complete");
    }

    //The Load() is a method where we read the saved file and 
    //put it back to our data structure.
    public static void Load()
    {
        //We assign the saved local path to the string variable
        string saveFileLocation = Path.Combine(Application.persistentDataPath, FILE_NAME);
        
        //We check if the saved file is there or not. 
        if (File.Exists(saveFileLocation))
        {
            SaveData saveData;
            //We then create a file stream, 
            //passing the path to our saved location of the file 
            //(the using block closes it after we read it, even when reading throws)
            using (FileStream file = File.Open(saveFileLocation, FileMode.Open))
            {
                //After reading the file we use the binaryformatter 
                //to get back the old data from our saved file.
                saveData = (SaveData)binaryFormatter.Deserialize(file);
            }

            //Then we pass the values of the data we retrieved
            //to our data structures we initially defined.
            saveData.PlugIn();

            Debug.Log("Load complete");
        }

    }

    /// <summary>
    /// Returns 0 when no save exists. When one does, this also runs PlugIn, so Mother holds the
    /// whole saved state afterwards, not just the palette.
    /// </summary>
    public static int CheckPalette(){
        //We assign the saved local path to the string variable
        string saveFileLocation = Path.Combine(Application.persistentDataPath, FILE_NAME);
        int currentPalette = 0;
        
        //We check if the saved file is there or not. 
        if (File.Exists(saveFileLocation))
        {
            SaveData saveData;
            //We then create a file stream, 
            //passing the path to our saved location of the file 
            //(the using block closes it after we read it, even when reading throws)
            using (FileStream file = File.Open(saveFileLocation, FileMode.Open))
            {
                //After reading the file we use the binaryformatter 
                //to get back the old data from our saved file.
                saveData = (SaveData)binaryFormatter.Deserialize(file);
            }

            //Then we pass the values of the data we retrieved
            //to our data structures we initially defined.
            saveData.PlugIn();
            currentPalette = saveData.currentPalette;

            Debug.Log("Palette check---" + currentPalette);
        }
        return currentPalette;
    }

    /// <summary>
    /// Does nothing when no save file exists.
    /// </summary>
    public static void ClearSaveData(){
        if(File.Exists(Path.Combine(Application.persistentDataPath, FILE_NAME))){
            File.Delete(Path.Combine(Application.persistentDataPath, FILE_NAME));
        }
    }
}

[System.Serializable]
public class SaveData
{
    public int pets;
    public int poopStage;
    public bool canDiscipline;
    public int currentTrack;
    public int currentPalette;
    public Timer gameClock;
    public System.DateTime lastSystemTime;
    public System.Collections.Generic.List<GameEvent> scheduledEvents;
    public Pet sPet;

    /// <summary>
    /// Copies the list into a fresh one so later changes to Mother.scheduledEvents do not touch
    /// this object's list. A null scheduledEvents throws here. gameClock and sPet are shared by
    /// reference.
    /// </summary>
    public void PlugIn()
    {
        Mother.pets = this.pets;
        Mother.poopStage = this.poopStage;
        Mother.canDiscipline = this.canDiscipline;
        Mother.currentTrack = this.currentTrack;
        Mother.currentPalette = this.currentPalette;
        Mother.gameClock = this.gameClock;
        Mother.lastSystemTime = this.lastSystemTime;
        Mother.scheduledEvents = new System.Collections.Generic.List<GameEvent>();
        foreach(GameEvent eve in this.scheduledEvents){
            Mother.scheduledEvents.Add(eve);
        }
        Mother.sPet = this.sPet;
    }
}
