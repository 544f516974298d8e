/// <summary>
/// Frame-driven countdown or count-up timer that does nothing on its own. SetTimerStart sets the
/// length and direction and resets the current time to 0 when counting up, or to the length when
/// counting down. After that, the owner must call TimerUpdate with each frame's elapsed seconds.
/// Each tick reports the current time through OnTimeChange. The tick that reaches the end reports
/// the length or 0 instead of the overshoot, fires OnTimeUp once and stops the timer.
/// SetTimerStartWithCountinueTime restarts without resetting the current time.
/// </summary>
public class Timer
{
    /// <summary>
    /// 倒计时时长（单位：s）
    /// </summary>
    private float timeLength;
    /// <summary>
    /// 当前时间（单位：s）
    /// </summary>
    private float curTime;
    /// <summary>
    /// 是否是顺时计时（顺时计时将会从0开始）（注意：SetTimerStart操作会清空顺逆时计时）
    /// </summary>
    private bool isTimeIncrease = false;

    /// <summary>
    /// 计时器是否开始运行
    /// </summary>
    private bool isTimerStart = false;

    /// <summary>
    /// 时间改变回调
    /// </summary>
    public Void_Float_Delegate OnTimeChange;
    /// <summary>
    /// 计时结束回调
    /// </summary>
    public Void_None_Delegate OnTimeUp;

    public bool IsTimeIncrease
    {
        get { return isTimeIncrease; }
    }

    /// <summary>
    /// 当前剩馀时间
    /// </summary>
    public float RemainTime
    {
        get 
        {
            // Counting up, the remaining time is length minus elapsed, so length 10 with curTime 3
            // gives 7; counting down, curTime already holds what is left.
            if (isTimeIncrease) return timeLength - curTime;
            else return curTime;
        }
    }

    /// <summary>
    /// 当前时间
    /// </summary>
    public float CurTime
    {
        get
        {
            return curTime;
        }
    }

    public void TimerUpdate(float deltaTime)
    {
        if (isTimerStart)
        {
            if (isTimeIncrease)
            { 
                curTime += deltaTime;
                if (curTime<timeLength)
                {
                    if (OnTimeChange!=null)
                    {
                        OnTimeChange(curTime);
                    }
                }
                else
                {
                    // Stopping before the callbacks means OnTimeUp can start the timer again
                    // without this tick undoing it.
                    isTimerStart = false;
                    if (OnTimeChange!=null)
                    { 
                        OnTimeChange(timeLength);
                    }
                    if (OnTimeUp !=null)
                    {
                        OnTimeUp();
                    }

                }
            }
            else
            { 
                curTime -=deltaTime;
                // Example: curTime 0.3 and deltaTime 0.4 give -0.1, so this branch reports 0 and
                // ends; landing exactly on 0 also ends.
                if (curTime>0)
                {
                    if (OnTimeChange!=null)
                    {
                        OnTimeChange(curTime);
                    }
                }
                else
                {
                    isTimerStart = false;
                    if (OnTimeChange != null)
                    {
                        OnTimeChange(0);
                    }

                    if (OnTimeUp != null)
                    {
                        OnTimeUp();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 计时器开始
    /// </summary>
    /// <param name="timeLength">计时器时长（单位：s）</param>
    /// <param name="isTimeIncrease">是否是顺时计时（顺时计时将会从0开始）</param>
    public void SetTimerStart(float timeLength, bool isTimeIncrease)
    {
        this.timeLength = timeLength;
        this.isTimeIncrease = isTimeIncrease;

        if (isTimeIncrease)
            curTime = 0;
        else
            curTime = timeLength;
        isTimerStart = true;
    }

    /// <summary>
    /// 计时器延续计时（不重设时间）
    /// </summary>
    /// <param name="timeLength">计时器时长（单位：s）</param>
    /// <param name="isTimeIncrease">是否是顺时计时</param>
    public void SetTimerStartWithCountinueTime(float timeLength, bool isTimeIncrease)
    {
        // curTime is kept and read in the new direction, so switching a countdown at 3 of 10 to
        // counting up continues from 3 elapsed.
        this.timeLength = timeLength;
        this.isTimeIncrease = isTimeIncrease;
        isTimerStart = true;
    }


}
