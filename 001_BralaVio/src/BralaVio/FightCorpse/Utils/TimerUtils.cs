using System;

namespace BralaVio.FightCorpse.Utils
{
    public static class TimerUtils
    {
        /// <summary>
        /// The time left until endTime as two-digit parts joined by ':', for example "04:59" for
        /// minutes and seconds; a hidden larger part is counted into the next shown one, and a
        /// past time gives zeros.
        /// </summary>
        public static string GetIntervalTime(DateTime endTime, bool showHour, bool showMinute, bool showSecond)
        {
            int left = (int)Math.Ceiling((endTime - DateTime.Now).TotalSeconds);
            if (left < 0)
            {
                left = 0;
            }
            int hour = left / 3600;
            int minute = left / 60;
            int second = left;
            string str = string.Empty;
            if (showHour)
            {
                str = hour.ToString("00");
                minute -= hour * 60;
            }
            if (showMinute)
            {
                str += (str.Length > 0 ? ":" : string.Empty) + minute.ToString("00");
                second -= (left / 60) * 60;
            }
            else if (showHour)
            {
                second -= hour * 3600;
            }
            if (showSecond)
            {
                str += (str.Length > 0 ? ":" : string.Empty) + second.ToString("00");
            }
            return str;
        }
    }
}
