/*
 * Provides one shared JobManager component, taken from the scene or created on a new object named
 * JobManager the first time it is requested.
 */
using UnityEngine;

public class JobManager : MonoBehaviour {

    private static JobManager _instance = null;

    public static JobManager instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(JobManager)) as JobManager;

                if (!_instance)
                {
                    GameObject JMObj = new GameObject("JobManager");

                    _instance = JMObj.AddComponent<JobManager>();
                }
            }

            return _instance;
        }
    }

    void OnApplicationQuit()
    {
        // Dropping the reference at quit means any later access searches the scene or creates the
        // object again.
        _instance = null;
    }
}
