/*
 * Chained teleport strike. TryEnterCondition locks a target, and while active an ActDirector hides
 * the pet, jumps it beside the target, shows it attacking with a temporary bullet, then counts one
 * strike. If more strikes are allowed and a new target is found, the sequence restarts; otherwise
 * _idleTimer lets the skill end.
 */
using UnityEngine;

namespace MELVILIX
{
	public class PetSkillBeHead : DYPetSkillBase
	{
		private int _beheadCount;
		private DYLockObj _lockTarget;
		private float _idleTimer;
		private DYTrackBullet _bullet;
		private readonly ActDirector _actDirector = new ActDirector();

		protected override void OnInit()
		{
			AddFirePoint(mPetBase.transform.Find("ModelNode/SkillNode/SkillNode1"));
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

		protected override bool TryEnterCondition()
		{
			_lockTarget = GetFireTarget();
			return _lockTarget != null;
		}

		protected override void OnEnterSkill(float dt)
		{
			_beheadCount = 0;
			_idleTimer = 0;

			mPetBase.SetFollow(false);
			mPetBase.SetMoveEnable(false);
			mPetBase.BuffMgr.RemoveBuffByType(DYBuffType.PetSkillBeheadTimeInc);
			_actDirector.ReStart();
		}

		protected override void OnExitSkill(float dt)
		{
			mPetBase.SetMoveEnable(true);
			mPetBase.SetFollow(true);
			_bullet = RecycleBullet(_bullet);
		}

		/// <summary>
		/// Before the strike limit, ending also needs more than 0.2 seconds spent with no locked
		/// target, on top of the base duration check.
		/// </summary>
		public override bool IsSkillEnd()
		{
			if (_beheadCount < GetBeHeadMax())
			{
				return _idleTimer > 0.2f && base.IsSkillEnd();
			}

			return base.IsSkillEnd();
		}

		protected override void OnUpdate(float dt)
		{
			if (IsActive)
			{
				_actDirector.Tick(dt);
				if (_lockTarget == null)
				{
					_idleTimer += dt;
				}
			}
		}

		protected override void OnRelease()
		{
			_bullet = RecycleBullet(_bullet);
		}

		private int GetBeHeadMax()
		{
			// The limit is the first parameter, or 0 when there are none, plus the
			// PetSkillBeheadTimeInc buff if it is present.
			int result = (mSkillParam.Length != 0) ? EZMath.IDFloatToInt(mSkillParam[0]) : 0;
			if (mPetBase.BuffMgr.HasBuffByType(DYBuffType.PetSkillBeheadTimeInc))
			{
				result += mPetBase.BuffMgr.GetBuffValInt(DYBuffType.PetSkillBeheadTimeInc);
			}
			
			return result;
		}
		
		/// <summary>
		/// Offsets accumulate in PushHandler, so these steps start at 0, 0.1, 0.2, 0.6 and 1.1
		/// seconds.
		/// </summary>
		private void InitAct()
		{
			_actDirector.PushHandler(new ActHandler()
			{
				triggerSec = 0f,
				onStart = () =>
				{
					mPetBase.SetVisible(false);
					mPetBase.PlayEffect(3400005);
				}
			});
			
			_actDirector.PushHandler(new ActHandler()
			{
				triggerSec = 0.1f,
				onStart = () =>
				{
					if (_lockTarget.Live)
					{
						// The cast requires the locked target to be a DYAIMonster. The pet lands 2
						// units along the monster's RotateNode up axis and turns to it with a
						// one-second step.
						DYAIMonster monster = (DYAIMonster) _lockTarget;
						Vector3 offset = 2 * monster.RotateNode.up;
						mPetBase.transform.position = _lockTarget.transform.position + offset;
						FaceToTarget(_lockTarget.GetPos(), 1);
						mPetBase.PlayEffect(3400006);
					}
				}
			});
			
			_actDirector.PushHandler(new ActHandler()
			{
				triggerSec = 0.1f,
				onStart = () =>
				{
					mPetBase.SetVisible(true);
					mPetBase.SetAnimSpeed(2.8f);
					mPetBase.PlayAnim("skill01");
					mPetBase.PlayEffect(3400001);
				}
			});
			
			_actDirector.PushHandler(new ActHandler()
			{
				triggerSec = 0.4f,
				onStart = () =>
				{
					_bullet = InstanceHoldBullet();
					mPetBase.SetAnimSpeed(1f);
				}
			});
			
			_actDirector.PushHandler(new ActHandler()
			{
				triggerSec = 0.5f,
				onStart = () =>
				{
					// The strike ends here; the hold bullet lived from 0.6 to 1.1 seconds.
					_bullet = RecycleBullet(_bullet);
					_beheadCount++;

					if (_beheadCount < GetBeHeadMax())
					{
						_lockTarget = GetFireTarget();
						if (_lockTarget)
						{
							// Restarting rewinds the clock to 0, so the next tick replays the
							// whole sequence against the new target. With no target, _lockTarget
							// is null and OnUpdate starts counting idle time.
							_actDirector.ReStart();
						}
					}
				}
			});
		}
	}
}
