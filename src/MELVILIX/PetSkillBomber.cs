/*
 * Bombing run as an ActDirector timeline. After an opening animation, the pet spends most of the
 * duration following the hero and, at a fixed interval, dropping a scattered volley on a nearby
 * target. It then plays a closing animation and returns to idle.
 */
using UnityEngine;

namespace MELVILIX
{
	public class PetSkillBomber : DYPetSkillBase
	{
		private DYLockObj _target;
		private readonly ActDirector _actDirector = new ActDirector();

		protected override void OnInit()
		{
			AddFirePoint(mPetBase.transform.Find("ModelNode/SkillNode/SkillNode3"));
			InitAct();
		}

		protected override float GetLockEnemyRange()
		{
			if (mSkillParam.Length < 2)
			{
				return base.GetLockEnemyRange();
			}

			return mSkillParam[1];
		}

		/// <summary>
		/// Only checks that a target exists; the timeline picks its targets again at each interval.
		/// </summary>
		protected override bool TryEnterCondition()
		{
			return GetFireTarget() != null;
		}

		protected override void OnEnterSkill(float dt)
		{
			_actDirector.ReStart();
			mPetBase.SetFollow(false);
		}

		protected override void OnUpdate(float dt)
		{
			if (IsActive)
			{
				_actDirector.Tick(dt);
			}
		}

		protected override void OnExitSkill(float dt)
		{
			mPetBase.SetFollow(true);
		}

		private float GetFlyMoveSpeed()
		{
			if (mSkillParam.Length > 2)
			{
				return mSkillParam[2];
			}
			return mPetBase.GetMoveSpeed();
		}

		/// <summary>
		/// Offsets accumulate, so with a 10-second duration the steps start at 0, 2.33, 8.33 and
		/// 9.99; they stay in push order only when the duration is at least 4 seconds. The duration
		/// and the first parameter, used as the interval, are read once here in OnInit, so later
		/// parameter changes or buffs leave this timeline unchanged.
		/// </summary>
		private void InitAct()
		{
			_actDirector.PushHandler(new ActHandler()
			{
				triggerSec = 0f,
				onStart = () =>
				{
					mPetBase.SetFollow(false);
					mPetBase.PlayAnim("skill03");
				}
			});
			
			
			_actDirector.PushHandler(new ActHandler()
			{
				triggerSec = 2.33f,
				onTick = dt =>
				{
					if (mPetBase.mFollowMoving)
					{
						mPetBase.PlayAnim("run2");
					}
					else
					{
						mPetBase.PlayAnim("idle2");
					}

					if (_target != null && _target.Live)
					{
						FaceToTarget(_target.GetPos(), dt);
					}
				},
				onTickInterval = () =>
				{
					// When too far from the hero, it drops the target and flies back at the third
					// parameter's speed, or the pet's own speed if that parameter is absent;
					// otherwise it searches and fires.
					if (mPetBase.IsAwayFromHero())
					{
						_target = null;
						mPetBase.SetFollow(true);
						mPetBase.SetMoveSpeed(GetFlyMoveSpeed());
					}
					else
					{
						mPetBase.ResetMoveSpeed();
						_target = GetFireTarget();
						if (_target)
						{
							mPetBase.SetFollow(false);
							FirePointFaceToTarget(_target, 1f);
							FireScattering();
						}
						else
						{
							_target = null;
						}
					}
				},
				tickInterval = mSkillParam[0],
				onEnd = () =>
				{
					mPetBase.SetFollow(true);
					mPetBase.ResetMoveSpeed();
				}
			});
			
			_actDirector.PushHandler(new ActHandler()
			{
				triggerSec = GetSkillDuration() - 4f,
				onStart = () =>
				{
					mPetBase.SetFollow(false);
					mPetBase.PlayAnim("skill03_2");
				}
			});
			
			_actDirector.PushHandler(new ActHandler()
			{
				triggerSec = 1.66f,
				onStart = () =>
				{
					mPetBase.SetFollow(true);
					mPetBase.PlayAnim("idle");
				}
			});
		}
	}
}
