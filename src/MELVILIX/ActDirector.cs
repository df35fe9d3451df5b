/*
 * Runs a timeline of ActHandler steps on one clock. PushHandler turns each triggerSec from an
 * offset after the previous handler into an absolute time. Tick starts a handler when the clock
 * crosses that time, ending the previous one, and otherwise ticks the current one. ReStart rewinds
 * the clock without calling onEnd.
 */
using System.Collections.Generic;

namespace MELVILIX
{
    public class ActDirector
    {
        private readonly List<ActHandler> _handlers = new List<ActHandler>();
        private float _timer;
        private float _timerTotal;
        /// <summary>
        /// Time gathered toward the current handler's next interval callback; set to zero whenever
        /// a handler starts.
        /// </summary>
        private float _timerTick;
        private ActHandler _actNow;
        public void ReStart()
        {
            _timer = 0;
            _actNow = null;
        }

        public void Tick(float dt)
        {
            float preTimer = _timer;
            _timer += dt;
            foreach (ActHandler act in _handlers)
            {
                // A handler starts when this tick's step crosses its time. If one tick crosses two
                // times, only the earlier handler starts, because of the return, and the later one
                // is skipped.
                if (preTimer <= act.triggerSec && _timer >= act.triggerSec)
                {
                    if (_actNow != null)
                    {
                        _actNow.onEnd?.Invoke();
                    }

                    act.onStart?.Invoke();
                    act.onTick?.Invoke(dt);
                    // A starting handler that has an interval gets its first interval callback at
                    // once, before any time has gathered.
                    if (act.tickInterval > 0)
                    {
                        act.onTickInterval?.Invoke();
                    }
                    
                    _timerTick = 0;
                    _actNow = act;
                    return;
                }
            }
            if (_actNow != null)
            {
                _actNow?.onTick?.Invoke(dt);
                if (_actNow.tickInterval > 0)
                {
                    // Leftover time is kept. With tickInterval 0.5 and dt 0.2 the callback fires
                    // on the third tick (0.6) and carries 0.1 forward; it fires at most once per
                    // tick.
                    _timerTick += dt;
                    if (_timerTick > _actNow.tickInterval)
                    {
                        _timerTick -= _actNow.tickInterval;
                        _actNow?.onTickInterval?.Invoke();
                    }
                }
            }
        }

        /// <summary>
        /// _timerTotal is never reset, so each push adds to a running sum: offsets 0, 0.1 and 0.4
        /// become times 0, 0.1 and 0.5, and handlers must be pushed in play order.
        /// </summary>
        public void PushHandler(ActHandler act)
        {
            _timerTotal += act.triggerSec;
            act.triggerSec = _timerTotal;
            _handlers.Add(act);
        }
    }
}
