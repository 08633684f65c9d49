/*
 * Rebuilds a text readout of Mother's state every frame. When a pet exists, it shows the pet's
 * appearance and life stage, its birth time, its age on the game clock, the wall-clock time,
 * illness, poop stage, the discipline flag and each scheduled event; otherwise it shows a no-pet
 * message.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugPanel : MonoBehaviour
{
    Text t;
    string s = "";
    void Start ()
    {
        t = GetComponentInChildren<Text>();
    }
	
	
	void Update ()
    {
        // Reset each frame so the text is rebuilt from scratch instead of growing.
        s = "info \n";

        s += "Mother---" + Mother.currentState.ToString() + "\n";

        // Everything below reads the pet, so it runs only when one exists.
        if (Mother.sPet != null)
        {
            s += Mother.sPet.appearance + ". " + Mother.sPet.lifeStage.ToString() + "\n";
            s += "born at " + Mother.sPet.birthTime.ToShortDateString() + " "
                + Mother.sPet.birthTime.ToShortTimeString() + "\n";

            s += "age " + Mother.gameClock.days + "d " + Mother.gameClock.hours + "h "
                + Mother.gameClock.minutes + "m " + Mother.gameClock.seconds + "s\n";

            s += "system time "
                + System.DateTime.Now.ToLongTimeString() + "\n";

            if (Mother.sPet.illness == true)
            {
                s += "illness\n";
            }

            // The poop stage is shown only when it is above zero.
            if (Mother.poopStage > 0)
            {
                s += "poop stage " + Mother.poopStage + "\n";
            }

            if (Mother.canDiscipline == true)
            {
                s += "can Discipline\n";
            }
            else
            {
                s += "cannot Discipline\n";
            }

            if (Mother.scheduledEvents.Count > 0)
            {
                // One line per event: a Grow event at 0 days, 2 hours and 5 minutes prints "0d 2h
                // 5m 0s  will Grow", with a double space because "s " is followed by " will ".
                for (int i = 0; i < Mother.scheduledEvents.Count; i++)
                {
                    s += Mother.scheduledEvents[i].scheduledTime.days + "d " +
                        Mother.scheduledEvents[i].scheduledTime.hours + "h " +
                        Mother.scheduledEvents[i].scheduledTime.minutes + "m " +
                        Mother.scheduledEvents[i].scheduledTime.seconds + "s ";
                        s += " will " + Mother.scheduledEvents[i].eventType.ToString() + "\n";
                }
            }

        }
        else
            s += "NO PET";

       

        t.text = s;
	}
}
