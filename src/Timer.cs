[System.Serializable]
public class Timer {
    public int seconds;
    public int minutes;
    public int hours;
    public int days;

    // all of our time definitions
    public const int SECONDS_PER_MINUTE = 60;
    public const int MINUTES_PER_HOUR = 60;
    public const int HOURS_PER_DAY = 24;

    public Timer() { }
    /// <summary>
    /// Values are normalised on construction, so new Timer(90, 0, 0, 0) becomes 30 seconds and 1
    /// minute.
    /// </summary>
    public Timer(int sec, int min, int hr, int day)
    {
        this.seconds = sec;
        this.minutes = min;
        this.hours = hr;
        this.days = day;
        this.FixTime();
    }

    /// <summary>
    /// Advances by one game second; the caller decides how often it runs.
    /// </summary>
    public void Run()
    {
        this.seconds += 1;
        this.FixTime();
    }

    /// <summary>
    /// Negative fields are clamped to 0 rather than borrowed from the next unit, so -5 seconds
    /// becomes 0 and the minutes are left unchanged. Days have no upper limit.
    /// </summary>
    public void FixTime()
    {
        // seconds
        // if we subtract too many gameplay seconds
        if (this.seconds < 0) { this.seconds = 0;  }
        //   convert seconds into minutes
        while (this.seconds >= SECONDS_PER_MINUTE)
        {
            this.minutes++;
            this.seconds -= SECONDS_PER_MINUTE;
        }

        // fix these so we don't get stupid negative numbers
        // minutes
        if (this.minutes < 0) { this.minutes = 0;  }
        //   convert minutes into hours
        while (this.minutes >= MINUTES_PER_HOUR)
        {
            this.hours++;
            this.minutes -= MINUTES_PER_HOUR;
        }

        // hours
        if (this.hours < 0) { this.hours = 0; }
        // convert hours into days
        while (this.hours >= HOURS_PER_DAY)
        {
            this.days++;
            this.hours -= HOURS_PER_DAY;
        }
    }

    /// <summary>
    /// For example, 1 day, 2 hours, 3 minutes and 4 seconds comes to 86400 + 7200 + 180 + 4 =
    /// 93784. The int total overflows past roughly 24855 days.
    /// </summary>
    public int TotalSeconds()
    {
        int totalSeconds = 0;
        totalSeconds += this.seconds;
        totalSeconds += (this.minutes * SECONDS_PER_MINUTE);
        totalSeconds += (this.hours * MINUTES_PER_HOUR * SECONDS_PER_MINUTE);
        totalSeconds += (this.days * HOURS_PER_DAY * MINUTES_PER_HOUR * SECONDS_PER_MINUTE);
        return totalSeconds;
    }
}
