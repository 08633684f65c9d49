/// <summary>
/// Builds a SaveData snapshot from Mother's static fields and hands it to PPSerialization.Save,
/// stamping the system time into Mother first so the snapshot records the save moment.
/// </summary>
public class Saving
{
    public static void SaveGame(){
        Mother.lastSystemTime = System.DateTime.Now;
        PPSerialization.Save(GetNewSaveData());
    }

    public static SaveData GetNewSaveData()
    {
        SaveData sData = new SaveData();
        sData.pets = Mother.pets;
        sData.poopStage = Mother.poopStage;
        sData.canDiscipline = Mother.canDiscipline;
        sData.currentTrack = Mother.currentTrack;
        sData.currentPalette = Mother.currentPalette;
        sData.gameClock = Mother.gameClock;
        sData.lastSystemTime = Mother.lastSystemTime;
        // A new list, so later adds or removes on Mother.scheduledEvents leave the saved list
        // unchanged; the events themselves are shared.
        sData.scheduledEvents = new System.Collections.Generic.List<GameEvent>();
        foreach(GameEvent eve in Mother.scheduledEvents){
            sData.scheduledEvents.Add(eve);
        }
        sData.sPet = Mother.sPet;
        return sData;
    }
}
