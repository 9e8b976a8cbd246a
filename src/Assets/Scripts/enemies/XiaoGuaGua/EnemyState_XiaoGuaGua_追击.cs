/*
 * Chase state, one hop per entry: picks a target 1 to 3 units from the player on the enemy's side,
 * with up to 0.5 units of vertical jitter, and applies an impulse of 40 toward it. After 0.35s it
 * attacks with 45% odds if the player is in view, and otherwise stands. If the player stays out of
 * view for 5s in a row, the chase ends.
 */
using UnityEngine;

public class EnemyState_XiaoGuaGua_追击 : EnemyStateBase_XiaoGuaGua
{
	private Vector2 _targetPos;

	private Vector2 _StartPos;

	private Vector2 _DirSpeed;

	private float _离开视野时间;

	public override void OnEnter()
	{
		_离开视野时间 = 0f;
		_Mono._Ani.Play("站立");
		_Mono._Ani.Play("跳跃");
		_StartPos = _Mono.transform.position;
		Vector2 玩家位置 = _Mono._Tsf_玩家.position;
		// Example: enemy at x 5, player at x 0. The offset is +1 to +3, so the target lies between
		// x 1 and 3 and the enemy stops short on its own side.
		_targetPos = 玩家位置 + new Vector2(((玩家位置.x < _StartPos.x) ? 1 : -1) * Random.Range(1f, 3f), Random.Range(-0.5f, 0.5f));
		_Mono.transform.localScale = new Vector3((玩家位置.x > _StartPos.x) ? 1 : -1, 1f, 1f);
		_DirSpeed = (_targetPos - _StartPos).normalized;
		_Timer = 0.35f;
		_Mono._Rb2D.AddForce(40f * _DirSpeed, ForceMode2D.Impulse);
		_Mono._Tsf_移动目标.transform.position = _targetPos;
		// Casts a ray along the hop path. Any hit whose parent is named "碰撞" counts as a wall;
		// wall hops are counted in a row, and a clear hop resets the count to 0.
		RaycastHit2D[] hits = Physics2D.RaycastAll(_StartPos, (_targetPos - _StartPos).normalized, Vector2.Distance(_targetPos, _StartPos));
		bool 撞到墙 = false;
		if (hits.Length != 0)
		{
			foreach (RaycastHit2D raycastHit2D in hits)
			{
				if (raycastHit2D.transform.parent && raycastHit2D.transform.parent.name == "碰撞")
				{
					撞到墙 = true;
					break;
				}
			}
		}
		if (撞到墙)
		{
			_Mono._连续移动撞墙次数++;
		}
		else
		{
			_Mono._连续移动撞墙次数 = 0f;
		}
	}

	public override void OnExit()
	{
	}

	public override void OnUpdate()
	{
		_Timer -= Time.deltaTime;
		// Only continuous time out of view counts, because seeing the player resets it to 0.
		if (!_Mono._Is视野范围内)
		{
			_离开视野时间 += Time.deltaTime;
			if (_离开视野时间 >= 5f)
			{
				_Mono._Is追击中 = false;
				_Mono._Rb2D.velocity = Vector2.zero;
				_Mono.ChangeState(StateType_Enemy_XiaoGuai.站立);
			}
		}
		else
		{
			_离开视野时间 = 0f;
		}
		if (_Timer < 0f)
		{
			if (_Mono._Is视野范围内 && Random.value < 0.45f)
			{
				_Mono.ChangeState(StateType_Enemy_XiaoGuai.攻击);
			}
			else
			{
				_Mono.ChangeState(StateType_Enemy_XiaoGuai.站立);
			}
		}
	}
}
