/*
 * Turns a held left pointer on a UI Graphic into timed callbacks. OnPointerDown starts a timer,
 * and Update fires onPress once the hold reaches pressTriggerStartTime in unscaled time. It then
 * either repeats every interval or fires only once. Pointer up or a cancel event returns the
 * helper to Normal. Get attaches or reuses the component and sets its callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
/// <summary>
/// support monitor long pressed: start(optional), end events.
/// </summary>
[RequireComponent(typeof (Graphic))]
public class LongPressHelper : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, ICancelHandler
{

	public enum State
	{
		Normal,
		WaitForTriggerPress,
		AfterTriggerRelease,
	}

	private float pressTriggerStartTime = 0.7f;

	private float interval;

	private Action onPress; // envoke during every interval
	private Action onPressCancel;

	private float _PressedTime;

	private State PressState { get; set; }

	/// <summary>
	/// An existing helper on the object is reused and its settings are overwritten; without a
	/// Graphic, nothing is added and null is returned.
	/// </summary>
	public static LongPressHelper Get(RectTransform rect, float pressStart, float interval, Action onPress, Action OnPressCancel)
	{
		if (rect.GetComponent<Graphic>())
		{
			var helper = rect.gameObject.TryAddComponent<LongPressHelper>();
			helper.pressTriggerStartTime = pressStart;
			helper.interval = interval;
			helper.onPress = onPress;
			helper.onPressCancel = OnPressCancel;
			return helper;
		}
		else
		{
			Debug.LogWarning("require target RectTransform has Graphic component");
			return null;
		}
	}

	/// <summary>
	/// Stops a pending or repeating press without calling onPressCancel.
	/// </summary>
	public void Abort()
	{
		PressState = State.Normal;
	}

	void Update()
	{
		if (PressState == State.WaitForTriggerPress)
		{
			if (Time.unscaledTime - _PressedTime >= pressTriggerStartTime)
			{
				if (interval > 0)
				{
					// Moving the start time keeps the same threshold test; for example, a start of
					// 0.7 and an interval of 0.2 fire at 0.7, 0.9 and 1.1 seconds of holding.
					_PressedTime = Time.unscaledTime - pressTriggerStartTime + interval;
				}
				else
				{
					// With no positive interval, onPress fires only once, and only this state
					// makes a release call onPressCancel.
					PressState = State.AfterTriggerRelease;
				}
				onPress?.Invoke();
			}
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Left)
		{
			{
				PressState = State.WaitForTriggerPress;
				_PressedTime = Time.unscaledTime;
			}
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Left)
		{
			{
				if (PressState == State.AfterTriggerRelease)
				{
					onPressCancel?.Invoke();
				}
				PressState = State.Normal;
			}
		}
	}

	public void OnCancel(BaseEventData eventData)
	{
		{
			if (PressState == State.AfterTriggerRelease)
			{
				onPressCancel?.Invoke();
			}
			PressState = State.Normal;
		}
	}
}
}
