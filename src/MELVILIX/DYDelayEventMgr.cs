/*
 * Keeps deferred game events in two separate stores. The first is a dictionary keyed by each
 * event's EventId, which holds at most one event per id. Callers fill events with GetEvent, which
 * creates an event on first use, read them with PeekEvent and take them out with PopEvent. The
 * second is a first-in-first-out queue that runs events one at a time, and it moves forward only
 * when TryNextQueueEvent is called. DelayEventBase supplies the start and end hooks and callbacks
 * that the queue fires, and each subclass fixes its id and may carry a payload that builds up
 * until the event is popped.
 */
using System;
using System.Collections.Generic;

namespace MELVILIX
{
    public class DYDelayEventMgr
    {
        /// <summary>
        /// One entry per EventId, so two event types that share an id would overwrite each other.
        /// </summary>
        private readonly Dictionary<int, IDelayEvent> DelayEventHashSet = new Dictionary<int, IDelayEvent>();

        private readonly Queue<DelayEventBase> _queueEvent = new Queue<DelayEventBase>();

        /// <summary>
        /// The event most recently started by TryNextQueueEvent; null when nothing is running.
        /// </summary>
        private DelayEventBase _queueCurrent;

        public void PushEvent(IDelayEvent delayEvent)
        {
            // Assigning through the indexer replaces any event already stored under the same id
            // instead of throwing on a duplicate.
            DelayEventHashSet[delayEvent.EventId] = delayEvent;
        }

        /// <summary>
        /// Returns the stored event or creates, stores and returns a new T. If an event of a
        /// different type is stored under eventId, the cast throws InvalidCastException.
        /// </summary>
        public void GetEvent<T>(int eventId, out T delayEvent) where T : IDelayEvent, new()
        {
            if (!DelayEventHashSet.TryGetValue(eventId, out IDelayEvent value))
            {
                value = new T();
                DelayEventHashSet.Add(eventId, value);
            }

            delayEvent = (T)value;
        }

        /// <summary>
        /// Unlike GetEvent this never adds an entry; for a missing id the result is default(T),
        /// which is null for class types.
        /// </summary>
        public void PeekEvent<T>(int eventId, out T delayEvent) where T : IDelayEvent
        {
            if (DelayEventHashSet.TryGetValue(eventId, out IDelayEvent value))
            {
                delayEvent = (T)value;
            }
            else
            {
                delayEvent = default;
            }
        }

        public bool PopEvent(int eventId, out IDelayEvent delayEvent)
        {
            if (DelayEventHashSet.TryGetValue(eventId, out IDelayEvent eventValue))
            {
                // After removal, the next GetEvent for this id builds a fresh instance with an
                // empty payload.
                DelayEventHashSet.Remove(eventId);
                delayEvent = eventValue;
                return true;
            }
            else
            {
                delayEvent = null;
                return false;
            }
        }

        public void PushQueueEvent(DelayEventBase delayEvent)
        {
            _queueEvent.Enqueue(delayEvent);
        }

        /// <summary>
        /// The current event is always ended before the next one starts. When the queue is empty
        /// the current event is cleared, so a later call does not end it a second time.
        /// </summary>
        public void TryNextQueueEvent()
        {
            if (_queueCurrent != null)
            {
                _queueCurrent.EndEvent();
            }

            if (_queueEvent.Count == 0)
            {
                _queueCurrent = null;
                return;
            }

            _queueCurrent = _queueEvent.Dequeue();
            // The queue accepts null, so a dequeued null leaves no current event and the next call
            // skips EndEvent.
            if (_queueCurrent != null)
            {
                _queueCurrent.StartEvent();
            }
        }
    }

    public abstract class DelayEventBase : IDelayEvent
    {
        public abstract int EventId { get; }

        /// <summary>
        /// Each callback slot holds one action, and a later Set call replaces the earlier one.
        /// </summary>
        private Action _onEventStart;

        private Action _onEventEnd;

        protected virtual void OnEventStart()
        {
        }

        protected virtual void OnEventEnd()
        {
        }

        public void SetOnEventStart(Action action)
        {
            _onEventStart = action;
        }

        public void SetOnEventEnd(Action action)
        {
            _onEventEnd = action;
        }

        public void StartEvent()
        {
            // Start runs the subclass hook before the callback; EndEvent runs them in the reverse
            // order.
            OnEventStart();
            _onEventStart?.Invoke();
        }

        public void EndEvent()
        {
            _onEventEnd?.Invoke();
            OnEventEnd();
        }
    }

    //挑战跳转事件
    public class GoToChallengeEvent : DelayEventBase
    {
        /// <summary>
        /// The ids 1 to 9 in this file are all distinct, which keeps each type in its own
        /// dictionary slot.
        /// </summary>
        public override int EventId => 1;
    }

    //机器人试炼跳转事件
    public class GoToTowerPvpEvent : DelayEventBase
    {
        public override int EventId => 9;
    }

    //挑战关卡解锁事件
    public class ChallengePassUnlockEvent : DelayEventBase
    {
        public override int EventId => 2;

        /// <summary>
        /// A set, so adding the same pass id twice keeps one entry.
        /// </summary>
        private readonly HashSet<int> m_UnlockPassIds = new HashSet<int>();

        public void AddUnlockPassId(int id)
        {
            m_UnlockPassIds.Add(id);
        }

        public bool HasPassId(int passId)
        {
            return m_UnlockPassIds.Contains(passId);
        }
    }

    public class EquipChangeEvent : DelayEventBase
    {
        public override int EventId => 3;

        private readonly List<EquipInfo> _result = new List<EquipInfo>();

        public void PushEquip(EquipInfo equip)
        {
            _result.Add(equip);
        }

        public List<EquipInfo> GetEquipInfos()
        {
            // Sorts the live internal list in place on every call, so callers receive the stored
            // list itself, not a copy.
            _result.Sort(SortFunc.EquipMainDefault);
            return _result;
        }
    }

    public class ItemChangeEvent : DelayEventBase
    {
        public override int EventId => 4;

        private readonly Dictionary<int, double> _result = new Dictionary<int, double>();

        public void PushItem(int itemId, double count)
        {
            if (_result.ContainsKey(itemId))
            {
                // Counts accumulate per item: PushItem(5, 10) followed by PushItem(5, 2.5) stores
                // 12.5 for item 5.
                _result[itemId] += count;
            }
            else
            {
                _result.Add(itemId, count);
            }
        }

        public Dictionary<int, double> GetResult()
        {
            return _result;
        }
    }

    public class CiTiaoUnLockEvent : DelayEventBase
    {
        public override int EventId => 5;
    }

    //机器人试用完成
    public class RobotTrialEvent : DelayEventBase
    {
        public override int EventId => 6;
    }

    public class RobotCiTiaoPopEvent : DelayEventBase
    {
        public override int EventId => 7;
    }

    public class PlayerPowerChangeEvent : DelayEventBase
    {
        private readonly int _powerPrev;
        public override int EventId => 8;

        /// <summary>
        /// The baseline attack value is captured when the object is constructed, which with
        /// GetEvent is the first request for id 8. Attachments are refreshed before the value is
        /// read.
        /// </summary>
        public PlayerPowerChangeEvent()
        {
            Global.gApp.gSystemMgr.gPlayerAttrMgr.UpdateAttachment();
            double value = Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(MELVILIX.DataMgr.AttrType.Attack);
            // The cast truncates toward zero, so 1234.9 becomes 1234.
            _powerPrev = (int)value;
        }

        public int GetPowerPrev()
        {
            return _powerPrev;
        }
    }
}
