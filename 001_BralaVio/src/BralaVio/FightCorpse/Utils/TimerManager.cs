/*
 * Add gives each timer a fresh id and may start it at once. Start arms it one interval ahead and
 * hooks OnUpdate to MainManager's update event. Stop only pauses a timer, and OnUpdate fires
 * whichever running timers are due.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BralaVio.FightCorpse.Utils
{
    /// <summary>
    /// Repeating timers: each running timer calls its event every interval seconds of game time,
    /// driven by MainManager's update.
    /// </summary>
    public class TimerManager
    {
        private class TimerVO
        {
            public TimerEvent timerEvent;
            public float intval;
            public float nextTime;
            public bool isRun;
        }

        private static readonly TimerManager _instance = new TimerManager();

        public static TimerManager Instance
        {
            get { return _instance; }
        }

        private Dictionary<int, TimerVO> _timerDic = new Dictionary<int, TimerVO>();
        private int _autoId;
        private MainManager _mainManager;

        /// <summary>
        /// Adds a timer and returns its id; it runs from Start, or at once when isStart is true.
        /// </summary>
        public int Add(TimerEvent timerEvent, int intval, bool isStart)
        {
            _autoId++;
            TimerVO vo = new TimerVO();
            vo.timerEvent = timerEvent;
            vo.intval = intval;
            _timerDic.Add(_autoId, vo);
            if (isStart)
            {
                Start(_autoId);
            }
            return _autoId;
        }

        public void Start(int id)
        {
            TimerVO vo;
            if (_timerDic.TryGetValue(id, out vo))
            {
                vo.isRun = true;
                // The first call comes one interval after Start, and a restart after Stop begins a
                // fresh schedule.
                vo.nextTime = Time.time + vo.intval;
                // Subscribes once per MainManager instance, so repeated Start calls add no
                // duplicate handler.
                if (_mainManager != MainManager.Instance)
                {
                    _mainManager = MainManager.Instance;
                    _mainManager.OnUpdateDelegateEvent += OnUpdate;
                }
            }
        }

        public void Stop(int id)
        {
            TimerVO vo;
            if (_timerDic.TryGetValue(id, out vo))
            {
                vo.isRun = false;
            }
        }

        private void OnUpdate()
        {
            // Iterates over a copy, so an event may Add timers without breaking this loop.
            foreach (TimerVO vo in new List<TimerVO>(_timerDic.Values))
            {
                if (vo.isRun && Time.time >= vo.nextTime)
                {
                    // Stepping from nextTime keeps a fixed grid: with interval 1 and due at 5, a
                    // frame at 7.2 fires and sets due to 6, so the missed tick fires on the next
                    // frame.
                    vo.nextTime += vo.intval;
                    vo.timerEvent();
                }
            }
        }
    }
}
