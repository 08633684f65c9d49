using System.Collections;

/// <summary>
/// A coroutine handed to JobManager, which owns and runs it.
/// </summary>
public class Job
{
    IEnumerator coroutine;

    public static Job make(IEnumerator coroutine, bool shouldStart)
    {
        Job job = new Job();
        job.coroutine = coroutine;
        if (shouldStart)
            JobManager.instance.StartCoroutine(job.coroutine);
        return job;
    }
}
