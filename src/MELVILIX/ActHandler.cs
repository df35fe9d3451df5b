/*
 * One timeline step for ActDirector: a start time plus optional start, tick, interval and end
 * callbacks.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
	public class ActHandler
	{
		public float triggerSec;
		public Action onStart;
		public Action<float> onTick;
		public Action onTickInterval;
		public Action onEnd;

		public float tickInterval;
	}
}
